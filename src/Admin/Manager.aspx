<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.Manager" %>
<html>
<head><title>Administrators</title></head>
<body>
<form id="Form1" runat="server">
<h3><asp:Label id="lblAction" runat="server" /></h3>
<p><a href="Manager.aspx?Action=Manage">Administrators</a> | <a href="Manager.aspx?Action=Add">Add an administrator</a></p>
<asp:DataGrid id="dgAdmin" runat="server" AutoGenerateColumns="false" DataKeyField="AdminID">
	<Columns>
		<asp:BoundColumn DataField="AdminID" HeaderText="ID" />
		<asp:TemplateColumn HeaderText="Member">
			<ItemTemplate><%# GetMemberAccount(DataBinder.Eval(Container.DataItem, "MemberID").ToString()) %></ItemTemplate>
		</asp:TemplateColumn>
		<asp:BoundColumn DataField="Flag" HeaderText="Level" />
		<asp:TemplateColumn HeaderText="Powers">
			<ItemTemplate><a href='ManagerPower.aspx?AdminID=<%# DataBinder.Eval(Container.DataItem, "AdminID") %>'>Powers</a></ItemTemplate>
		</asp:TemplateColumn>
		<asp:ButtonColumn CommandName="Delete" Text="Delete" HeaderText="Delete" />
	</Columns>
</asp:DataGrid>
<p>Member name: <asp:TextBox id="txtMemberAccount" runat="server" />
<asp:Button id="btnSave" runat="server" Text="Save" />
<asp:Button id="btnCancel" runat="server" Text="Cancel" CausesValidation="false" /></p>
</form>
</body>
</html>
