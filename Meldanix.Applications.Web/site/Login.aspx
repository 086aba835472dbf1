<%@ Page Language="C#" Inherits="Meldanix.Applications.Web.MeldanixBasePage" %>
<%@ Register TagPrefix="ob" Namespace="Meldanix.Controls.Web.Login" Assembly="Meldanix.Core" %>
<!DOCTYPE html>
<html>
<head runat="server"><title>Login</title></head>
<body>
  <form id="loginForm" runat="server">
    <ob:WebClientLoginCtrl ID="LoginCtrl" runat="server" />
  </form>
</body>
</html>
