<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.NewProducts" %>
<script runat="server">
// The root page runs this page through Server.Execute, which under Mono never counts as a
// postback; the form posts back to the root page, so the posted fields are this page's own.
protected override System.Collections.Specialized.NameValueCollection DeterminePostBackMode()
{
	System.Collections.Specialized.NameValueCollection fields = base.DeterminePostBackMode();
	if (fields == null && Request.HttpMethod == "POST")
		fields = Request.Form;
	return fields;
}
</script>
<html>
<head><title>New products</title></head>
<body>
<form id="Form1" runat="server" action="NewProducts.aspx">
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
