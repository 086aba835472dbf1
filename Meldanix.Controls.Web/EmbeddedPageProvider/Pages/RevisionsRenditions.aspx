<%@ Page Language="C#" LinePragmas="false" AutoEventWireup="false" Inherits="Meldanix.Controls.Web.DocumentSelect.RevisionsRenditions" %>
<%@ Register TagPrefix="ob" Namespace="Meldanix.Controls.Web.ContextMenu" Assembly="Meldanix.Core" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%= strRcRevisionRendition %></title></head>
<body>
  <script type="text/javascript">
    var RevisionRenditionDataSource = <%= RevisionRenditionDataSource %>;
    var PageProperties = <%= PageProperties %>;
    var strRcVersionInformation = '<%= strRcVersionInformation %>';
    var AutonomySearchText = "<%= AutonomySearchText %>";
    var IDOLHitDetails = "<%= IDOLHitDetailsJS %>";
  </script>
  <form id="Form1" runat="server">
    <h1><%= strRcRevisionRendition %></h1>
    <p><%= DocumentName %></p>
    <ob:ContextMenu ID="menuControl" runat="server" />
    <button type="button"><%= strRcClose %></button>
  </form>
</body>
</html>
