<%@ Page Language="C#" AutoEventWireup="true" Inherits="Meldanix.Web.ArchiveLink.Admin.TransactionLog" %>
<!DOCTYPE html>
<html>
<head><title>ArchiveLink: Transaction log</title></head>
<body>
  <form id="Form1" runat="server">
    <div><asp:Panel ID="dataPanel" runat="server" /></div>
    <div><asp:Label ID="SaveStatus" runat="server" /></div>
    <div><asp:Button ID="btnReport" runat="server" Text="Report" OnClick="btnReport_Click" /></div>
    <div><asp:DropDownList ID="ShowOptionsList" runat="server" /></div>
    <div><asp:TextBox ID="txtToDate" runat="server" /></div>
    <div><asp:TextBox ID="txtFromDate" runat="server" /></div>
    <div><asp:TextBox ID="txtDate" runat="server" /></div>
    <div><asp:TextBox ID="txtDateLogFrom" runat="server" /></div>
  </form>
</body>
</html>
