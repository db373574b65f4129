<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.SystemConfig" %>
<%@ Register TagPrefix="FTB" Namespace="FreeTextBoxControls" Assembly="MeltaRo.WebUI" %>
<html>
<head><title>Site settings</title>
<script type="text/javascript">
function ShopStop() { document.getElementById("stopWords").style.display = document.getElementById("ddlShopStop").value == "1" ? "" : "none"; }
function CacheTime() { document.getElementById("cacheTime").style.display = document.getElementById("ddlUseCache").value == "1" ? "" : "none"; }
</script>
</head>
<body>
<form id="Form1" runat="server">
<h3>Site settings</h3>
<p>Items marked * must be filled in.</p>
<table>
<tr><td>Site name *</td><td><asp:TextBox id="txtSiteName" runat="server" /></td></tr>
<tr><td>Site URL</td><td><asp:TextBox id="txtSiteUrl" runat="server" /></td></tr>
<tr><td>Site title</td><td><asp:TextBox id="txtSiteTitle" runat="server" /></td></tr>
<tr><td>Meta description</td><td><asp:TextBox id="txtMetaDesc" runat="server" /></td></tr>
<tr><td>Meta keywords</td><td><asp:TextBox id="txtMetaKeywords" runat="server" /></td></tr>
<tr><td>Company name</td><td><asp:TextBox id="txtCompanyName" runat="server" /></td></tr>
<tr><td>Contact person</td><td><asp:TextBox id="txtLinkman" runat="server" /></td></tr>
<tr><td>Phone</td><td><asp:TextBox id="txtPhone" runat="server" /></td></tr>
<tr><td>Mobile</td><td><asp:TextBox id="txtMobile" runat="server" /></td></tr>
<tr><td>E-mail</td><td><asp:TextBox id="txtEmail" runat="server" /></td></tr>
<tr><td>Postal code</td><td><asp:TextBox id="txtPostalcode" runat="server" /></td></tr>
<tr><td>Address</td><td><asp:TextBox id="txtAddress" runat="server" /></td></tr>
<tr><td>Logo</td><td><FTB:FreeTextBox id="ftbLogo" runat="server" /></td></tr>
<tr><td>Default head advertisement</td><td><FTB:FreeTextBox id="ftbAD" runat="server" /></td></tr>
<tr><td>Copyright</td><td><FTB:FreeTextBox id="ftbCopyright" runat="server" /></td></tr>
<tr><td>Shop</td><td><asp:DropDownList id="ddlShopStop" runat="server">
	<asp:ListItem Value="0">Open</asp:ListItem><asp:ListItem Value="1">Closed</asp:ListItem></asp:DropDownList></td></tr>
<tr id="stopWords"><td>Message while closed</td><td><asp:TextBox id="txtShopStopWords" runat="server" TextMode="MultiLine" /></td></tr>
<tr><td>Language</td><td><asp:DropDownList id="ddlLanguages" runat="server">
	<asp:ListItem Value="zh-cn">zh-cn</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>Template</td><td><asp:DropDownList id="ddlTemplates" runat="server" /></td></tr>
<tr><td>Static page extension</td><td><asp:DropDownList id="ddlhtml" runat="server">
	<asp:ListItem Value="">None (.aspx links)</asp:ListItem><asp:ListItem Value="htm">htm</asp:ListItem>
	<asp:ListItem Value="html">html</asp:ListItem><asp:ListItem Value="shtml">shtml</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>Score unit</td><td><asp:DropDownList id="ddlScores" runat="server">
	<asp:ListItem Value="1">1</asp:ListItem><asp:ListItem Value="10">10</asp:ListItem><asp:ListItem Value="100">100</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>Page cache</td><td><asp:DropDownList id="ddlUseCache" runat="server">
	<asp:ListItem Value="0">Off</asp:ListItem><asp:ListItem Value="1">On</asp:ListItem></asp:DropDownList></td></tr>
