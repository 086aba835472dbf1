<%@ Page Language="C#" LinePragmas="false" AutoEventWireup="false" Inherits="Meldanix.Controls.Web.EmbeddedPageProvider.Pages.Reindex_action" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body>
  <form method="post" action="Reindex.aspx">
    <input type="hidden" name="success" value="<%= ReindexSuccess %>" />
    <input type="hidden" name="fileTypeChanged" value="<%= FileTypeChanged %>" />
    <input type="hidden" name="originalFileTypeID" value="<%= OriginalFileTypeID %>" />
    <input type="hidden" name="fileTypeID" value="<%= FileTypeID %>" />
    <input type="hidden" name="revisionID" value="<%= RevisionID %>" />
    <input type="hidden" name="dochandle" value="<%= DocumentID %>" />
    <input type="hidden" name="reindexPop" value="<%= ReindexPop %>" />
  </form>
</body>
</html>
