<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.TempTrans" %><% Trans("newproducts"); %>
