<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.AD" %>
<%@ Register TagPrefix="FTB" Namespace="FreeTextBoxControls" Assembly="MeltaRo.WebUI" %>
<html>
<head><title>Advertisements</title></head>
<body>
<form id="Form1" runat="server">
<% if (Request.QueryString["ADID"] == null) { %>
<h3>Advertisements</h3>
<p><a href="AD.aspx?ADID=0">Add a side or custom advertisement</a></p>
<h4>Fixed advertisements</h4>
<asp:DataGrid id="dgList" runat="server" AutoGenerateColumns="false" DataKeyField="ADID">
	<Columns>
		<asp:BoundColumn DataField="ADID" HeaderText="ID" />
		<asp:TemplateColumn HeaderText="Name">
			<ItemTemplate><a href='AD.aspx?ADID=<%# DataBinder.Eval(Container.DataItem, "ADID") %>'><%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem, "Name").ToString()) %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Open">
			<ItemTemplate><a href='Actions.aspx?Action=ChangeADInNav&amp;ADID=<%# DataBinder.Eval(Container.DataItem, "ADID") %>&amp;Status=<%# Convert.ToBoolean(DataBinder.Eval(Container.DataItem, "IsOpen")) ? 1 : 0 %>'><%# Convert.ToBoolean(DataBinder.Eval(Container.DataItem, "IsOpen")) ? "Yes" : "No" %></a></ItemTemplate>
		</asp:TemplateColumn>
	</Columns>
</asp:DataGrid>
<h4>Side advertisements</h4>
<asp:DataGrid id="dgLeftAdList" runat="server" AutoGenerateColumns="false" DataKeyField="ADID">
	<Columns>
		<asp:BoundColumn DataField="ADID" HeaderText="ID" />
		<asp:TemplateColumn HeaderText="Name">
			<ItemTemplate><a href='AD.aspx?ADID=<%# DataBinder.Eval(Container.DataItem, "ADID") %>'><%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem, "Name").ToString()) %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Open">
			<ItemTemplate><a href='Actions.aspx?Action=ChangeADInNav&amp;ADID=<%# DataBinder.Eval(Container.DataItem, "ADID") %>&amp;Status=<%# Convert.ToBoolean(DataBinder.Eval(Container.DataItem, "IsOpen")) ? 1 : 0 %>'><%# Convert.ToBoolean(DataBinder.Eval(Container.DataItem, "IsOpen")) ? "Yes" : "No" %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:ButtonColumn CommandName="Delete" Text="Delete" HeaderText="Delete" />
	</Columns>
</asp:DataGrid>
<h4>Custom advertisements</h4>
<asp:DataGrid id="dgCustomADList" runat="server" AutoGenerateColumns="false" DataKeyField="ADID">
	<Columns>
		<asp:BoundColumn DataField="ADID" HeaderText="ID" />
		<asp:TemplateColumn HeaderText="Name">
			<ItemTemplate><a href='AD.aspx?ADID=<%# DataBinder.Eval(Container.DataItem, "ADID") %>'><%# Server.HtmlEncode(DataBinder.Eval(Container.DataItem, "Name").ToString()) %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Open">
			<ItemTemplate><a href='Actions.aspx?Action=ChangeADInNav&amp;ADID=<%# DataBinder.Eval(Container.DataItem, "ADID") %>&amp;Status=<%# Convert.ToBoolean(DataBinder.Eval(Container.DataItem, "IsOpen")) ? 1 : 0 %>'><%# Convert.ToBoolean(DataBinder.Eval(Container.DataItem, "IsOpen")) ? "Yes" : "No" %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:ButtonColumn CommandName="Delete" Text="Delete" HeaderText="Delete" />
	</Columns>
</asp:DataGrid>
<% } else { %>
<h3><asp:Literal id="ltrAction" runat="server" Text="Edit" /> an advertisement</h3>
<p><a href="AD.aspx">Advertisements</a></p>
<p>Type: <asp:DropDownList id="ddlAdType" runat="server">
	<asp:ListItem Value="1">Fixed advertisement</asp:ListItem>
	<asp:ListItem Value="2">Side advertisement</asp:ListItem>
	<asp:ListItem Value="3">From definition advertisement</asp:ListItem>
</asp:DropDownList></p>
<p>Name: <asp:TextBox id="txtName" runat="server" /></p>
<p><asp:CheckBox id="cbOpen" runat="server" Text="Open (shown on the site)" /></p>
<% if (Request.QueryString["ADID"] == "3") { %>
<p>Width: <asp:TextBox id="txtWidth" runat="server" /> Height: <asp:TextBox id="txtHigth" runat="server" /></p>
<p>Top: <asp:TextBox id="txtTop" runat="server" /> Left: <asp:TextBox id="txtLeft" runat="server" /></p>
<% } %>
<p>HTML:<br /><FTB:FreeTextBox id="ftbContent" runat="server" /></p>
<p><asp:Button id="btnSave" runat="server" Text="Save" />
<asp:Button id="btnCancel" runat="server" Text="Cancel" /></p>
<% } %>
</form>
</body>
</html>
