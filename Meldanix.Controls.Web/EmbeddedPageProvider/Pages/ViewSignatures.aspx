<%@ Page Language="C#" LinePragmas="false" AutoEventWireup="false" Inherits="Meldanix.Controls.Web.EmbeddedPageProvider.Pages.ViewSignatures" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%= strRcDigitalSignatures %></title></head>
<body>
  <form id="viewSignaturesForm" runat="server">
    <h1><%= strRcSignatures %></h1>
    <button type="button"><%= strRcClose %></button>
  </form>
</body>
</html>
