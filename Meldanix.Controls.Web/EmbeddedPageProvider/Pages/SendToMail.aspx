<%@ Page Language="C#" LinePragmas="false" Inherits="Meldanix.Controls.Web.EmbeddedPageProvider.Pages.SendToMail" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%= strRcMailDocuments %></title></head>
<body>
  <form id="frmSendToMail" runat="server">
    <label><%= strRcContentType %> <select id="selectContent" runat="server"></select></label>
    <label><%= strRcPageRange %> <input type="text" id="txtPageRange" runat="server" /></label>
    <label><%= strRcNotification %> <asp:DropDownList ID="selectedNotification" runat="server" /></label>
    <p><%= strRcSampleText %> <asp:Label ID="lblSampleTextValue" runat="server" /></p>
    <label><%= strRcPassword %> <input type="password" id="pdfPassword" runat="server" /></label>
    <input type="hidden" id="hdnContent" runat="server" />
    <input type="hidden" id="hdnRadioOption" runat="server" />
    <input type="hidden" id="hdnShowIcon" runat="server" />
    <input type="hidden" id="hdnShowNoteText" runat="server" />
    <input type="hidden" id="hdnClose" runat="server" />
    <button type="submit" name="action" value="okclick"><%= strRcSend %></button>
    <button type="button"><%= strRcCancel %></button>
  </form>
</body>
</html>
