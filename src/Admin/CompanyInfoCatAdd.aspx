<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.CompanyInfoCatAdd" %>
<html>
<head><title>Company information category</title></head>
<body>
<form id="Form1" runat="server">
<h3><asp:Label id="lbTitle" runat="server" Text="Add a category" /></h3>
<p>Name: <asp:TextBox id="txtName" runat="server" /></p>
<p><asp:Button id="btnSave" runat="server" Text="Save" />
<asp:Button id="btnCancel" runat="server" Text="Cancel" /></p>
</form>
</body>
</html>
