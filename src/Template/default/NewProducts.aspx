<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.NewProducts" %>
<html>
<head><title>New products</title></head>
<body>
<form id="Form1" runat="server">
<h2>New products</h2>
<% BindProductList(); %>
<asp:DataList id="dlProducts" runat="server" RepeatColumns="4">
	<ItemTemplate>
		<img src='<%# ResolveUrl("~/Upload/" + DataBinder.Eval(Container.DataItem, "ThumbnailImg")) %>' alt="" /><br />
		<%# DataBinder.Eval(Container.DataItem, "Name") %><br />
		Market price: <%# GetCurrency() %><%# DataBinder.Eval(Container.DataItem, "MarketPrice", "{0:0.00}") %><br />
		Member price: <%# GetCurrency() %><%# DataBinder.Eval(Container.DataItem, "MemberPrice", "{0:0.00}") %>
		<%# GetAliPayButton(DataBinder.Eval(Container.DataItem, "ProductID").ToString()) %>
	</ItemTemplate>
</asp:DataList>
<p><asp:Label id="lblTotalPage" runat="server" />, showing <asp:Label id="lblCurrentPage" runat="server" /></p>
<p><asp:HyperLink id="hplPrev" runat="server" Text="Previous" /> <asp:Label id="lbPage" runat="server" /> <asp:HyperLink id="hplNext" runat="server" Text="Next" /></p>
<p>Go to page <asp:TextBox id="txtGOPage" runat="server" Columns="3" /> <asp:Button id="btnGo" runat="server" Text="Go" /></p>
</form>
</body>
</html>
