<%@ Page Language="C#" AutoEventWireup="true" Inherits="Meldanix.Web.ArchiveLink.Admin.Certificates" %>
<!DOCTYPE html>
<html>
<head><title>ArchiveLink: Certificates</title></head>
<body>
  <form id="Form1" runat="server">
    <div><asp:Panel ID="dataPanel" runat="server" /></div>
    <div><asp:Label ID="lblMessage" runat="server" /></div>
  </form>
</body>
</html>
