<%@ Page Language="C#" LinePragmas="false" Inherits="Meldanix.Controls.Web.EmbeddedPageProvider.Pages.SendToClipboard" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%= strRcCopyToClipboard %></title></head>
<body>
  <script type="text/javascript">
    var strRcInvalidPageRange = "<%= strRcInvalidPageRange %>";
    var strRcClose = "<%= strRcClose %>";
  </script>
  <form id="frmSaveToFile" runat="server">
    <p><%= strRcContentType %>: <select id="selectContent" runat="server"></select></p>
    <p><%= strRcPageRange %>: <%= strRcAll %> <%= strRcCurrentPage %> <%= strRcPages %> <input type="text" id="txtPageRange" runat="server" /></p>
    <p><%= strRcCopyPrompt %></p>
    <% if (copySuccess) { %><p><%= strRcCopySuccess %></p><% } %>
    <input type="hidden" id="hdnContent" runat="server" />
    <input type="hidden" id="hdnRadioOption" runat="server" />
    <input type="hidden" id="hdnClose" runat="server" />
    <button type="button"><%= strRcOk %></button>
    <button type="button"><%= strRcCancel %></button>
  </form>
</body>
</html>
