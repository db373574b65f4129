<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.Software" %>
<html>
<head><title>Software</title></head>
<body>
<form id="Form1" runat="server">
<h3>Software</h3>
<p>Keyword <asp:TextBox id="txtKeyword" runat="server" /> Category <asp:DropDownList id="ddlCategory" runat="server" />
Items a page <asp:TextBox id="txtPageSize" runat="server" Columns="3" Text="20" />
<asp:Button id="btnSearch" runat="server" Text="Search" /></p>
<asp:DataGrid id="dgSoftwareList" runat="server" AutoGenerateColumns="false" DataKeyField="SoftID" AllowPaging="true" PageSize="20">
	<PagerStyle Mode="NumericPages" />
	<Columns>
		<asp:TemplateColumn>
			<HeaderTemplate><asp:CheckBox id="chkAll" runat="server" /></HeaderTemplate>
			<ItemTemplate><asp:CheckBox id="chkItem" runat="server" /></ItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn DataField="SoftName" HeaderText="Software" />
		<asp:BoundColumn DataField="Version" HeaderText="Version" />
		<asp:BoundColumn DataField="CategoryName" HeaderText="Category" />
		<asp:TemplateColumn HeaderText="Recommended">
			<ItemTemplate><%# (bool)DataBinder.Eval(Container.DataItem, "IsCommend") ? "Yes" : "No" %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn DataField="AddTime" HeaderText="Added" DataFormatString="{0:yyyy-MM-dd}" />
		<asp:ButtonColumn CommandName="Delete" Text="Delete" HeaderText="Delete" />
	</Columns>
</asp:DataGrid>
<p><asp:Label id="lblPager" runat="server" /> Go to page <asp:TextBox id="txtPage" runat="server" Columns="3" />
<asp:Button id="btnJump" runat="server" Text="Go" /><input type="hidden" id="controlID" runat="server" /></p>
<p><asp:Button id="btnDelete" runat="server" Text="Delete the ticked items" /></p>
</form>
</body>
</html>
