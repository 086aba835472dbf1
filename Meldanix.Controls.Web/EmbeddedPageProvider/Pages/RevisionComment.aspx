<%@ Page Language="C#" LinePragmas="false" AutoEventWireup="false" Inherits="Meldanix.Controls.Web.DocumentSelect.RevisionComment" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%= strRcRevisionComment %></title></head>
<body>
  <script type="text/javascript">
    var forceComment = <%= forceComment ? "true" : "false" %>;
    var strRcCommentRequired = '<%= strRcCommentRequired %>';
    var strRcCommentLengthOverLimit = '<%= strRcCommentLengthOverLimit %>';
  </script>
  <form id="frmComment" runat="server">
    <p><%= strRcEnterComment %></p>
    <button type="button" id="btnOK" runat="server"><%= strRcOK %></button>
    <button type="button" id="btnNoComment" runat="server"><%= strRcNoComment %></button>
  </form>
</body>
</html>
