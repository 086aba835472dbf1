<%@ Page Language="C#" AutoEventWireup="true" Inherits="Meldanix.Web.ArchiveLink.Admin.Batches" %>
<!DOCTYPE html>
<html>
<head><title>ArchiveLink: Batches</title></head>
<body>
  <form id="Form1" runat="server">
    <div><asp:Panel ID="dataPanel" runat="server" /></div>
  </form>
</body>
</html>
