<%@ Page Language="C#" LinePragmas="false" AutoEventWireup="false" Inherits="Meldanix.Applications.Web.Client.NotesContainer" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%= strRcNotes %></title></head>
<body id="PageBody" runat="server">
  <form id="notesContainerForm" runat="server">
    <p><%: _lockMessage %></p>
    <label><%= Strings_NoteType %> <asp:DropDownList ID="Note_Types_List" runat="server" /></label>
    <button type="button"><%= strRcNewNote %></button>
    <button type="button"><%= strRcClose %></button>
  </form>
</body>
</html>
