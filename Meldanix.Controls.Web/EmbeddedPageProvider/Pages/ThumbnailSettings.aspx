<%@ Page Language="C#" LinePragmas="false" AutoEventWireup="false" Inherits="Meldanix.Controls.Web.EmbeddedPageProvider.Pages.ThumbnailSettings" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%= strRcThumbnailOptions %></title></head>
<body>
  <form id="OptionsForm" runat="server">
    <label><%= strRcThumbnailWidth %> <asp:TextBox ID="ThumbnailMaxWidthInput" runat="server" /></label>
    <label><%= strRcThumbnailHeight %> <asp:TextBox ID="ThumbnailMaxHeightInput" runat="server" /></label>
    <label><%= strRcPreviewWidth %> <asp:TextBox ID="PreviewMaxWidthInput" runat="server" /></label>
    <label><%= strRcPreviewHeight %> <asp:TextBox ID="PreviewMaxHeightInput" runat="server" /></label>
    <label><%= strRcNumColumns %> <asp:TextBox ID="ColumnsInput" runat="server" /></label>
    <p><%= strRcValueBetween %></p>
    <button type="button"><%= strRcRestoreDefaults %></button>
    <button type="button"><%= strRcSave %></button>
    <button type="button"><%= strRcCancel %></button>
  </form>
</body>
</html>
