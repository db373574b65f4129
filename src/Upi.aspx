<%@ Page Language="C#" AutoEventWireup="false" Inherits="MeltaRo.WebUI.MeltaRoUpi" %>
