<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin.ProductAdd" %>
<%@ Register TagPrefix="FTB" Namespace="FreeTextBoxControls" Assembly="MeltaRo.WebUI" %>
<html>
<head><title>Product</title>
<script type="text/javascript">
function ManageCustomFields(id) { window.open('ProductCustomField.aspx?productID=' + id); }
function SetThumbnail() { var f = document.getElementById('File1'); f.disabled = !f.disabled; }
function CheckAlert() { var t = document.getElementById('txtMininum'); t.disabled = !t.disabled; }
function SelectFieldValue(i) {
	var lists = [], boxes = [], all = document.getElementsByTagName('*');
	for (var n = 0; n < all.length; n++) {
		if (/ddlFieldValues$/.test(all[n].id)) lists.push(all[n]);
		if (/txtFieldValue$/.test(all[n].id)) boxes.push(all[n]);
	}
	if (lists[i].value != '0') boxes[i].value = lists[i].value;
}
</script>
</head>
<body>
<form id="Form1" runat="server" enctype="multipart/form-data">
<h3><asp:Label id="lblTitleInfo" runat="server" Text="Product Add" /></h3>
<p><a href="Product.aspx">Products</a></p>
<table>
	<tr><td>Name</td><td><asp:TextBox id="txtName" runat="server" /></td></tr>
	<tr><td>Categories</td><td><asp:ListBox id="lbxCategories" runat="server" SelectionMode="Multiple" Rows="8" AutoPostBack="true" /></td></tr>
	<tr><td>Custom fields</td><td>
		<asp:DataList id="dlProductFields" runat="server" DataKeyField="FieldID">
			<ItemTemplate><%# DataBinder.Eval(Container.DataItem, "FieldName") %>
				<asp:DropDownList id="ddlFieldValues" runat="server" /> <asp:TextBox id="txtFieldValue" runat="server" /></ItemTemplate>
		</asp:DataList>
		<asp:Label id="lblCustomField" runat="server" /></td></tr>
	<tr><td>Product number</td><td><asp:TextBox id="txtProductNo" runat="server" /></td></tr>
	<tr><td>Brand</td><td><asp:TextBox id="txtBrand" runat="server" /></td></tr>
	<tr><td>Short description</td><td><asp:TextBox id="txtShortDesc" runat="server" TextMode="MultiLine" /></td></tr>
	<tr><td>Unit</td><td><asp:TextBox id="txtUnit" runat="server" /></td></tr>
	<tr><td>Unit weight</td><td><asp:TextBox id="txtWeight" runat="server" Text="0" /></td></tr>
	<tr><td>Market price</td><td><asp:TextBox id="txtMarketPrice" runat="server" /></td></tr>
	<tr><td>Member price</td><td><asp:TextBox id="txtMemberPrice" runat="server" /></td></tr>
	<tr><td>Points</td><td><asp:TextBox id="txtScore" runat="server" Text="0" /></td></tr>
	<tr><td>Stock</td><td><asp:TextBox id="txtStorage" runat="server" Text="0" /></td></tr>
	<tr><td>Stock alert</td><td><asp:CheckBox id="cbxNeedAlert" runat="server" Text="Alert when the stock falls to" /> <asp:TextBox id="txtMininum" runat="server" Text="0" /></td></tr>
	<tr><td>Lowest purchase quantity</td><td><asp:TextBox id="txtMin" runat="server" Text="1" /></td></tr>
	<tr><td>Flags</td><td>
		<asp:CheckBox id="cbxForSale" runat="server" Text="For sale" Checked="true" />
		<asp:CheckBox id="cbxCommend" runat="server" Text="Recommended" />
		<asp:CheckBox id="cbxSpecialOffer" runat="server" Text="Special offer" />
		<asp:CheckBox id="cbxHot" runat="server" Text="Hot" />
		<asp:CheckBox id="cbxIsCard" runat="server" Text="Real goods (not virtual)" Checked="true" />
		<asp:CheckBox id="cbxCanReview" runat="server" Text="Reviews allowed" Checked="true" />
		<asp:CheckBox id="cbxDiscount" runat="server" Text="Member discount" /></td></tr>
	<tr><td>Thumbnail</td><td><input type="file" id="File1" runat="server" /></td></tr>
	<tr><td>Big picture</td><td><input type="file" id="File2" runat="server" />
		<asp:CheckBox id="cbxFromBigPic" runat="server" Text="Make the thumbnail from it, width" /> <asp:TextBox id="txtPicWidth" runat="server" Text="120" Columns="4" /></td></tr>
	<tr><td>Description</td><td><FTB:FreeTextBox id="ftbContent" runat="server" /></td></tr>
	<tr><td>Description pictures</td><td>
		<asp:DataGrid id="dgRelatedImgs" runat="server" AutoGenerateColumns="false" DataKeyField="img">
			<Columns>
				<asp:TemplateColumn HeaderText="Picture">
					<ItemTemplate><img src='../Upload/relatedImgs/<%# DataBinder.Eval(Container.DataItem, "img") %>' alt='<%# DataBinder.Eval(Container.DataItem, "img") %>' /></ItemTemplate>
				</asp:TemplateColumn>
				<asp:ButtonColumn CommandName="Delete" Text="Delete" HeaderText="Delete" />
			</Columns>
		</asp:DataGrid>
		Add: <input type="file" name="RelatedImg1" /> <input type="file" name="RelatedImg2" /> <input type="file" name="RelatedImg3" /></td></tr>
	<tr><td>Related products</td><td>
		<asp:DataGrid id="dgAbout" runat="server" AutoGenerateColumns="false" DataKeyField="ProductID">
			<Columns>
				<asp:TemplateColumn>
					<HeaderTemplate><asp:CheckBox id="chkAll1" runat="server" /></HeaderTemplate>
					<ItemTemplate><asp:CheckBox id="chkItem1" runat="server" /></ItemTemplate>
				</asp:TemplateColumn>
				<asp:BoundColumn DataField="Name" HeaderText="Product" />
			</Columns>
		</asp:DataGrid>
		Find products: <asp:TextBox id="txtAboutKey" runat="server" /> <asp:Button id="btnAbout" runat="server" Text="Search" />
		<asp:DataGrid id="dgProductList" runat="server" AutoGenerateColumns="false" DataKeyField="ProductID">
			<Columns>
				<asp:TemplateColumn>
					<HeaderTemplate><asp:CheckBox id="chkAll" runat="server" /></HeaderTemplate>
					<ItemTemplate><asp:CheckBox id="chkItem" runat="server" /></ItemTemplate>
				</asp:TemplateColumn>
				<asp:BoundColumn DataField="Name" HeaderText="Product" />
			</Columns>
		</asp:DataGrid></td></tr>
</table>
<p><asp:Button id="btnSave" runat="server" Text="Save" /> <asp:Button id="btnCancel" runat="server" Text="Cancel" /></p>
</form>
</body>
</html>
