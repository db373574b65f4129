<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.ManagerPower" %>
<html>
<head><title>Administrator powers</title></head>
<body>
<form id="Form1" runat="server">
<h3><asp:Label id="lblAction" runat="server" /></h3>
<p><asp:CheckBox id="cbxSelectAll" runat="server" Text="Select all" AutoPostBack="true" /></p>
<p>
<asp:CheckBox id="cbxOrderManage" runat="server" Text="OrderManage" /><br>
<asp:CheckBox id="cbxOrderNumberRule" runat="server" Text="OrderNumberRule" /><br>
<asp:CheckBox id="cbxOrderReview" runat="server" Text="OrderReview" /><br>
<asp:CheckBox id="cbxProductField" runat="server" Text="ProductField" /><br>
<asp:CheckBox id="cbxProductCategory" runat="server" Text="ProductCategory" /><br>
<asp:CheckBox id="cbxProductManage" runat="server" Text="ProductManage" /><br>
<asp:CheckBox id="cbxProductAdd" runat="server" Text="ProductAdd" /><br>
<asp:CheckBox id="cbxManager" runat="server" Text="Manager" /><br>
<asp:CheckBox id="cbxMemberManage" runat="server" Text="MemberManage" /><br>
<asp:CheckBox id="cbxMemberGroup" runat="server" Text="MemberGroup" /><br>
<asp:CheckBox id="cbxAdvancePayment" runat="server" Text="AdvancePayment" /><br>
<asp:CheckBox id="cbxCurrency" runat="server" Text="Currency" /><br>
<asp:CheckBox id="cbxPayment" runat="server" Text="Payment" /><br>
<asp:CheckBox id="cbxShipping" runat="server" Text="Shipping" /><br>
<asp:CheckBox id="cbxShippingArea" runat="server" Text="ShippingArea" /><br>
<asp:CheckBox id="cbxShippingPrice" runat="server" Text="ShippingPrice" /><br>
<asp:CheckBox id="cbxBulletin" runat="server" Text="Bulletin" /><br>
<asp:CheckBox id="cbxHelpCategory" runat="server" Text="HelpCategory" /><br>
<asp:CheckBox id="cbxHelp" runat="server" Text="Help" /><br>
<asp:CheckBox id="cbxArticleCategory" runat="server" Text="ArticleCategory" /><br>
<asp:CheckBox id="cbxArticle" runat="server" Text="Article" /><br>
<asp:CheckBox id="cbxSystemConfig" runat="server" Text="SystemConfig" /><br>
<asp:CheckBox id="cbxSystemBackup" runat="server" Text="SystemBackup" /><br>
<asp:CheckBox id="cbxTemplate" runat="server" Text="Template" /><br>
<asp:CheckBox id="cbxUploadFile" runat="server" Text="UploadFile" /><br>
<asp:CheckBox id="cbxCache" runat="server" Text="Cache" /><br>
<asp:CheckBox id="cbxLink" runat="server" Text="Link" /><br>
<asp:CheckBox id="cbxAD" runat="server" Text="AD" /><br>
<asp:CheckBox id="cbxPublication" runat="server" Text="Publication" /><br>
<asp:CheckBox id="cbxProductReview" runat="server" Text="ProductReview" /><br>
<asp:CheckBox id="cbxGuestReview" runat="server" Text="GuestReview" /><br>
<asp:CheckBox id="cbxEmail" runat="server" Text="Email" /><br>
<asp:CheckBox id="cbxPoll" runat="server" Text="Poll" /><br>
<asp:CheckBox id="cbxVisitStat" runat="server" Text="VisitStat" /><br>
<asp:CheckBox id="cbxSaleStat" runat="server" Text="SaleStat" /><br>
<asp:CheckBox id="cbxIP" runat="server" Text="IP" /><br>
</p>
<p><asp:Button id="btnSave" runat="server" Text="Save" /> <a href="Manager.aspx?Action=Manage">Back</a></p>
</form>
</body>
</html>
