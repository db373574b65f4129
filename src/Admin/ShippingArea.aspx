<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.ShippingArea" %>
<html>
<head><title>Shipping areas</title></head>
<body>
<form id="Form1" runat="server">
<h3><asp:Label id="lblAction" runat="server" /></h3>
<p><a href="ShippingArea.aspx?Action=Manage">Shipping areas</a> | <a href="ShippingArea.aspx?Action=Add">Add a shipping area</a></p>
<asp:DataGrid id="dgShippingArea" runat="server" AutoGenerateColumns="false" DataKeyField="ShippingAreaID">
	<Columns>
		<asp:BoundColumn DataField="Name" HeaderText="Name" />
		<asp:BoundColumn DataField="Code" HeaderText="Code" />
		<asp:BoundColumn DataField="Description" HeaderText="Description" />
		<asp:TemplateColumn HeaderText="Modify">
			<ItemTemplate><a href='ShippingArea.aspx?Action=Modify&amp;ShippingAreaID=<%# DataBinder.Eval(Container.DataItem, "ShippingAreaID") %>'>Modify</a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:ButtonColumn CommandName="Delete" Text="Delete" HeaderText="Delete" />
	</Columns>
</asp:DataGrid>
<%-- Mono renders a disabled list without its disabled attribute, and would take its posted value --%>
<% if (!ddlArea.Enabled) ddlArea.Attributes["disabled"] = "disabled"; %>
<p>Parent area: <asp:DropDownList id="ddlArea" runat="server" /><asp:Label id="lblNotify" runat="server" /></p>
<p>Name: <asp:TextBox id="txtName" runat="server" /></p>
<p>Code: <asp:TextBox id="txtCode" runat="server" /></p>
<p>Description: <asp:TextBox id="txtDescription" runat="server" TextMode="MultiLine" /></p>
<p><asp:Button id="btnSave" runat="server" Text="Save" />
<asp:Button id="btnCancel" runat="server" Text="Cancel" /></p>
</form>
</body>
</html>
