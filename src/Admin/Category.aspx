<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.Category" %>
<html>
<head><title>Product categories</title></head>
<body>
<form id="Form1" runat="server">
<h3>Product categories</h3>
<p><a href="CategoryAdd.aspx">Add a category</a></p>
<asp:DataGrid id="dgCategoryList" runat="server" AutoGenerateColumns="false" DataKeyField="CategoryID">
	<Columns>
		<asp:TemplateColumn HeaderText="Category">
			<ItemTemplate><%# new String('　', (int)DataBinder.Eval(Container.DataItem, "Depth")) + "├" + DataBinder.Eval(Container.DataItem, "Name") %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Order">
			<ItemTemplate>
				<a style='visibility:<%# GetVisibility(DataBinder.Eval(Container.DataItem, "Sort").ToString(), DataBinder.Eval(Container.DataItem, "ParentID").ToString(), "U") %>' href='Actions.aspx?Action=ChangeCatSort&amp;Type=U&amp;CatID=<%# DataBinder.Eval(Container.DataItem, "CategoryID") %>'>Up</a>
				<a style='visibility:<%# GetVisibility(DataBinder.Eval(Container.DataItem, "Sort").ToString(), DataBinder.Eval(Container.DataItem, "ParentID").ToString(), "D") %>' href='Actions.aspx?Action=ChangeCatSort&amp;Type=D&amp;CatID=<%# DataBinder.Eval(Container.DataItem, "CategoryID") %>'>Down</a>
			</ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="In navigation">
			<ItemTemplate><a href='Actions.aspx?Action=ChangeInNav&amp;CatID=<%# DataBinder.Eval(Container.DataItem, "CategoryID") %>&amp;Status=<%# DataBinder.Eval(Container.DataItem, "InNav") %>'><%# (bool)DataBinder.Eval(Container.DataItem, "InNav") ? "Yes" : "No" %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="In bar">
			<ItemTemplate><a href='Actions.aspx?Action=ChangeInBar&amp;CatID=<%# DataBinder.Eval(Container.DataItem, "CategoryID") %>&amp;Status=<%# DataBinder.Eval(Container.DataItem, "InBar") %>'><%# (bool)DataBinder.Eval(Container.DataItem, "InBar") ? "Yes" : "No" %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Shown">
			<ItemTemplate><a href='Actions.aspx?Action=ChangeIsShow&amp;CatID=<%# DataBinder.Eval(Container.DataItem, "CategoryID") %>&amp;Status=<%# DataBinder.Eval(Container.DataItem, "IsShow") %>'><%# (bool)DataBinder.Eval(Container.DataItem, "IsShow") ? "Yes" : "No" %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Active">
			<ItemTemplate><a href='Actions.aspx?Action=ChangeCatActive&amp;CatID=<%# DataBinder.Eval(Container.DataItem, "CategoryID") %>&amp;Status=<%# DataBinder.Eval(Container.DataItem, "IsActive") %>'><%# (bool)DataBinder.Eval(Container.DataItem, "IsActive") ? "Yes" : "No" %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Edit">
			<ItemTemplate><a href='CategoryAdd.aspx?CategoryID=<%# DataBinder.Eval(Container.DataItem, "CategoryID") %>'>Edit</a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:ButtonColumn CommandName="Delete" Text="Delete" HeaderText="Delete" />
	</Columns>
</asp:DataGrid>
</form>
</body>
</html>
