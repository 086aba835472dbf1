<%@ Page Language="C#" AutoEventWireup="true" Inherits="Meldanix.Web.ArchiveLink.Admin.Main" %>
<!DOCTYPE html>
<html>
<head><title>ArchiveLink: Main</title></head>
<body>
  <form id="Form1" runat="server">
    <div><asp:Label ID="userName" runat="server" /></div>
  </form>
</body>
</html>
