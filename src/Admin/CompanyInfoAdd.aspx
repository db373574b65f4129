<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.CompanyInfoAdd" %>
<%@ Register TagPrefix="FTB" Namespace="FreeTextBoxControls" Assembly="MeltaRo.WebUI" %>
<html>
<head><title>Company information</title></head>
<body>
<form id="Form1" runat="server">
<h3><asp:Label id="lbTitle" runat="server" Text="Add an information page" /></h3>
<p><a href="CompanyInfo.aspx">Company information</a></p>
<p>Category: <asp:DropDownList id="ddlCategory" runat="server" /></p>
<p>Title: <asp:TextBox id="txtName" runat="server" /></p>
<p>Content:<br /><FTB:FreeTextBox id="ftbContent" runat="server" /></p>
<p><asp:Button id="btnSave" runat="server" Text="Save" />
<asp:Button id="btnCancel" runat="server" Text="Cancel" /></p>
</form>
</body>
</html>
