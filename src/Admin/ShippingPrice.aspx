<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.ShippingPrice" %>
<html>
<head><title>Shipping prices</title></head>
<body>
<form id="Form1" runat="server">
<h3><asp:Label id="lblAction" runat="server" Text="Shipping prices" /></h3>
<p>Area: <asp:DropDownList id="ddlArea" runat="server" />
Shipping method: <asp:DropDownList id="ddlShipping" runat="server" />
<asp:Button id="btnSet" runat="server" Text="Set the formulas" /></p>
<p><asp:Label id="lblInfo" runat="server" /></p>
<asp:DataGrid id="dgShippingPrice" runat="server" AutoGenerateColumns="false" DataKeyField="PriceID">
	<Columns>
		<asp:BoundColumn DataField="AreaName" HeaderText="Area" />
		<asp:TemplateColumn HeaderText="Formula">
			<ItemTemplate><asp:TextBox id="txtExpression" runat="server" Text='<%# DataBinder.Eval(Container.DataItem, "Expression") %>' /></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Shipping method">
			<ItemTemplate><%# GetShippingName() %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:EditCommandColumn EditText="Save" HeaderText="Save this row" />
	</Columns>
</asp:DataGrid>
<p>(W weight, P total price, Q quantity, numbers, ( ) [ ] { } and + - * /; an empty formula takes the top area's or the method's default)</p>
<p><asp:Button id="btnSave" runat="server" Text="Save all" Visible="false" /></p>
</form>
</body>
</html>
