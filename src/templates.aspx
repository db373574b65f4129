<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.templates" %>
<html>
<head><title>Templates</title></head>
<body>
<p>Templates of the shop live under Template/&lt;folder&gt;/; the site settings choose the one in use.</p>
</body>
</html>
