<%@ Page Language="C#" AutoEventWireup="true" Inherits="Meldanix.Web.ArchiveLink.Admin.TestConnection" %>
<!DOCTYPE html>
<html>
<head><title>ArchiveLink: Test connection</title></head>
<body>
  <form id="Form1" runat="server">
    <div><asp:DropDownList ID="DestinationListDropDown" runat="server" /></div>
    <div><asp:TextBox ID="txtDocID" runat="server" /></div>
    <div><asp:TextBox ID="txtBarcode" runat="server" /></div>
    <div><asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" /></div>
    <div><asp:Label ID="txtError" runat="server" /></div>
    <div><asp:TextBox ID="txtContRep" runat="server" /></div>
    <div><asp:TextBox ID="txtDocType" runat="server" /></div>
    <div><asp:TextBox ID="txtARDate" runat="server" /></div>
  </form>
</body>
</html>
