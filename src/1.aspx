<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.WebForm1" %>
<html>
<head><title>Areas</title></head>
<body>
<form id="Form1" runat="server">
<p>Area: <asp:DropDownList id="dListParent" runat="server" /> <asp:DropDownList id="dListChild" runat="server" /></p>
<p><asp:DropDownList id="DropDownList1" runat="server" />
<asp:TextBox id="TextBox1" runat="server" /> <asp:TextBox id="TextBox2" runat="server" />
<asp:LinkButton id="LinkButton1" runat="server" Text="LinkButton1" /> <asp:LinkButton id="LinkButton2" runat="server" Text="LinkButton2" />
<asp:Button id="Button1" runat="server" Text="Button1" /></p>
</form>
</body>
</html>
