<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.Link" %>
<html>
<head><title>Links</title></head>
<body>
<form id="Form1" runat="server">
<h3><%= Request.QueryString["type"] == "nopass" ? "Links awaiting approval" : "Links" %></h3>
<p><a href="Link.aspx?type=pass">Approved links</a> | <a href="Link.aspx?type=nopass">Links awaiting approval</a> | <a href="LinkAdd.aspx">Add a link</a></p>
<asp:DataGrid id="dgList" runat="server" AutoGenerateColumns="false" DataKeyField="LinkID">
	<Columns>
		<asp:TemplateColumn HeaderText="Website">
			<ItemTemplate><a href='<%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem, "Url").ToString()) %>' target="_blank"><%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem, "Name").ToString()) %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Logo">
			<ItemTemplate><%# GetLogo(DataBinder.Eval(Container.DataItem, "Url").ToString(), DataBinder.Eval(Container.DataItem, "Logo").ToString()) %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Remark">
			<ItemTemplate><%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem, "Remark").ToString()) %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Order">
			<ItemTemplate><a style='visibility:<%# GetVisibility(DataBinder.Eval(Container.DataItem, "Sort").ToString(), "U") %>' href='Actions.aspx?Action=ChangeLinkSort&amp;LinkID=<%# DataBinder.Eval(Container.DataItem, "LinkID") %>&amp;Type=U&amp;passType=<%# Server.UrlEncode(Request.QueryString["type"]) %>'>Up</a>
			<a style='visibility:<%# GetVisibility(DataBinder.Eval(Container.DataItem, "Sort").ToString(), "D") %>' href='Actions.aspx?Action=ChangeLinkSort&amp;LinkID=<%# DataBinder.Eval(Container.DataItem, "LinkID") %>&amp;Type=D&amp;passType=<%# Server.UrlEncode(Request.QueryString["type"]) %>'>Down</a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Approved">
			<ItemTemplate><a href='Actions.aspx?Action=ChangeLinkInNav&amp;LinkID=<%# DataBinder.Eval(Container.DataItem, "LinkID") %>&amp;Status=<%# Convert.ToBoolean(DataBinder.Eval(Container.DataItem, "Passed")) ? 1 : 0 %>&amp;passType=<%# Server.UrlEncode(Request.QueryString["type"]) %>'><%# Convert.ToBoolean(DataBinder.Eval(Container.DataItem, "Passed")) ? "Yes (withdraw)" : "No (approve)" %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="On the home page">
			<ItemTemplate><a href='Actions.aspx?Action=ChangeLinkHome&amp;LinkID=<%# DataBinder.Eval(Container.DataItem, "LinkID") %>&amp;Status=<%# Convert.ToBoolean(DataBinder.Eval(Container.DataItem, "Home")) ? 1 : 0 %>&amp;passType=<%# Server.UrlEncode(Request.QueryString["type"]) %>'><%# Convert.ToBoolean(DataBinder.Eval(Container.DataItem, "Home")) ? "Yes" : "No" %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Edit">
			<ItemTemplate><a href='LinkAdd.aspx?LinkID=<%# DataBinder.Eval(Container.DataItem, "LinkID") %>&amp;type=<%# Server.UrlEncode(Request.QueryString["type"]) %>'>Edit</a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:ButtonColumn CommandName="Delete" Text="Delete" HeaderText="Delete" />
	</Columns>
</asp:DataGrid>
</form>
</body>
</html>
