<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.NewsAdd" %>
<%@ Register TagPrefix="FTB" Namespace="FreeTextBoxControls" Assembly="MeltaRo.WebUI" %>
<html>
<head><title>News</title></head>
<body>
<form id="Form1" runat="server" enctype="multipart/form-data">
<h3><asp:Label id="lblAction" runat="server" Text="Add" /> news</h3>
<p>Title: <asp:TextBox id="txtTitle" runat="server" Columns="60" /></p>
<p>Keywords: <asp:TextBox id="txtKeys" runat="server" /></p>
<p>Category: <asp:DropDownList id="ddlNewsCategories" runat="server" /></p>
<p><asp:CheckBox id="cbxIsTop" runat="server" Text="Top" /> <asp:CheckBox id="cbxIsBest" runat="server" Text="Best" /></p>
<p>Author: <asp:TextBox id="txtAuthor" runat="server" /> Source: <asp:TextBox id="txtFrom" runat="server" /></p>
<p><FTB:FreeTextBox id="ftbContent" runat="server" /></p>
<p>Picture: <input type="file" id="File1" runat="server" /></p>
<p><asp:Button id="btnSave" runat="server" Text="Save" /> <asp:Button id="btnBack" runat="server" Text="Back" /></p>
</form>
</body>
</html>
