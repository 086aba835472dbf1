<%@ Page Language="C#" AutoEventWireup="true" Inherits="Meldanix.Web.ArchiveLink.Admin.BICUnlock" %>
<!DOCTYPE html>
<html>
<head><title>ArchiveLink: BIC unlock</title></head>
<body>
  <form id="Form1" runat="server">
    <div><asp:Label ID="Locked" runat="server" /></div>
    <div><asp:Button ID="Unlock" runat="server" Text="Unlock" OnClick="Unlock_Click" /></div>
  </form>
</body>
</html>
