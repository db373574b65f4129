<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.Shipping" %>
<html>
<head><title>Shipping methods</title></head>
<body>
<form id="Form1" runat="server">
<h3><asp:Label id="lblAction" runat="server" /></h3>
<p><a href="Shipping.aspx?Action=Manage">Shipping methods</a> | <a href="Shipping.aspx?Action=Add">Add a shipping method</a></p>
<asp:DataGrid id="dgShipping" runat="server" AutoGenerateColumns="false" DataKeyField="ShippingID">
	<Columns>
		<asp:BoundColumn DataField="ShippingID" HeaderText="ID" />
		<asp:BoundColumn DataField="Name" HeaderText="Name" />
		<asp:BoundColumn DataField="Price" HeaderText="Default formula" />
		<asp:BoundColumn DataField="Description" HeaderText="Description" />
		<asp:TemplateColumn HeaderText="Modify">
			<ItemTemplate><a href='Shipping.aspx?Action=Modify&amp;ShippingID=<%# DataBinder.Eval(Container.DataItem, "ShippingID") %>'>Modify</a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:ButtonColumn CommandName="Delete" Text="Delete" HeaderText="Delete" />
	</Columns>
</asp:DataGrid>
<p>Name: <asp:TextBox id="txtName" runat="server" /></p>
<p>Default formula: <asp:TextBox id="txtPrice" runat="server" />
(W weight, P total price, Q quantity, numbers, ( ) [ ] { } and + - * /, e.g. 10+[W-1]*5)</p>
<p>Description: <asp:TextBox id="txtDescription" runat="server" TextMode="MultiLine" /></p>
<p><asp:Button id="btnSave" runat="server" Text="Save" />
<asp:Button id="btnCancel" runat="server" Text="Cancel" /></p>
<p>Try the formula: weight <asp:TextBox id="txtWeight" runat="server" />
total price <asp:TextBox id="txtTotalPrice" runat="server" />
quantity <asp:TextBox id="txtQuantity" runat="server" />
<asp:Button id="btnCount" runat="server" Text="Count" /></p>
</form>
</body>
</html>
