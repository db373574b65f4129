<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.NewsCategory" %>
<html>
<head><title>News categories</title></head>
<body>
<form id="Form1" runat="server">
<h3>News categories</h3>
<p><a href="NewsCategory.aspx?Action=Manage">Categories</a> | <a href="NewsCategory.aspx?Action=Add">Add a category</a> | <a href="News.aspx">News</a></p>
<div style="display:<%= dgCategoryList.Visible ? "block" : "none" %>">
<p><asp:Button id="btnDeleteUp" runat="server" Text="Delete checked" /> <asp:Button id="btnModifyUp" runat="server" Text="Save changes" /></p>
<asp:DataGrid id="dgCategoryList" runat="server" AutoGenerateColumns="false" DataKeyField="CategoryID">
	<Columns>
		<asp:TemplateColumn>
			<HeaderTemplate><asp:CheckBox id="chkAll" runat="server" /></HeaderTemplate>
			<ItemTemplate><asp:CheckBox id="chkItem" runat="server" /></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Name">
			<ItemTemplate><%# new string('　', (int)DataBinder.Eval(Container.DataItem, "Depth")) %>├<asp:TextBox id="categoryName" runat="server" Text='<%# DataBinder.Eval(Container.DataItem, "CategoryName") %>' /></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Sort">
			<ItemTemplate><asp:TextBox id="txtSort" runat="server" Columns="3" Text='<%# DataBinder.Eval(Container.DataItem, "Sort") %>' /></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Active">
			<ItemTemplate><asp:CheckBox id="isActive" runat="server" Checked='<%# (bool)DataBinder.Eval(Container.DataItem, "IsActive") %>' /></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Edit">
			<ItemTemplate><a href='NewsCategory.aspx?Action=Modify&amp;CategoryID=<%# DataBinder.Eval(Container.DataItem, "CategoryID") %>'>Edit</a>
			<a href='NewsCategory.aspx?Action=Add&amp;CategoryID=<%# DataBinder.Eval(Container.DataItem, "CategoryID") %>'>Add a subcategory</a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:ButtonColumn CommandName="Delete" Text="Delete" HeaderText="Delete" />
	</Columns>
</asp:DataGrid>
<p><asp:Button id="btnDeleteDn" runat="server" Text="Delete checked" /> <asp:Button id="btnModifyDn" runat="server" Text="Save changes" /></p>
</div><div style="display:<%= dgCategoryList.Visible ? "none" : "block" %>">
<p>Parent category: <asp:DropDownList id="ddlNewsCategories" runat="server" /></p>
<p>Name: <asp:TextBox id="txtCategoryName" runat="server" /></p>
<p>Description: <asp:TextBox id="txtCategoryDesc" runat="server" TextMode="MultiLine" Rows="4" Columns="50" /></p>
<p><asp:CheckBox id="cbxActive" runat="server" Text="Active" Checked="true" /></p>
<p><asp:Button id="btnSave" runat="server" Text="Save" /> <asp:Button id="btnBack" runat="server" Text="Back" /></p>
</div>
</form>
</body>
</html>
