<%@ Page Language="C#" AutoEventWireup="true" Inherits="Meldanix.Web.ArchiveLink.ErrorPage" %>
<!DOCTYPE html>
<html>
<head><title>ArchiveLink: Error</title></head>
<body>
  <form id="form1" runat="server">
    <div><asp:Label ID="Label1" runat="server" /></div>
    <div><asp:LinkButton ID="LinkButton1" runat="server" Text="Login" OnClick="Login_Btn_Click" /></div>
  </form>
</body>
</html>
