<%@ Page Language="C#" LinePragmas="false" AutoEventWireup="false" Inherits="Meldanix.Controls.Web.EmbeddedPageProvider.Pages.ChartViewer" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body><form id="mainForm" runat="server"></form></body>
</html>
