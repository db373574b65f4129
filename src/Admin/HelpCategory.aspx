<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.HelpCategory" %>
<html>
<head><title>Help categories</title></head>
<body>
<form id="Form1" runat="server">
<h3>Help categories</h3>
<p><a href="HelpCategoryAdd.aspx">Add a category</a> | <a href="Help.aspx">Help</a></p>
<asp:DataGrid id="dgCategoryList" runat="server" AutoGenerateColumns="false" DataKeyField="ArticleCategoryID">
	<Columns>
		<asp:TemplateColumn HeaderText="Name">
			<ItemTemplate><a href='HelpCategoryAdd.aspx?CategoryID=<%# DataBinder.Eval(Container.DataItem, "ArticleCategoryID") %>'><%# DataBinder.Eval(Container.DataItem, "CategoryName") %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn DataField="Number" HeaderText="Articles" />
		<asp:TemplateColumn HeaderText="Order">
			<ItemTemplate><a href='Actions.aspx?Action=ChangeHelpSort&amp;CategoryID=<%# DataBinder.Eval(Container.DataItem, "ArticleCategoryID") %>&amp;Type=U' style='visibility:<%# GetVisibility(DataBinder.Eval(Container.DataItem, "Sort").ToString(), "U") %>'>Up</a>
			<a href='Actions.aspx?Action=ChangeHelpSort&amp;CategoryID=<%# DataBinder.Eval(Container.DataItem, "ArticleCategoryID") %>&amp;Type=D' style='visibility:<%# GetVisibility(DataBinder.Eval(Container.DataItem, "Sort").ToString(), "D") %>'>Down</a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="In the navigation">
			<ItemTemplate><a href='Actions.aspx?Action=ChangeHelpInNav&amp;CatID=<%# DataBinder.Eval(Container.DataItem, "ArticleCategoryID") %>&amp;Status=<%# DataBinder.Eval(Container.DataItem, "InNav") %>'><%# DataBinder.Eval(Container.DataItem, "InNav").ToString() == "1" ? "Yes" : "No" %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:ButtonColumn CommandName="Delete" Text="Delete" HeaderText="Delete (with its articles)" />
	</Columns>
</asp:DataGrid>
</form>
</body>
</html>
