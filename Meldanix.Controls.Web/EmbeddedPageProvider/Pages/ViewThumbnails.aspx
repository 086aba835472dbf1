<%@ Page Language="C#" LinePragmas="false" AutoEventWireup="false" Inherits="Meldanix.Controls.Web.EmbeddedPageProvider.Pages.ViewThumbnails" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%= strRcThumbnailViewer %></title></head>
<body>
  <form id="ReloadForm" runat="server">
    <input type="hidden" name="<%= DOCUMENT_IDS_KEY %>" value="<%= DocumentIdsCsv %>" />
  </form>
  <asp:Table ID="ThumbnailList" runat="server" />
</body>
</html>
