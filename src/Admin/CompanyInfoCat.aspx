<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.CompanyInfoCat" %>
<html>
<head><title>Company information categories</title></head>
<body>
<form id="Form1" runat="server">
<h3>Company information categories</h3>
<p><a href="CompanyInfoCatAdd.aspx">Add a category</a> | <a href="CompanyInfo.aspx">Company information</a></p>
<p>Deleting a category deletes its information pages too.</p>
<asp:DataGrid id="dgCategoryList" runat="server" AutoGenerateColumns="false" DataKeyField="CompanyInfoCatID">
	<Columns>
		<asp:TemplateColumn HeaderText="Category">
			<ItemTemplate><a href='CompanyInfoCatAdd.aspx?CategoryID=<%# DataBinder.Eval(Container.DataItem, "CompanyInfoCatID") %>'><%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem, "CategoryName").ToString()) %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:ButtonColumn CommandName="Delete" Text="Delete" HeaderText="Delete" />
	</Columns>
</asp:DataGrid>
</form>
</body>
</html>
