<%@ Page Language="C#" LinePragmas="false" AutoEventWireup="false" Inherits="Meldanix.Controls.Web.EmbeddedPageProvider.Pages.Reindex" %>
<%@ Register TagPrefix="ob" Namespace="Meldanix.Controls.Web.DatePicker" Assembly="Meldanix.Core" %>
<%@ Register TagPrefix="ob" Namespace="Meldanix.Controls.Web.KeywordPanel" Assembly="Meldanix.Core" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%= strRcTitle %></title></head>
<body>
  <script type="text/javascript">
    var strRcReindexSuccessful = "<%= strRcReindexSuccessful %>";
    var strRcReindexFailed = "<%= strRcReindexFailed %>";
    var strRcRightsReindex = "<%= strRcRightsReindex %>";
    var strRcDocumentDateJS = "<%= strRcDocumentDateJS %>";
    var strRcEnterDateFormat = "<%= strRcEnterDateFormat %>";
    var strFileTypeChangeWarning = "<%= strFileTypeChangeWarning %>";
    var strFileTypeModifiedViewerWarning = "<%= strFileTypeModifiedViewerWarning %>";
    var strRcUnmask = "<%= strRcUnmask %>";
    var strRcRemask = "<%= strRcRemask %>";
    var strRcMaskUnsavedChanges = "<%= strRcMaskUnsavedChanges %>";
    var strValidationMsg = "<%= strValidationMsg %>";
    var strDocumentDate = "<%= strDocumentDate %>";
    var strMonths = "<%= strMonths %>";
    <%= script %>
  </script>
  <form id="Form1" runat="server">
    <input type="hidden" name="dochandle" value="<%= DocumentHandle %>" />
    <input type="hidden" name="doctype" value="<%= nDocumentType %>" />
    <input type="hidden" name="fileTypeID" value="<%= nFileTypeID %>" />
    <input type="hidden" name="originalFileTypeID" value="<%= nOriginalFileTypeID %>" />
    <input type="hidden" name="revisionID" value="<%= nRevisionID %>" />
    <input type="hidden" name="reindexPop" value="<%= bFromReindexPop %>" />
    <div id="reIndexContent" runat="server">
      <h1><%= strRcTitle %></h1>
      <p><%= strRcDocument %>: <%= strDocumentName %></p>
      <% if (hasDocRetention) { %><p><%= strRcManagedByDocRetention %></p><% } %>
      <p><%= strRcDocumentType %>: <select id="selDocType"><%= strDropDown %></select></p>
      <div id="fileTypeSelection" runat="server" visible="false">
        <%= strRcFileType %>: <asp:DropDownList ID="selFileType" runat="server" DataTextField="Name" DataValueField="ID" />
      </div>
      <p><%= strRcDocumentDate %> <%= strRcYear %> <%= rcCalendarToolTip %></p>
      <ob:DatePicker ID="DatePicker" runat="server" />
      <div id="divInitWF" runat="server">
        <input type="checkbox" id="initiateWF" runat="server" /> <%= strRcInitiateWorkflow %>
      </div>
      <p><%= strRcKeywords %> <%= strRcKeysetLookup %></p>
      <ob:KeywordPanel ID="KeywordPanel" runat="server" />
      <asp:Panel ID="pnlAppEnabler" runat="server" />
      <button type="button"><%= strRcReindex %></button>
      <button type="button"><%= strRcClearKeywords %></button>
      <% if (showCloseButton) { %><button type="button"><%= strRcClose %></button><% } %>
    </div>
  </form>
</body>
</html>
