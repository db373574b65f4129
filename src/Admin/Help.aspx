<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.Help" %>
<html>
<head><title>Help</title></head>
<body>
<form id="Form1" runat="server">
<h3>Help</h3>
<p><a href="HelpAdd.aspx">Add a help article</a> | <a href="HelpCategory.aspx">Help categories</a></p>
<p>Keyword: <asp:TextBox id="txtKeyword" runat="server" />
Category: <asp:DropDownList id="ddlCategory" runat="server" />
<asp:Button id="btnSearch" runat="server" Text="Search" /></p>
<asp:DataGrid id="dgList" runat="server" AutoGenerateColumns="false" DataKeyField="ArticleID">
	<Columns>
		<asp:TemplateColumn HeaderText="Title">
			<ItemTemplate><a href='HelpAdd.aspx?ArticleID=<%# DataBinder.Eval(Container.DataItem, "ArticleID") %>'><%# DataBinder.Eval(Container.DataItem, "Title") %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn DataField="CategoryName" HeaderText="Category" />
		<asp:BoundColumn DataField="AddTime" HeaderText="Added" />
		<asp:ButtonColumn CommandName="Delete" Text="Delete" HeaderText="Delete" />
	</Columns>
</asp:DataGrid>
</form>
</body>
</html>
