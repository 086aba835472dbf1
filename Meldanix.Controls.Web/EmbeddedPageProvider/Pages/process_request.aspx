<%@ Page Language="C#" LinePragmas="false" AutoEventWireup="false" Inherits="Meldanix.Controls.Web.EmbeddedPageProvider.Pages.process_request" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%= strRcPrintRequestSubmitted %></title></head>
<body>
  <h1><%= strRcPrintRequestSubmitted %></h1>
  <table>
    <tr><td><%= strRcQueue %></td><td><%= strPrintQueueName %></td></tr>
    <tr><td><%= strRcFormat %></td><td><%= strPrintFormatName %></td></tr>
    <tr><td><%= strRcCopies %></td><td><%= nCopies %></td></tr>
    <tr><td><%= strRcOrientation %></td><td><%= strOrientationFormat %></td></tr>
    <tr><td><%= strRcPages %></td><td><%= strPageRange %></td></tr>
    <tr><td><%= strRcPrintOverlay %></td><td><%= printOverlay %></td></tr>
    <tr><td><%= strRcFaxCompatible %></td><td><%= faxCompatible %></td></tr>
    <tr><td><%= strRcPrintAsSingleJob %></td><td><%= singlePrintJob %></td></tr>
    <tr><td><%= strRcContinuousFlow %></td><td><%= continuousFlow %></td></tr>
    <tr><td><%= strRcAnnotationDocument %></td><td><%= annotationOnDocument %></td></tr>
    <tr><td><%= strRcNoteWindowDocument %></td><td><%= noteWindowOnDocument %></td></tr>
    <tr><td><%= strRcNoteTextAfterDocument %></td><td><%= noteTextAfterDocument %></td></tr>
  </table>
  <button type="button"><%= strRcClose %></button>
</body>
</html>
