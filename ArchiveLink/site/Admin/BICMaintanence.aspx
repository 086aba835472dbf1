<%@ Page Language="C#" AutoEventWireup="true" Inherits="Meldanix.Web.ArchiveLink.Admin.BICMaintanence" %>
<!DOCTYPE html>
<html>
<head><title>ArchiveLink: BIC maintenance</title></head>
<body>
  <form id="Form1" runat="server">
    <div><asp:Panel ID="dataPanel" runat="server" /></div>
    <div><asp:Button ID="btnReport" runat="server" Text="Report" OnClick="btnReport_Click" /></div>
    <div><asp:TextBox ID="txtPurgeDate" runat="server" /></div>
    <div><asp:Button ID="btnPurgeBICHistory" runat="server" Text="Purge" OnClick="btnPurgeBICHistory_Click" /></div>
    <div><asp:Label ID="lblPurgeStatus" runat="server" /></div>
  </form>
</body>
</html>
