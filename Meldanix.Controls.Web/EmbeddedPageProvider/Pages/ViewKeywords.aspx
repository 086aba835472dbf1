<%@ Page Language="C#" LinePragmas="false" AutoEventWireup="false" Inherits="Meldanix.Controls.Web.EmbeddedPageProvider.Pages.ViewKeywords" %>
<%@ Register TagPrefix="ob" Namespace="Meldanix.Controls.Web.KeywordPanel" Assembly="Meldanix.Core" %>
<%@ Register TagPrefix="ob" Namespace="Meldanix.Controls.Web.DatePicker" Assembly="Meldanix.Core" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%= KeywordPageTitle %></title></head>
<body>
  <form id="Form1" runat="server">
    <div id="AllContent" runat="server">
      <p><%: lockMessage %></p>
      <p><%= strRcDocument %> <%= strDocumentName %></p>
      <p><%= strRcDocumentType %> <%= strWhichDoctype %></p>
      <label><%= strRcDocumentDate %> <ob:DatePicker ID="DatePicker" runat="server" /></label>
      <p><%= strRcKeywords %></p>
      <ob:KeywordPanel ID="KeywordPanel" runat="server" />
      <button type="button"><%= strRcSave %></button>
      <button type="button"><%= strRcCancel %></button>
    </div>
  </form>
</body>
</html>
