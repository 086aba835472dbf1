<%@ Page Language="C#" LinePragmas="false" AutoEventWireup="false" Inherits="Meldanix.Controls.Web.EmbeddedPageProvider.Pages.DocumentProperties" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%= GetPageTitle() %></title></head>
<body>
  <% if (propertiesRights) { %>
  <h2><% if (iconPath.Length > 0) { %><img src="<%= iconPath %>" alt="" /><% } %><%= strRcDocument %></h2>
  <asp:Table ID="DocumentTable" runat="server">
      <asp:TableRow><asp:TableHeaderCell><%= strRcDocumentName %></asp:TableHeaderCell><asp:TableCell><%= strDocumentNameVal %></asp:TableCell></asp:TableRow>
      <asp:TableRow><asp:TableHeaderCell><%= strRcDocumentID %></asp:TableHeaderCell><asp:TableCell><%= strDocumentIdVal %></asp:TableCell></asp:TableRow>
      <asp:TableRow><asp:TableHeaderCell><%= strRcBatchNumber %></asp:TableHeaderCell><asp:TableCell><%= strBatchNumberVal %></asp:TableCell></asp:TableRow>
      <asp:TableRow><asp:TableHeaderCell><%= strRcDocumentDate %></asp:TableHeaderCell><asp:TableCell><%= strDocumentDateVal %></asp:TableCell></asp:TableRow>
      <asp:TableRow><asp:TableHeaderCell><%= strRcDateStored %></asp:TableHeaderCell><asp:TableCell><%= strDateStoredVal %></asp:TableCell></asp:TableRow>
      <asp:TableRow><asp:TableHeaderCell><%= strRcTimeStored %></asp:TableHeaderCell><asp:TableCell><%= strTimeStoredVal %></asp:TableCell></asp:TableRow>
      <asp:TableRow><asp:TableHeaderCell><%= strRcDocumentTypeNumber %></asp:TableHeaderCell><asp:TableCell><%= strDocumentTypeNumberVal %></asp:TableCell></asp:TableRow>
      <asp:TableRow><asp:TableHeaderCell><%= strRcDocumentTypeName %></asp:TableHeaderCell><asp:TableCell><%= strDocumentTypeNameVal %></asp:TableCell></asp:TableRow>
      <asp:TableRow><asp:TableHeaderCell><%= strRcDocumentStatus %></asp:TableHeaderCell><asp:TableCell><%= strDocumentStatusVal %></asp:TableCell></asp:TableRow>
      <asp:TableRow><asp:TableHeaderCell><%= strRcDocumentTypeRevision %></asp:TableHeaderCell><asp:TableCell><%= strDocumentTypeRevisionVal %></asp:TableCell></asp:TableRow>
      <asp:TableRow><asp:TableHeaderCell><%= strRcRevision %></asp:TableHeaderCell><asp:TableCell><%= strRevisionVal %></asp:TableCell></asp:TableRow>
      <asp:TableRow><asp:TableHeaderCell><%= strRcCreatedBy %></asp:TableHeaderCell><asp:TableCell><%= strCreatedByVal %></asp:TableCell></asp:TableRow>
      <asp:TableRow><asp:TableHeaderCell><%= strRcSecurityValue %></asp:TableHeaderCell><asp:TableCell><%= strSecurityValueVal %></asp:TableCell></asp:TableRow>
  </asp:Table>
  <h2><%= strRcPages %></h2>
  <asp:Table ID="PageTable" runat="server">
    <asp:TableRow><asp:TableCell><table><tr><th><%= strRcPage %></th><th><%= strRcDiskGroup %></th><th><%= strRcVolume %></th><th><%= strRcNumPages %></th><th><%= strRcNumLines %></th><th><%= strRcFileFormat %></th><th><%= strRcItemOffset %></th><th><%= strRcItemSize %></th><th><%= strRcFilePath %></th></tr><%= strPageRows %></table></asp:TableCell></asp:TableRow>
  </asp:Table>
  <% } %>
  <% if (retentionRights) { %>
  <h2><%= strRcDocumentRetention %></h2>
  <% if (result.DestroyedDate != DateTime.MinValue) { %><p><%= strRcDocRetentionDestroyedDate %></p><% } %>
  <% } %>
</body>
</html>
