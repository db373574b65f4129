<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.CompanyInfo" %>
<html>
<head><title>Company information</title></head>
<body>
<form id="Form1" runat="server">
<h3>Company information</h3>
<p><a href="CompanyInfoAdd.aspx">Add an information page</a> | <a href="CompanyInfoCat.aspx">Categories</a></p>
<asp:DataGrid id="dgList" runat="server" AutoGenerateColumns="false" DataKeyField="CompanyInfoID">
	<Columns>
		<asp:TemplateColumn HeaderText="Title">
			<ItemTemplate><a href='CompanyInfoAdd.aspx?CompanyInfoID=<%# DataBinder.Eval(Container.DataItem, "CompanyInfoID") %>'><%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem, "InfoTitle").ToString()) %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn DataField="CategoryName" HeaderText="Category" />
		<asp:ButtonColumn CommandName="Delete" Text="Delete" HeaderText="Delete" />
	</Columns>
</asp:DataGrid>
</form>
</body>
</html>
