<%@ Page Language="C#" LinePragmas="false" Inherits="Meldanix.Controls.Web.EmbeddedPageProvider.Pages.CloudMail" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%= strRcMailDocuments %></title></head>
<body>
  <form id="cloudMailForm" runat="server">
    <div id="divMessage" runat="server" class="hide"><%= strRcError %> <asp:Label ID="lblMessage" runat="server" /></div>
  </form>
</body>
</html>
