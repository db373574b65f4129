<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.ArticleCategory" %>
<html>
<head><title>Article categories</title></head>
<body>
<form id="Form1" runat="server">
<h3>Article categories</h3>
<p><a href="ArticleCategoryAdd.aspx">Add a category</a> | <a href="Article.aspx">Articles</a></p>
<asp:DataGrid id="dgCategoryList" runat="server" AutoGenerateColumns="false" DataKeyField="ArticleCategoryID">
	<Columns>
		<asp:TemplateColumn HeaderText="Name">
			<ItemTemplate><a href='ArticleCategoryAdd.aspx?CategoryID=<%# DataBinder.Eval(Container.DataItem, "ArticleCategoryID") %>'><%# DataBinder.Eval(Container.DataItem, "CategoryName") %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn DataField="Url" HeaderText="Link" />
		<asp:BoundColumn DataField="Number" HeaderText="Articles" />
		<asp:ButtonColumn CommandName="Delete" Text="Delete" HeaderText="Delete (with its articles)" />
	</Columns>
</asp:DataGrid>
</form>
</body>
</html>
