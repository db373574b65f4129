<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.Article" %>
<html>
<head><title>Articles</title></head>
<body>
<form id="Form1" runat="server">
<h3>Articles</h3>
<p><a href="ArticleAdd.aspx">Add an article</a> | <a href="ArticleCategory.aspx">Article categories</a></p>
<p>Keyword: <asp:TextBox id="txtKeyword" runat="server" />
Category: <asp:DropDownList id="ddlCategory" runat="server" />
<asp:Button id="btnSearch" runat="server" Text="Search" /></p>
<asp:DataGrid id="dgList" runat="server" AutoGenerateColumns="false" DataKeyField="ArticleID" AllowPaging="true" PageSize="20">
	<PagerStyle Mode="NumericPages" />
	<Columns>
		<asp:BoundColumn DataField="ArticleID" HeaderText="ID" />
		<asp:TemplateColumn HeaderText="Title">
			<ItemTemplate><a href='ArticleAdd.aspx?ArticleID=<%# DataBinder.Eval(Container.DataItem, "ArticleID") %>'><%# DataBinder.Eval(Container.DataItem, "Title") %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn DataField="CategoryName" HeaderText="Category" />
		<asp:BoundColumn DataField="AddTime" HeaderText="Added" />
		<asp:ButtonColumn CommandName="Delete" Text="Delete" HeaderText="Delete" />
	</Columns>
</asp:DataGrid>
</form>
</body>
</html>
