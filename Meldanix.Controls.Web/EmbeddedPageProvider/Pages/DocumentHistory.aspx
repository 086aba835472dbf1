<%@ Page Language="C#" LinePragmas="false" AutoEventWireup="false" Inherits="Meldanix.Controls.Web.EmbeddedPageProvider.Pages.DocumentHistory" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%= strWindowTitle %></title></head>
<body>
  <form id="Form1" runat="server">
    <asp:ScriptManager ID="scriptManager" runat="server" />
    <h1><%= strWindowTitle %></h1>
    <% if (documentID > 0 && !docHistoryRight) { %><p><%= strRcUserNoRightsHistory %></p><% } %>
  </form>
</body>
</html>
