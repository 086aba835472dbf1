<%@ Page Language="C#" LinePragmas="false" AutoEventWireup="false" Inherits="Meldanix.Controls.Web.EmbeddedPageProvider.Pages.AddNoteToForm" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%= strRcAddNote %></title></head>
<body>
  <form method="post">
    <label><%= strRcNoteTypes %> <select name="selNoteTypes"><%= strNoteTypeList %></select></label>
    <input type="hidden" name="hdnAction" value="addNote" />
    <button type="submit"><%= strRcOK %></button>
  </form>
</body>
</html>
