<%@ Page Language="C#" LinePragmas="false" Inherits="Meldanix.Controls.Web.EmbeddedPageProvider.Pages.HtmlSaveFileDialog" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%= strRcSaveToFile %></title></head>
<body></body>
</html>
