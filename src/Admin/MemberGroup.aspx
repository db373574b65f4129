<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.MemberGroup" %>
<html>
<head><title>Member groups</title></head>
<body>
<form id="Form1" runat="server">
<h3>Member groups</h3>
<p><a href="MemberGroupAdd.aspx">Add a group</a> | <a href="Member.aspx">Members</a></p>
<asp:DataGrid id="dgList" runat="server" AutoGenerateColumns="false" DataKeyField="GroupID">
	<Columns>
		<asp:BoundColumn DataField="GroupID" HeaderText="ID" />
		<asp:TemplateColumn HeaderText="Group">
			<ItemTemplate><a href='MemberGroupAdd.aspx?GroupID=<%# DataBinder.Eval(Container.DataItem, "GroupID") %>'><%# DataBinder.Eval(Container.DataItem, "GroupName") %></a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn DataField="Discount" HeaderText="Discount (% of the price)" />
		<asp:TemplateColumn HeaderText="Members">
			<ItemTemplate><%# GetNumber(DataBinder.Eval(Container.DataItem, "GroupID").ToString()) %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:ButtonColumn CommandName="Delete" Text="Delete" HeaderText="Delete" />
	</Columns>
</asp:DataGrid>
<h4>Move members between groups</h4>
<table>
<tr>
	<td><asp:DropDownList id="ddl1" runat="server" AutoPostBack="true" /><br>
	<asp:ListBox id="lb1" runat="server" SelectionMode="Multiple" Rows="10" /></td>
	<td><asp:Button id="Button1" runat="server" Text="Move right &gt;&gt;" /><br>
	<asp:Button id="Button2" runat="server" Text="&lt;&lt; Move left" /></td>
	<td><asp:DropDownList id="ddl2" runat="server" AutoPostBack="true" /><br>
	<asp:ListBox id="lb2" runat="server" SelectionMode="Multiple" Rows="10" /></td>
</tr>
</table>
</form>
</body>
</html>
