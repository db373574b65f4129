<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.LinkAdd" %>
<html>
<head><title>Link</title></head>
<body>
<form id="Form1" runat="server">
<h3><asp:Label id="lbTitle" runat="server" Text="Add a link" /></h3>
<p><a href="Link.aspx?type=pass">Links</a></p>
<p>Website name: <asp:TextBox id="txtName" runat="server" /></p>
<p>Address: <asp:TextBox id="txtUrl" runat="server" /></p>
<p>Logo address: <asp:TextBox id="txtLogo" runat="server" /></p>
<p>Remark: <asp:TextBox id="txtremark" runat="server" /></p>
<p><asp:CheckBox id="cbTop" runat="server" Text="Show on the home page" /></p>
<p><asp:Button id="btnSave" runat="server" Text="Save" />
<asp:Button id="btnCancel" runat="server" Text="Cancel" /></p>
</form>
</body>
</html>
