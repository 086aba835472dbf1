<%@ Page Language="C#" LinePragmas="false" AutoEventWireup="false" Inherits="Meldanix.Controls.Web.EmbeddedPageProvider.Pages.SessionOverride" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body><form id="sessionOverrideForm" runat="server"></form></body>
</html>
