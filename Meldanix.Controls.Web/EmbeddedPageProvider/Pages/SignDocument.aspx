<%@ Page Language="C#" LinePragmas="false" AutoEventWireup="false" Inherits="Meldanix.Controls.Web.EmbeddedPageProvider.Pages.SignDocument" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%= strRcDigitalSignatures %></title></head>
<body>
  <form id="signDocumentForm" runat="server">
    <div id="<%= containerId %>">
      <p><%= strRcSelectCertificate %></p>
      <button type="button" class="<%= signButtonClass %>"><%= strRcSignDocument %></button>
      <button type="button" class="<%= closeButtonClass %>"><%= strRcClose %></button>
    </div>
    <div id="<%= loadingViewId %>"></div>
  </form>
</body>
</html>
