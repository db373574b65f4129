<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.OrderReview" %>
<html>
<head><title>Order messages</title></head>
<body>
<form id="Form1" runat="server">
<h3>Order messages</h3>
<asp:DataGrid id="dgReviews" runat="server" AutoGenerateColumns="false" DataKeyField="OrderReviewID" AllowPaging="true" PageSize="10">
	<Columns>
		<asp:TemplateColumn HeaderText="Order No.">
			<ItemTemplate><%# GetOrderNo(DataBinder.Eval(Container.DataItem, "OrderID").ToString()) %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn DataField="MemberName" HeaderText="Member" ReadOnly="true" />
		<asp:BoundColumn DataField="AddTime" HeaderText="Date" DataFormatString="{0:yyyy-MM-dd HH:mm}" ReadOnly="true" />
		<asp:TemplateColumn HeaderText="Message">
			<ItemTemplate><%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem, "Body").ToString()) %></ItemTemplate>
			<EditItemTemplate><asp:TextBox id="txtBody" runat="server" TextMode="MultiLine" Text='<%# DataBinder.Eval(Container.DataItem, "Body") %>' /></EditItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Reply">
			<ItemTemplate><%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem, "Reply").ToString()) %></ItemTemplate>
			<EditItemTemplate><asp:TextBox id="txtReply" runat="server" TextMode="MultiLine" Text='<%# DataBinder.Eval(Container.DataItem, "Reply") %>' /></EditItemTemplate>
		</asp:TemplateColumn>
		<asp:EditCommandColumn EditText="Reply / edit" UpdateText="Save" CancelText="Cancel" />
		<asp:ButtonColumn CommandName="Delete" Text="Delete" />
	</Columns>
</asp:DataGrid>
</form>
</body>
</html>
