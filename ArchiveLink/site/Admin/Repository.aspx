<%@ Page Language="C#" AutoEventWireup="true" Inherits="Meldanix.Web.ArchiveLink.Admin.Repository" %>
<!DOCTYPE html>
<html>
<head><title>ArchiveLink: Repositories</title></head>
<body>
  <form id="Form1" runat="server">
    <div><asp:DropDownList ID="DropDownListRemove" runat="server" /></div>
    <div><asp:Button ID="btnRemove" runat="server" Text="Remove" OnClick="btnRemove_Click" /></div>
    <div><asp:Panel ID="dataPanel" runat="server" /></div>
    <div><asp:TextBox ID="txtDocumentClass" runat="server" /></div>
    <div><asp:Button ID="btnAdd" runat="server" Text="Add" OnClick="btnAdd_Click" /></div>
    <div><asp:TextBox ID="txtDescription" runat="server" /></div>
    <div><asp:TextBox ID="txtRepositoryName" runat="server" /></div>
    <div><asp:DropDownList ID="DropDownListDocList" runat="server" /></div>
    <div><asp:DropDownList ID="DropDownListDestination" runat="server" /></div>
    <input type="hidden" id="RepositoryID" runat="server" />
  </form>
</body>
</html>
