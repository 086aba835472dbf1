<%@ Page Language="C#" LinePragmas="false" AutoEventWireup="false" Inherits="Meldanix.Controls.Web.EmbeddedPageProvider.Pages.Close" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%= strRcCloseTitle %></title></head>
<body><p><%= strRcCloseMessage %></p></body>
</html>
