<%@ Page Language="C#" LinePragmas="false" AutoEventWireup="false" Inherits="Meldanix.Controls.Web.EmbeddedPageProvider.Pages.HtmlSaveFileDialog" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%= strRcSaveToFile %></title></head>
<body></body>
</html>
