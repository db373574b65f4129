<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.Review" %>
<html>
<head><title>Reviews</title></head>
<body>
<form id="Form1" runat="server">
<h3><asp:Label id="lbTitle" runat="server" Text="Product reviews" /></h3>
<asp:DataGrid id="dgReviews" runat="server" AutoGenerateColumns="false" DataKeyField="ReviewID" AllowPaging="true" PageSize="20">
	<Columns>
		<asp:TemplateColumn HeaderText="Select">
			<ItemTemplate><asp:CheckBox id="deleteCheckbox" runat="server" /></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Product">
			<ItemTemplate><%# GetProductName(DataBinder.Eval(Container.DataItem, "ProductID").ToString()) %><%# GetScore(DataBinder.Eval(Container.DataItem, "Score").ToString()) %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="From">
			<ItemTemplate><%# GetMemberName(DataBinder.Eval(Container.DataItem, "MemberID").ToString()) %><br><%# DataBinder.Eval(Container.DataItem, "Email") %><br><%# DataBinder.Eval(Container.DataItem, "AddTime") %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Message">
			<ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Body") %><br>Reply: <%# DataBinder.Eval(Container.DataItem, "Reply") %></ItemTemplate>
			<EditItemTemplate>
				<asp:TextBox id="txtBody" runat="server" TextMode="MultiLine" Text='<%# DataBinder.Eval(Container.DataItem, "Body") %>' /><br>
				Reply: <asp:TextBox id="txtReply" runat="server" TextMode="MultiLine" Text='<%# DataBinder.Eval(Container.DataItem, "Reply") %>' /><br>
				<asp:CheckBox id="cbxActive" runat="server" Text="Approved" />
				<asp:CheckBox id="cbxSendEmail" runat="server" Text="Send the reply by e-mail" />
			</EditItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Approved">
			<ItemTemplate><%# DataBinder.Eval(Container.DataItem, "Status").ToString() == "1" ? "Yes" : "No" %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:EditCommandColumn EditText="Edit" UpdateText="Update" CancelText="Cancel" HeaderText="Edit" />
		<asp:ButtonColumn CommandName="Delete" Text="Delete" HeaderText="Delete" />
	</Columns>
</asp:DataGrid>
<p><asp:Button id="btnDelete" runat="server" Text="Delete the checked ones" /></p>
</form>
</body>
</html>
