<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.Main" %>
<html>
<head><title>Shop administration</title></head>
<body>
<form id="Form1" runat="server">
<h3>Newest orders</h3>
<% BindOrder(10); %>
<asp:DataGrid id="dgOrderList" runat="server" AutoGenerateColumns="false" DataKeyField="OrderID">
	<Columns>
		<asp:BoundColumn DataField="OrderNo" HeaderText="Order No." />
		<asp:TemplateColumn HeaderText="Member">
			<ItemTemplate><%# GetMemberName(DataBinder.Eval(Container.DataItem, "MemberID").ToString()) %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn DataField="TotalPrice" HeaderText="Total" DataFormatString="{0:f2}" />
		<asp:BoundColumn DataField="OrderDate" HeaderText="Date" />
	</Columns>
</asp:DataGrid>
<h3>Reviews and messages</h3>
<p>Product reviews: <a href="Review.aspx?type=product"><%= GetCount(1) %></a></p>
<p>Order messages: <a href="OrderReview.aspx"><%= GetCount(2) %></a></p>
<p>Guestbook: <a href="Review.aspx?type=guest"><%= GetCount(3) %></a></p>
<h3>Newest members</h3>
<asp:DataGrid id="dgMember" runat="server" AutoGenerateColumns="false" DataKeyField="MemberID">
	<Columns>
		<asp:BoundColumn DataField="Name" HeaderText="Name" />
		<asp:BoundColumn DataField="Email" HeaderText="E-mail" />
		<asp:BoundColumn DataField="AddDate" HeaderText="Joined" />
	</Columns>
</asp:DataGrid>
<h3>Links awaiting approval</h3>
<asp:DataGrid id="dgLink" runat="server" AutoGenerateColumns="false" DataKeyField="LinkID">
	<Columns>
		<asp:TemplateColumn HeaderText="Name"><ItemTemplate><%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem, "Name").ToString()) %></ItemTemplate></asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Address"><ItemTemplate><%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem, "Url").ToString()) %></ItemTemplate></asp:TemplateColumn>
		<asp:BoundColumn DataField="AddTime" HeaderText="Applied" />
	</Columns>
</asp:DataGrid>
<p><a href="Link.aspx?type=nopass">Approve links</a></p>
</form>
</body>
</html>
