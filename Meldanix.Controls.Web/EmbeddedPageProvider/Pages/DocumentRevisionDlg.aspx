<%@ Page Language="C#" LinePragmas="false" AutoEventWireup="false" Inherits="Meldanix.Controls.Web.EmbeddedPageProvider.Pages.DocumentRevisionDlg" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%= dialogTitle %></title></head>
<body>
  <form id="frmRevision" runat="server">
    <p><%= strRcSelectOriginalDoc %></p>
    <label><%= strRcExistingDoc %> <asp:ListBox ID="parentDocListBox" runat="server" AutoPostBack="true" /></label>
    <p><%= strRcLocked %></p>
    <h2><%= strRcSaveOptions %></h2>
    <label id="lblSaveAsRevision" runat="server"><input type="radio" id="radioSaveAsRevision" runat="server" /> <%= strRcSaveAsRevision %></label>
    <label id="lblAppendRevision" runat="server"><input type="radio" id="radioAppendRevision" runat="server" /> <%= strRcAppendRevision %></label>
    <label id="lblAppendPages" runat="server"><input type="radio" id="radioAppendPages" runat="server" /> <%= strRcAppendPages %></label>
    <label id="lblSaveAsRendition" runat="server"><input type="radio" id="radioSaveAsRendition" runat="server" /> <%= strRcSaveAsRendition %></label>
    <label id="lblSaveAsNewDocument" runat="server"><input type="radio" id="radioSaveAsNewDocument" runat="server" /> <%= strRcSaveAsNewDoc %></label>
    <p><%= strRcCreatedByOn %></p>
  </form>
</body>
</html>
