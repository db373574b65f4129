<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.Poll" %>
<html>
<head><title>Polls</title></head>
<body>
<form id="Form1" runat="server">
<h3>Polls</h3>
<p><a href="PollAdd.aspx">Add a poll</a></p>
<asp:DataGrid id="dgList" runat="server" AutoGenerateColumns="false" DataKeyField="PollID">
	<Columns>
		<asp:TemplateColumn HeaderText="Poll">
			<ItemTemplate><a href='PollAdd.aspx?PollID=<%# DataBinder.Eval(Container.DataItem, "PollID") %>'><%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem, "Title").ToString()) %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Several choices">
			<ItemTemplate><a href='Actions.aspx?Action=ChangePollMultiple&amp;PollID=<%# DataBinder.Eval(Container.DataItem, "PollID") %>&amp;Status=<%# Convert.ToBoolean(DataBinder.Eval(Container.DataItem, "Multiple")) ? 1 : 0 %>'><%# Convert.ToBoolean(DataBinder.Eval(Container.DataItem, "Multiple")) ? "Yes" : "No" %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="On the home page">
			<ItemTemplate><a href='Actions.aspx?Action=ChangePollinIndex&amp;PollID=<%# DataBinder.Eval(Container.DataItem, "PollID") %>&amp;Status=<%# Convert.ToBoolean(DataBinder.Eval(Container.DataItem, "inIndex")) ? 1 : 0 %>'><%# Convert.ToBoolean(DataBinder.Eval(Container.DataItem, "inIndex")) ? "Yes" : "No" %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:ButtonColumn CommandName="Delete" Text="Delete" HeaderText="Delete" />
	</Columns>
</asp:DataGrid>
</form>
</body>
</html>
