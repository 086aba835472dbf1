<%@ Page Language="C#" LinePragmas="false" Inherits="Meldanix.Controls.Web.EmbeddedPageProvider.Pages.DocumentHistory" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%= strWindowTitle %></title></head>
<body>
  <form id="Form1" runat="server">
    <asp:ScriptManager ID="scriptManager" runat="server" />
    <h1><%= strWindowTitle %></h1>
    <% if (!docHistoryRight) { %><p><%= strRcUserNoRightsHistory %></p><% } %>
  </form>
</body>
</html>
