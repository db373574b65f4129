<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.SystemBackup" %>
<html>
<head><title>Database backup</title></head>
<body>
<form id="Form1" runat="server">
<h3>Database backup</h3>
<p>File under the site: <asp:TextBox id="txtFilePath" runat="server" Columns="50" /></p>
<p><asp:Button id="btnBackupDB" runat="server" Text="Back up" />
<asp:Button id="btnRestoreDB" runat="server" Text="Restore from this file" />
<asp:Button id="btnCompress" runat="server" Text="Compress" /></p>
</form>
</body>
</html>
