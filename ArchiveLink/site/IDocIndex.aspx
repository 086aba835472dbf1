<%@ Page Language="C#" AutoEventWireup="true" Inherits="Meldanix.Web.ArchiveLink.IDocIndex" %>
<!DOCTYPE html>
<html>
<head><title>ArchiveLink: IDoc index</title></head>
<body>
  <form id="Form1" runat="server">
  </form>
</body>
</html>