<tr id="cacheTime"><td>Cache time (seconds)</td><td><asp:TextBox id="txtCacheTime" runat="server" /></td></tr>
<tr><td>Products per page *</td><td><asp:TextBox id="txtProductPageSize" runat="server" /></td></tr>
<tr><td>Bulletins on the home page *</td><td><asp:TextBox id="txtBulletinSizeInIndex" runat="server" /></td></tr>
<tr><td>Recommended products on the home page *</td><td><asp:TextBox id="txtCommendProductSizeInIndex" runat="server" /></td></tr>
<tr><td>Hot products on the home page *</td><td><asp:TextBox id="txtHotProductSizeInIndex" runat="server" /></td></tr>
<tr><td>New products on the home page *</td><td><asp:TextBox id="txtNewProductSizeInIndex" runat="server" /></td></tr>
<tr><td>Discounted products on the home page *</td><td><asp:TextBox id="txtDiscountProductSizeInIndex" runat="server" /></td></tr>
<tr><td>Link applications</td><td><asp:DropDownList id="ddlLinkAllowApply" runat="server">
	<asp:ListItem Value="1">Allowed</asp:ListItem><asp:ListItem Value="0">Not allowed</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>Link logo width *</td><td><asp:TextBox id="txtLinkLogoWidth" runat="server" /></td></tr>
<tr><td>Link logo height *</td><td><asp:TextBox id="txtLinkLogoHeight" runat="server" /></td></tr>
<tr><td>SMTP server</td><td><asp:TextBox id="txtSmtpServer" runat="server" /></td></tr>
<tr><td>SMTP port</td><td><asp:TextBox id="txtSmtpPort" runat="server" /></td></tr>
<tr><td>SMTP account</td><td><asp:TextBox id="txtSmtpAccount" runat="server" /></td></tr>
<tr><td>SMTP password</td><td><asp:TextBox id="txtSmtpPassword" runat="server" /></td></tr>
<tr><td>Sender mailbox</td><td><asp:TextBox id="txtSmtpMailbox" runat="server" /></td></tr>
<tr><td>SMTP authentication</td><td><asp:DropDownList id="ddlSmtpValidation" runat="server">
	<asp:ListItem Value="1">Yes</asp:ListItem><asp:ListItem Value="0">No</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>Reviews</td><td><asp:DropDownList id="ddlReviewPass" runat="server">
	<asp:ListItem Value="0">Shown after approval</asp:ListItem><asp:ListItem Value="1">Shown at once</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>Verification code</td><td><asp:DropDownList id="ddlCode" runat="server">
	<asp:ListItem Value="0">Off</asp:ListItem><asp:ListItem Value="1">On</asp:ListItem></asp:DropDownList></td></tr>
<tr><td>Extra setting</td><td><asp:DropDownList id="Dropdownlist1" runat="server" AutoPostBack="true">
	<asp:ListItem Value="0">Off</asp:ListItem><asp:ListItem Value="1">On</asp:ListItem></asp:DropDownList>
	<asp:RadioButton id="RadioButton1" runat="server" GroupName="setting4" Text="Value 0" Visible="false" />
	<asp:RadioButton id="RadioButton2" runat="server" GroupName="setting4" Text="Value 1" Visible="false" /></td></tr>
<tr><td>Stock alert</td><td>
	<asp:RadioButton id="rb1" runat="server" GroupName="StorageAlert" Text="Keep carts and favourites" /><br>
	<asp:RadioButton id="rb2" runat="server" GroupName="StorageAlert" Text="Empty every shopping cart on saving" /><br>
	<asp:RadioButton id="rb3" runat="server" GroupName="StorageAlert" Text="Empty every shopping cart and every favourites list on saving" /></td></tr>
</table>
<p><asp:Button id="btnSave" runat="server" Text="Save" /> <asp:Button id="btnCancel" runat="server" Text="Cancel" /></p>
</form>
<script type="text/javascript">ShopStop(); CacheTime();</script>
</body>
</html>
