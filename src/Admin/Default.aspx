<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.Admin._Default" %>
<html>
<head><title>Shop administration</title></head>
<frameset cols="200,*">
	<frame name="left" src="left.aspx">
	<frame name="main" src="Main.aspx">
</frameset>
</html>
