<%@ Page Language="C#" LinePragmas="false" AutoEventWireup="false" Inherits="Meldanix.Controls.Web.EmbeddedPageProvider.Pages.CreateNewDocument" %>
<%@ Register TagPrefix="ob" Namespace="Meldanix.Controls.Web.DocumentTypeSelect" Assembly="Meldanix.Core" %>
<%@ Register TagPrefix="ob" Namespace="Meldanix.Controls.Web.DatePicker" Assembly="Meldanix.Core" %>
<%@ Register TagPrefix="ob" Namespace="Meldanix.Controls.Web.KeywordPanel" Assembly="Meldanix.Core" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%= strRcTitle %></title></head>
<body>
  <form id="Form1" runat="server">
    <asp:ScriptManager ID="scriptManager" runat="server" />
    <p><%= strRcSourceDocument %>: <%= sourceDocumentName %></p>
    <p><%= strRcSourceDocumentType %>: <%= sourceDocumentType %></p>
    <p><%= lockMessage %></p>
    <ob:DocumentTypeSelect ID="DocTypeSelect" runat="server" />
    <div id="pageRangeContent" runat="server">
      <label id="pageRangeLabel" runat="server"><%= strRcCreateFromPages %> <input type="text" id="pageRange" runat="server" /></label>
    </div>
    <div id="reviseOriginalDocumentContent" runat="server">
      <label id="reviseOriginalDocumentLabel" runat="server"><input type="checkbox" id="reviseOriginalDocument" runat="server" /> <%= strRcCreateRevisionOfOriginalDocument %></label>
      <span id="lockReviseMessage" runat="server"></span>
    </div>
    <div id="initiateWorkflowContent" runat="server">
      <label id="initiateWorkflowLabel" runat="server"><%= strRcInitiateWorkflow %></label>
    </div>
    <div id="deletePagesFromOriginalDocumentContent" runat="server">
      <label id="deletePagesFromOriginalDocumentLabel" runat="server"><input type="checkbox" id="deletePagesFromOriginalDocument" runat="server" /> <%= strRcDeletePageCheckBox %></label>
      <span id="lockDeleteMessage" runat="server"></span>
    </div>
    <ob:DatePicker ID="DatePicker" runat="server" />
    <h2><%= strRcKeywords %></h2>
    <ob:KeywordPanel ID="KeywordPanel" runat="server" />
    <button type="button" id="btnClearKeywords" runat="server"><%= strRcClearKeywords %></button>
  </form>
</body>
</html>
