<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.Member" %>
<html>
<head><title>Members</title>
<script type="text/javascript">
function changeStatus(id) { document.getElementById('funcID').value = id; __doPostBack('ChangeMemberStatus', ''); }
</script>
</head>
<body>
<form id="Form1" runat="server">
<h3>Members</h3>
<p><a href="MemberAdd.aspx">Add a member</a> | <a href="MemberGroup.aspx">Member groups</a> | <a href="MemberPassModify.aspx">Set a password</a></p>
<p>Search
<asp:DropDownList id="ddlSearch" runat="server">
	<asp:ListItem Value="Name">Name</asp:ListItem>
	<asp:ListItem Value="Email">E-mail</asp:ListItem>
	<asp:ListItem Value="Realname">Real name</asp:ListItem>
	<asp:ListItem Value="QQ">QQ</asp:ListItem>
	<asp:ListItem Value="MSN">MSN</asp:ListItem>
	<asp:ListItem Value="ICQ">ICQ</asp:ListItem>
</asp:DropDownList>
<asp:TextBox id="txtKeyword" runat="server" />
in <asp:DropDownList id="ddlGroup" runat="server" />
<asp:Button id="btnSearch" runat="server" Text="Search" /></p>
<asp:DataGrid id="dgList" runat="server" AutoGenerateColumns="false" DataKeyField="MemberID" AllowPaging="true" PageSize="10">
	<PagerStyle Mode="NumericPages" />
	<Columns>
		<asp:TemplateColumn HeaderText="Choose">
			<ItemTemplate><asp:CheckBox id="deleteCheckbox" runat="server" /></ItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn DataField="MemberID" HeaderText="ID" />
		<asp:TemplateColumn HeaderText="Name">
			<ItemTemplate><a href='MemberAdd.aspx?MemberID=<%# DataBinder.Eval(Container.DataItem, "MemberID") %>'><%# DataBinder.Eval(Container.DataItem, "Name") %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn DataField="Email" HeaderText="E-mail" />
		<asp:BoundColumn DataField="AdvancePayment" HeaderText="Balance" DataFormatString="{0:0.00}" />
		<asp:BoundColumn DataField="Score" HeaderText="Score" />
		<asp:BoundColumn DataField="LogTimes" HeaderText="Visits" />
		<asp:TemplateColumn HeaderText="Status">
			<ItemTemplate><a href='javascript:changeStatus(<%# DataBinder.Eval(Container.DataItem, "MemberID") %>)'><%# (int)DataBinder.Eval(Container.DataItem, "Status") == 1 ? "Active (lock)" : "Locked (unlock)" %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:TemplateColumn HeaderText="Password">
			<ItemTemplate><a href='MemberPassModify.aspx?MemberName=<%# Server.UrlEncode(DataBinder.Eval(Container.DataItem, "Name").ToString()) %>'>Set</a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:ButtonColumn CommandName="Delete" Text="Delete" HeaderText="Delete" />
	</Columns>
</asp:DataGrid>
<p><asp:Button id="btnDelete" runat="server" Text="Delete the chosen members" /></p>
<p><asp:Label id="lblPager" runat="server" />
Go to page <asp:TextBox id="txtPage" runat="server" Columns="3" /> <asp:Button id="btnJump" runat="server" Text="Go" /></p>
<input type="hidden" id="controlID" runat="server" />
<input type="hidden" id="funcID" runat="server" />
<asp:LinkButton id="ChangeMemberStatus" runat="server" OnClick="ChangeMemberStatus_Click" Text="Change status" style="display:none" />
</form>
</body>
</html>
