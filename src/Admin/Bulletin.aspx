<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.Bulletin" %>
<html>
<head><title>Bulletins</title></head>
<body>
<form id="Form1" runat="server">
<h3>Bulletins</h3>
<p><a href="BulletinAdd.aspx">Add a bulletin</a></p>
<p>Title: <asp:TextBox id="txtKeyword" runat="server" />
<asp:Button id="btnSearch" runat="server" Text="Search" /></p>
<asp:DataGrid id="dgList" runat="server" AutoGenerateColumns="false" DataKeyField="ArticleID">
	<Columns>
		<asp:TemplateColumn HeaderText="Title">
			<ItemTemplate><a href='BulletinAdd.aspx?ArticleID=<%# DataBinder.Eval(Container.DataItem, "ArticleID") %>'><%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem, "Title").ToString()) %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn DataField="AddTime" HeaderText="Added" />
		<asp:ButtonColumn CommandName="Delete" Text="Delete" HeaderText="Delete" />
	</Columns>
</asp:DataGrid>
</form>
</body>
</html>
