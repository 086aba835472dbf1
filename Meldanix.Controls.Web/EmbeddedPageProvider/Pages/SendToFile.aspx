<%@ Page Language="C#" LinePragmas="false" Inherits="Meldanix.Controls.Web.EmbeddedPageProvider.Pages.SendToFile" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%= strRcSaveToFile %></title></head>
<body>
  <script type="text/javascript">
    var strRcPasswordError = "<%= strRcPasswordError %>";
    var strRcInvalidPageRange = "<%= strRcInvalidPageRange %>";
    var strRcClose = "<%= strRcClose %>";
  </script>
  <form id="frmSaveToFile" runat="server">
    <% if (fileDownloadSuccess) { %><p><%= downloadMessage %></p><% } %>
    <p><%= strRcSaveAs %>: <select id="selectContent" runat="server"></select></p>
    <p><%= strRcPageRange %>: <%= strRcAll %> <%= strRcCurrentPage %> <%= strRcPages %> <input type="text" id="txtPageRange" runat="server" /></p>
    <p><%= strRcOptions %>: <%= strRcNone %> <%= strRcIconOnDocument %> <%= strRcNoteTextOnDocument %> <%= strRCExportNotesWithDocument %></p>
    <p><%= strRcPassword %>: <input type="password" id="pdfPassword" runat="server" /></p>
    <input type="hidden" id="hdnContent" runat="server" />
    <input type="hidden" id="hdnRadioOption" runat="server" />
    <input type="hidden" id="hdnShowIcon" runat="server" />
    <input type="hidden" id="hdnShowNoteText" runat="server" />
    <input type="hidden" id="hdnExportNote" runat="server" />
    <input type="hidden" id="hdnClose" runat="server" />
    <button type="button"><%= strRcSave %></button>
    <button type="button"><%= strRcCancel %></button>
  </form>
</body>
</html>
