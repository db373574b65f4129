<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.MyInfo" %>
<html>
<head><title>My information - <%= config.SiteTitle %></title></head>
<body>
<form id="Form1" runat="server">
<h3>My information</h3>
<p><a href="/MyInfo.aspx">My information</a> | <a href="/MyFavorite.aspx">My favourites</a> | <a href="/MyAdvancePayment.aspx">My deposits</a></p>
<table>
<tr><td>Member</td><td><%= user.Name %></td></tr>
<tr><td>Level</td><td><%= GetLevel(user.GroupId) %></td></tr>
<tr><td>Balance</td><td><%= user.AdvancePayment.ToString("0.00") %></td></tr>
<tr><td>Score</td><td><%= user.Score %></td></tr>
<tr><td>Question</td><td><asp:TextBox id="txtQuestion" runat="server" /></td></tr>
<tr><td>Answer</td><td><asp:TextBox id="txtAnswer" runat="server" /></td></tr>
<tr><td>E-mail</td><td><asp:TextBox id="txtEmail" runat="server" /></td></tr>
<tr><td>QQ</td><td><asp:TextBox id="txtQQ" runat="server" /></td></tr>
<tr><td>ICQ</td><td><asp:TextBox id="txtICQ" runat="server" /></td></tr>
<tr><td>MSN</td><td><asp:TextBox id="txtMSN" runat="server" /></td></tr>
</table>
<p><asp:Button id="btnRegister" runat="server" Text="Save" /></p>
</form>
</body>
</html>
