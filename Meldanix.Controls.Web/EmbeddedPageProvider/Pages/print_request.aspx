<%@ Page Language="C#" LinePragmas="false" AutoEventWireup="false" Inherits="Meldanix.Controls.Web.EmbeddedPageProvider.Pages.print_request" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%= strRcSendToServerPrintQueue %></title></head>
<body>
  <form id="printRequestForm" runat="server">
    <p id="NoPrintQueuesMessage" runat="server" visible="false"><%= strRcNoServerPrintQueue %></p>
    <table id="tblMain" runat="server">
      <tr>
        <td><label id="DocumentsListLabel" runat="server"><%= strRcDocuments %></label></td>
        <td><div id="DocumentList" runat="server"><%= strRcDocumentsList %></div></td>
      </tr>
      <tr>
        <td><%= strRcPrintQueue %></td>
        <td><select><%= printQueueOptions %></select></td>
      </tr>
      <tr>
        <td><%= strRcPrintFormat %></td>
        <td><select><%= printFormatOptions %></select></td>
      </tr>
    </table>
    <button type="button" id="btnSubmitRequest" runat="server"><%= strRcSubmitRequest %></button>
    <button type="button" id="btnCancel" runat="server"><%= strRcCancel %></button>
    <button type="button" id="btnOK" runat="server"><%= strRcOK %></button>
  </form>
</body>
</html>
