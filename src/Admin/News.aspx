<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.News" %>
<html>
<head><title>News</title></head>
<body>
<form id="Form1" runat="server">
<h3>News</h3>
<p><a href="NewsAdd.aspx">Add news</a> | <a href="NewsCategory.aspx?Action=Manage">News categories</a></p>
<p>Keyword: <asp:TextBox id="txtKeyword" runat="server" />
Category: <asp:DropDownList id="ddlCategory" runat="server" />
Per page: <asp:TextBox id="txtPageSize" runat="server" Columns="3" />
<asp:Button id="btnSearch" runat="server" Text="Search" /></p>
<asp:DataGrid id="dgNewsList" runat="server" AutoGenerateColumns="false" DataKeyField="ArticleID" AllowPaging="true" PageSize="20">
	<PagerStyle Mode="NumericPages" />
	<Columns>
		<asp:TemplateColumn>
			<HeaderTemplate><asp:CheckBox id="chkAll" runat="server" /></HeaderTemplate>
			<ItemTemplate><asp:CheckBox id="chkItem" runat="server" /></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Title">
			<ItemTemplate><a href='NewsAdd.aspx?NewsID=<%# DataBinder.Eval(Container.DataItem, "ArticleID") %>'><%# DataBinder.Eval(Container.DataItem, "Title") %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn DataField="CategoryName" HeaderText="Category" />
		<asp:BoundColumn DataField="Writer" HeaderText="Author" />
		<asp:BoundColumn DataField="IsTop" HeaderText="Top" />
		<asp:BoundColumn DataField="IsBest" HeaderText="Best" />
		<asp:BoundColumn DataField="Hits" HeaderText="Hits" />
		<asp:BoundColumn DataField="AddTime" HeaderText="Added" />
		<asp:ButtonColumn CommandName="Delete" Text="Delete" HeaderText="Delete" />
	</Columns>
</asp:DataGrid>
<p><asp:Label id="lblPager" runat="server" />
Page: <asp:TextBox id="txtPage" runat="server" Columns="3" /> <asp:Button id="btnJump" runat="server" Text="Go" /></p>
<p><asp:Button id="btnDelete" runat="server" Text="Delete the checked news" /></p>
<input type="hidden" id="controlID" runat="server" />
</form>
</body>
</html>
