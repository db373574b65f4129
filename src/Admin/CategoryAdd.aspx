<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.CategoryAdd" %>
<%@ Register TagPrefix="FTB" Namespace="FreeTextBoxControls" Assembly="MeltaRo.WebUI" %>
<html>
<head><title>Product category</title></head>
<body>
<form id="Form1" runat="server">
<h3>Product category: <asp:Label id="lblAction" runat="server" Text="Add" /></h3>
<p><a href="Category.aspx">Product categories</a></p>
<table>
	<tr><td>Name</td><td><asp:TextBox id="txtName" runat="server" /></td></tr>
	<tr><td>Parent category</td><td><asp:DropDownList id="ddlCategory" runat="server" /></td></tr>
	<tr><td>Products a page</td><td><asp:TextBox id="txtProductPageSize" runat="server" Columns="4" /></td></tr>
	<tr><td>In the category bar</td><td><asp:DropDownList id="ynInBar" runat="server"><asp:ListItem Value="1">Yes</asp:ListItem><asp:ListItem Value="0">No</asp:ListItem></asp:DropDownList></td></tr>
	<tr><td>In the navigation</td><td><asp:DropDownList id="ynInNav" runat="server"><asp:ListItem Value="1">Yes</asp:ListItem><asp:ListItem Value="0">No</asp:ListItem></asp:DropDownList></td></tr>
	<tr><td>Custom fields</td><td><asp:CheckBoxList id="cblProductFields" runat="server" RepeatDirection="Horizontal" />
		Take the fields of <asp:DropDownList id="ddlCategories" runat="server" AutoPostBack="true" /></td></tr>
	<tr><td>Logo</td><td><FTB:FreeTextBox id="ftbLogo" runat="server" /></td></tr>
	<tr><td>Advertisement</td><td><FTB:FreeTextBox id="ftbAD" runat="server" /></td></tr>
	<tr><td>Top advertisement</td><td><FTB:FreeTextBox id="ftbTopAD" runat="server" /></td></tr>
</table>
<p><asp:Button id="btnSave" runat="server" Text="Save" /> <asp:Button id="btnCancel" runat="server" Text="Cancel" /></p>
</form>
</body>
</html>
