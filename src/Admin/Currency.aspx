<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.Currency" %>
<html>
<head><title>Currencies</title></head>
<body>
<form id="Form1" runat="server">
<h3><asp:Label id="lblAction" runat="server" /></h3>
<p><a href="Currency.aspx?Action=Manage">Currencies</a> | <a href="Currency.aspx?Action=Add">Add a currency</a></p>
<asp:DataGrid id="dgCurrency" runat="server" AutoGenerateColumns="false" DataKeyField="CurrencyID">
	<Columns>
		<asp:BoundColumn DataField="Name" HeaderText="Name" />
		<asp:BoundColumn DataField="Code" HeaderText="Code" />
		<asp:BoundColumn DataField="Sign" HeaderText="Sign" />
		<asp:BoundColumn DataField="Rate" HeaderText="Rate" />
		<asp:TemplateColumn HeaderText="Default">
			<ItemTemplate><%# (bool)DataBinder.Eval(Container.DataItem, "IsDefault") ? "Default" : "<a href='Actions.aspx?Action=DeleteCurrency&amp;CID=" + DataBinder.Eval(Container.DataItem, "CurrencyID") + "'>Make default</a>" %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Edit">
			<ItemTemplate><a href='Currency.aspx?Action=Modify&amp;CID=<%# DataBinder.Eval(Container.DataItem, "CurrencyID") %>'>Edit</a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:ButtonColumn CommandName="Delete" Text="Delete" HeaderText="Delete" />
	</Columns>
</asp:DataGrid>
<% if (Request.QueryString["Action"] == "Add" || Request.QueryString["Action"] == "Modify") { %>
<p>Currency: <asp:DropDownList id="ddlName" runat="server" AutoPostBack="true">
	<asp:ListItem Value="0">Choose a currency</asp:ListItem>
	<asp:ListItem Value="CNY">人民币</asp:ListItem>
	<asp:ListItem Value="HKD">港币</asp:ListItem>
	<asp:ListItem Value="TWD">新台币</asp:ListItem>
	<asp:ListItem Value="USD">美元</asp:ListItem>
	<asp:ListItem Value="EUR">欧元</asp:ListItem>
	<asp:ListItem Value="GBP">英镑</asp:ListItem>
	<asp:ListItem Value="CAD">加拿大元</asp:ListItem>
	<asp:ListItem Value="AUD">澳大利亚元</asp:ListItem>
	<asp:ListItem Value="KRW">韩元</asp:ListItem>
	<asp:ListItem Value="SGD">新加坡元</asp:ListItem>
	<asp:ListItem Value="JPY">日元</asp:ListItem>
</asp:DropDownList></p>
<p>Code: <asp:TextBox id="txtCode" runat="server" /></p>
<p>Sign: <asp:TextBox id="txtSign" runat="server" /></p>
<p>Rate: <asp:TextBox id="txtRate" runat="server" /></p>
<p><asp:CheckBox id="cbxDefault" runat="server" Text="Default currency" /></p>
<p><asp:Button id="btnSave" runat="server" Text="Save" />
<asp:Button id="btnCancel" runat="server" Text="Cancel" /></p>
<% } %>
</form>
</body>
</html>
