<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.Payment" %>
<html>
<head><title>Payment methods</title>
<script type="text/javascript">
function ShowAlipayButton() {
	var list = document.getElementById("ddlAliPaySetting");
	var image = document.getElementById("imgAliPayButton");
	image.style.display = list.value == "0" ? "none" : "";
	if (list.value != "0") image.src = "../upload/alipay_buttons/" + list.value;
}
</script>
</head>
<body>
<form id="Form1" runat="server">
<h3><asp:Label id="lblAction" runat="server" /></h3>
<p><a href="Payment.aspx?Action=Manage">Payment methods</a> | <a href="Payment.aspx?Action=Add">Add a payment method</a></p>
<asp:DataGrid id="dgPayment" runat="server" AutoGenerateColumns="false" DataKeyField="PaymentID">
	<Columns>
		<asp:BoundColumn DataField="Name" HeaderText="Name" />
		<asp:TemplateColumn HeaderText="Interface">
			<ItemTemplate><%# GetInterfaceName(DataBinder.Eval(Container.DataItem, "InterfaceID").ToString()) %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn DataField="SupportCoins" HeaderText="Currencies" />
		<asp:TemplateColumn HeaderText="In use">
			<ItemTemplate><a href='Actions.aspx?Action=ChangePaymentStatus&amp;PaymentID=<%# DataBinder.Eval(Container.DataItem, "PaymentID") %>&amp;Status=<%# DataBinder.Eval(Container.DataItem, "Status") %>'><%# DataBinder.Eval(Container.DataItem, "Status").ToString() == "1" ? "Yes" : "No" %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Edit">
			<ItemTemplate><a href='Payment.aspx?Action=Modify&amp;PaymentID=<%# DataBinder.Eval(Container.DataItem, "PaymentID") %>'>Edit</a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:ButtonColumn CommandName="Delete" Text="Delete" HeaderText="Delete" />
	</Columns>
</asp:DataGrid>
<% if (Request.QueryString["Action"] == "Add" || Request.QueryString["Action"] == "Modify") { %>
<p>Interface: <asp:DropDownList id="ddlInterface" runat="server" AutoPostBack="true">
	<asp:ListItem Value="0">Choose the interface</asp:ListItem>
	<asp:ListItem Value="1">Offline (cash on delivery)</asp:ListItem>
	<asp:ListItem Value="2">支付宝 AliPay</asp:ListItem>
	<asp:ListItem Value="3">网银在线 ChinaBank</asp:ListItem>
	<asp:ListItem Value="4">PayPal</asp:ListItem>
	<asp:ListItem Value="5">贝宝</asp:ListItem>
	<asp:ListItem Value="6">网银在线 ChinaBank (international)</asp:ListItem>
	<asp:ListItem Value="7">快钱 99bill</asp:ListItem>
</asp:DropDownList> <asp:Literal id="ltrPaymentInfo" runat="server" /></p>
<p>Name: <asp:TextBox id="txtName" runat="server" /></p>
<asp:Panel id="pnlKeys" runat="server" Visible="false">
<p>Merchant ID: <asp:TextBox id="txtUserID" runat="server" /></p>
<p>Private key: <asp:TextBox id="txtPrivateKey" runat="server" /></p>
</asp:Panel>
<asp:Panel id="pnlPaypal" runat="server" Visible="false">
<p>Account e-mail: <asp:TextBox id="txtEmail" runat="server" /></p>
</asp:Panel>
<asp:Panel id="pnlAliPaySettings" runat="server" Visible="false">
<p>AliPay button on the products: <asp:DropDownList id="ddlAliPaySetting" runat="server">
	<asp:ListItem Value="0">Not shown</asp:ListItem>
	<asp:ListItem Value="alipay_1.gif">Button 1</asp:ListItem>
	<asp:ListItem Value="alipay_2.gif">Button 2</asp:ListItem>
</asp:DropDownList> <img id="imgAliPayButton" src="../upload/alipay_buttons/<%= config.AliPayButtonImage %>" style="display:<%= config.AliPayOpen ? "" : "none" %>" alt=""></p>
</asp:Panel>
<p>Currencies: <asp:CheckBoxList id="cblSupportCoins" runat="server" RepeatDirection="Horizontal" Visible="false" /></p>
<p>Description: <asp:TextBox id="txtDescription" runat="server" TextMode="MultiLine" /></p>
<p><asp:Button id="btnSave" runat="server" Text="Save" />
<asp:Button id="btnCancel" runat="server" Text="Cancel" /></p>
<% } %>
</form>
</body>
</html>
