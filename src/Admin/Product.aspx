<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.Product" %>
<html>
<head><title>Products</title></head>
<body>
<form id="Form1" runat="server">
<h3>Products</h3>
<p><a href="ProductAdd.aspx">Add a product</a></p>
<p>Keyword <asp:TextBox id="txtKeyword" runat="server" /> Category <asp:DropDownList id="ddlCategory" runat="server" />
<asp:Button id="btnSearch" runat="server" Text="Search" /></p>
<asp:DataGrid id="dgProductList" runat="server" AutoGenerateColumns="false" DataKeyField="ProductID" AllowPaging="true" PageSize="10">
	<PagerStyle Mode="NumericPages" />
	<Columns>
		<asp:TemplateColumn>
			<HeaderTemplate><asp:CheckBox id="chkAll" runat="server" /></HeaderTemplate>
			<ItemTemplate><asp:CheckBox id="chkItem" runat="server" /></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Product">
			<ItemTemplate><a href='ProductAdd.aspx?ProductID=<%# DataBinder.Eval(Container.DataItem, "ProductID") %>'><%# DataBinder.Eval(Container.DataItem, "Name") %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Market price">
			<ItemTemplate><asp:TextBox id="txtMarketPrice" runat="server" Columns="8" Text='<%# DataBinder.Eval(Container.DataItem, "MarketPrice") %>' /></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Member price">
			<ItemTemplate><asp:TextBox id="txtMemberPrice" runat="server" Columns="8" Text='<%# DataBinder.Eval(Container.DataItem, "MemberPrice") %>' /></ItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn DataField="Storage" HeaderText="Stock" />
		<asp:TemplateColumn HeaderText="Shown">
			<ItemTemplate><a href='Actions.aspx?Action=ChangeProductStatus&amp;pid=<%# DataBinder.Eval(Container.DataItem, "ProductID") %>&amp;Status=<%# DataBinder.Eval(Container.DataItem, "Status") %>'><%# (int)DataBinder.Eval(Container.DataItem, "Status") == 1 ? "Yes" : "No" %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="For sale">
			<ItemTemplate><a href='Actions.aspx?Action=ChangeProductIsForSale&amp;pid=<%# DataBinder.Eval(Container.DataItem, "ProductID") %>&amp;IsForSale=<%# (bool)DataBinder.Eval(Container.DataItem, "IsForSale") ? 1 : 0 %>'><%# (bool)DataBinder.Eval(Container.DataItem, "IsForSale") ? "Yes" : "No" %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Recommended">
			<ItemTemplate><a href='Actions.aspx?Action=ChangePCommend&amp;PID=<%# DataBinder.Eval(Container.DataItem, "ProductID") %>&amp;IsCommend=<%# !(bool)DataBinder.Eval(Container.DataItem, "IsCommend") %>'><%# (bool)DataBinder.Eval(Container.DataItem, "IsCommend") ? "Yes" : "No" %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Special offer">
			<ItemTemplate><a href='Actions.aspx?Action=ChangePSpecial&amp;PID=<%# DataBinder.Eval(Container.DataItem, "ProductID") %>&amp;IsSpecial=<%# !(bool)DataBinder.Eval(Container.DataItem, "IsSpecialOffer") %>'><%# (bool)DataBinder.Eval(Container.DataItem, "IsSpecialOffer") ? "Yes" : "No" %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Hot">
			<ItemTemplate><a href='Actions.aspx?Action=ChangePHot&amp;PID=<%# DataBinder.Eval(Container.DataItem, "ProductID") %>&amp;IsHot=<%# !(bool)DataBinder.Eval(Container.DataItem, "IsHot") %>'><%# (bool)DataBinder.Eval(Container.DataItem, "IsHot") ? "Yes" : "No" %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Order">
			<ItemTemplate>
				<asp:ImageButton id="imgU" runat="server" CommandName="Up" AlternateText="Up" />
				<asp:ImageButton id="imgD" runat="server" CommandName="Down" AlternateText="Down" />
			</ItemTemplate>
		</asp:TemplateColumn>
		<asp:ButtonColumn CommandName="Delete" Text="Delete" HeaderText="Delete" />
	</Columns>
</asp:DataGrid>
<p><asp:Label id="lblPager" runat="server" /> Go to page <asp:TextBox id="txtPage" runat="server" Columns="3" />
<asp:Button id="btnJump" runat="server" Text="Go" /><input type="hidden" id="controlID" runat="server" /></p>
<p><asp:Button id="btnSavePrice" runat="server" Text="Save the prices" /> <asp:Button id="btnDelete" runat="server" Text="Delete the ticked products" /></p>
</form>
</body>
</html>
