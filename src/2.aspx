<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.WebForm2" %>
<html>
<head><title>Sample products</title></head>
<body>
<p>Ten sample products were added to every category.</p>
</body>
</html>
