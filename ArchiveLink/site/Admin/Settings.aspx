<%@ Page Language="C#" AutoEventWireup="false" Inherits="Meldanix.Web.ArchiveLink.Admin.Settings" %>
<!DOCTYPE html>
<html>
<head><title>ArchiveLink: Settings</title></head>
<body>
  <form id="Form1" runat="server">
    <div><asp:TextBox ID="txtDatasource" runat="server" /></div>
    <div><asp:TextBox ID="txtUsername" runat="server" /></div>
    <div><asp:TextBox ID="txtPassword" runat="server" /></div>
    <div><asp:TextBox ID="txtCertificatePath" runat="server" /></div>
    <div><asp:TextBox ID="txtDefaultFileType" runat="server" /></div>
    <div><asp:TextBox ID="txtDefaultProtection" runat="server" /></div>
    <div><asp:TextBox ID="txtCertificatePassword" runat="server" /></div>
    <div><asp:TextBox ID="txtPollingPeriod" runat="server" /></div>
    <div><asp:TextBox ID="txtBICPollingPeriod" runat="server" /></div>
    <div><asp:TextBox ID="txtProcessedPath" runat="server" /></div>
    <div><asp:TextBox ID="txtProcessingPath" runat="server" /></div>
    <div><asp:CheckBox ID="cxbEnableTracking" runat="server" /></div>
    <div><asp:Button ID="btnSave" runat="server" Text="Save" /></div>
    <div><asp:TextBox ID="txtAddressBookLocation" runat="server" /></div>
  </form>
</body>
</html>
