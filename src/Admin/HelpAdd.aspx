<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.HelpAdd" %>
<%@ Register TagPrefix="FTB" Namespace="FreeTextBoxControls" Assembly="MeltaRo.WebUI" %>
<html>
<head><title>Help</title></head>
<body>
<form id="Form1" runat="server">
<h3><asp:Label id="lbTitle" runat="server" Text="Add a help article" /></h3>
<p>Category: <asp:DropDownList id="ddlCategory" runat="server" /></p>
<p>Title: <asp:TextBox id="txtName" runat="server" Columns="60" /></p>
<p><FTB:FreeTextBox id="ftbContent" runat="server" /></p>
<p><asp:Button id="btnSave" runat="server" Text="Save" /> <asp:Button id="btnCancel" runat="server" Text="Cancel" /></p>
<p><a href="Help.aspx">Help</a></p>
</form>
</body>
</html>
