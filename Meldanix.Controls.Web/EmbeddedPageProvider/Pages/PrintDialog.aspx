<%@ Page Language="C#" LinePragmas="false" AutoEventWireup="false" Inherits="Meldanix.Controls.Web.EmbeddedPageProvider.Pages.PrintDialog" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%= strRcPrint %></title></head>
<body>
  <script type="text/javascript">
    var PrintData = "<%= PrintData %>";
    var strRcUnableToPrintDocuments = "<%= strRcUnableToPrintDocuments %>";
    var strRcPleaseEnterValidPrintRange = "<%= strRcPleaseEnterValidPrintRange %>";
    var strRcPrintRangeInvalidReverseNumbers = "<%= strRcPrintRangeInvalidReverseNumbers %>";
    var strRcOnePageEnteredDoesNotExist = "<%= strRcOnePageEnteredDoesNotExist %>";
    var strRcPrintRangeInvalidOverlap = "<%= strRcPrintRangeInvalidOverlap %>";
    var strRcEnterPageRange = "<%= strRcEnterPageRange %>";
  </script>
  <p><%= strRcDocuments %></p>
  <p><%= strRcPrintFormatLabel %></p>
  <p><%= strRcPrintRange %>: <%= strRcAll %> <%= strRcCurrentPage %></p>
  <p><%= strRcNoteOptions %>: <%= strRcAnnotationOnDocument %> <%= strRcNoteWindowOnDocument %> <%= strRcNoteTextAfterDocument %></p>
  <p><%= strRcOverlayOptions %>: <%= strRcNoOverlay %> <%= strRcPrintOverlay %> <%= strRcFaxCompatible %></p>
  <p><%= strRcRevisionOptions %>: <%= strRcAllRevisions %> <%= strRcCurrentRevision %> <%= strRcAllVersions %> <%= strRcCurrentVersion %></p>
  <p><%= strRcColorOptions %> <%= strRcBlackAndWhiteOption %></p>
  <p><%= strRcOrientation %>: <%= strRcOrientationPortrait %> <%= strRcOrientationLandscape %> <%= strRcOrientationAuto %></p>
  <p><%= strRcPrintJobOptions %>: <%= strRcContinuousFlow %></p>
  <button type="button"><%= strRcPrint %></button>
  <button type="button"><%= strRcCancel %></button>
</body>
</html>
