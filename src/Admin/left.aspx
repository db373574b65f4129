<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.Left" %>
<html>
<head><title>Menu</title></head>
<body>
<p><a href="Main.aspx" target="main">Home</a></p>
<h4>Orders</h4>
<% if (IsPowerIncluded("OrderNumberRule")) { %><a href="OrderNumberRule.aspx" target="main">Order number rule</a><br><% } %>
<% if (IsPowerIncluded("OrderReview")) { %><a href="OrderReview.aspx" target="main">Order messages</a><br><% } %>
<% if (IsPowerIncluded("SaleStat")) { %><a href="SaleState.aspx" target="main">Sales statistics</a><br><% } %>
<h4>Products</h4>
<% if (IsPowerIncluded("ProductCategory")) { %><a href="Category.aspx" target="main">Product categories</a><br><% } %>
<% if (IsPowerIncluded("ProductCategory")) { %><a href="CategoryAdd.aspx" target="main">Add a category</a><br><% } %>
<% if (IsPowerIncluded("ProductManage")) { %><a href="Product.aspx" target="main">Products</a><br><% } %>
<% if (IsPowerIncluded("ProductAdd")) { %><a href="ProductAdd.aspx" target="main">Add a product</a><br><% } %>
<% if (IsPowerIncluded("ProductManage")) { %><a href="Software.aspx" target="main">Software catalogue</a><br><% } %>
<h4>Members</h4>
<% if (IsPowerIncluded("Manager")) { %><a href="Manager.aspx?Action=Manage" target="main">Administrators</a><br><% } %>
<% if (IsPowerIncluded("MemberManage")) { %><a href="Member.aspx" target="main">Members</a><br><% } %>
<% if (IsPowerIncluded("MemberManage")) { %><a href="MemberAdd.aspx" target="main">Add a member</a><br><% } %>
<% if (IsPowerIncluded("MemberGroup")) { %><a href="MemberGroup.aspx" target="main">Member groups</a><br><% } %>
<% if (IsPowerIncluded("AdvancePayment")) { %><a href="AdvancePayment.aspx" target="main">Deposits</a><br><% } %>
<% if (IsPowerIncluded("AdvancePayment")) { %><a href="AdvancePaymentAdd.aspx" target="main">Add a deposit</a><br><% } %>
<h4>Payment and shipping</h4>
<% if (IsPowerIncluded("Currency")) { %><a href="Currency.aspx?Action=Manage" target="main">Currencies</a><br><% } %>
<% if (IsPowerIncluded("Payment")) { %><a href="Payment.aspx?Action=Manage" target="main">Payment methods</a><br><% } %>
<% if (IsPowerIncluded("Shipping")) { %><a href="Shipping.aspx?Action=Manage" target="main">Shipping methods</a><br><% } %>
<% if (IsPowerIncluded("ShippingArea")) { %><a href="ShippingArea.aspx?Action=Manage" target="main">Shipping areas</a><br><% } %>
<% if (IsPowerIncluded("ShippingPrice")) { %><a href="ShippingPrice.aspx" target="main">Shipping prices</a><br><% } %>
<% if (IsPowerIncluded("ShippingPrice")) { %><a href="PriceTest.aspx" target="main">Shipping price test</a><br><% } %>
<h4>Content</h4>
<% if (IsPowerIncluded("Bulletin")) { %><a href="Bulletin.aspx" target="main">Bulletins</a><br><% } %>
<% if (IsPowerIncluded("HelpCategory")) { %><a href="HelpCategory.aspx" target="main">Help categories</a><br><% } %>
<% if (IsPowerIncluded("Help")) { %><a href="Help.aspx" target="main">Help</a><br><% } %>
<% if (IsPowerIncluded("ArticleCategory")) { %><a href="ArticleCategory.aspx" target="main">Article categories</a><br><% } %>
<% if (IsPowerIncluded("Article")) { %><a href="Article.aspx" target="main">Articles</a><br><% } %>
<% if (IsPowerIncluded("Publication")) { %><a href="News.aspx" target="main">News</a><br><% } %>
<% if (IsPowerIncluded("Publication")) { %><a href="NewsCategory.aspx?Action=Manage" target="main">News categories</a><br><% } %>
<% if (IsPowerIncluded("Publication")) { %><a href="CompanyInfo.aspx" target="main">Company information</a><br><% } %>
<% if (IsPowerIncluded("Publication")) { %><a href="CompanyInfoCat.aspx" target="main">Company information categories</a><br><% } %>
<h4>System</h4>
<% if (IsPowerIncluded("SystemConfig")) { %><a href="SystemConfig.aspx" target="main">Site settings</a><br><% } %>
<% if (IsPowerIncluded("SystemBackup")) { %><a href="SystemBackup.aspx" target="main">Backup</a><br><% } %>
<% if (IsPowerIncluded("Cache")) { %><a href="CacheViewer.aspx" target="main">Cache</a><br><% } %>
<% if (IsPowerIncluded("Link")) { %><a href="Link.aspx?type=pass" target="main">Links</a><br><% } %>
<% if (IsPowerIncluded("Link")) { %><a href="Link.aspx?type=nopass" target="main">Links awaiting approval</a><br><% } %>
<% if (IsPowerIncluded("AD")) { %><a href="AD.aspx" target="main">Advertisements</a><br><% } %>
<% if (IsPowerIncluded("ProductReview")) { %><a href="Review.aspx?type=product" target="main">Product reviews</a><br><% } %>
<% if (IsPowerIncluded("GuestReview")) { %><a href="Review.aspx?type=guest" target="main">Guestbook</a><br><% } %>
<% if (IsPowerIncluded("Email")) { %><a href="Email.aspx?type=1" target="main">Mail templates</a><br><% } %>
<% if (IsPowerIncluded("Poll")) { %><a href="Poll.aspx" target="main">Polls</a><br><% } %>
<% if (IsPowerIncluded("IP")) { %><a href="FiltrateIP.aspx" target="main">IP block list</a><br><% } %>
</body>
</html>
