<%@ Page Language="C#" LinePragmas="false" AutoEventWireup="false" Inherits="Meldanix.Controls.Web.EmbeddedPageProvider.Pages.SessionExpire" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%= STR_RC_AUTOLOGOUTINPROGRESS %></title></head>
<body>
  <form id="sessionExpireForm" runat="server">
    <h1><%= STR_RC_ALERT %></h1>
    <p><%= STR_RC_INACTIVESESSIONAUTOLOGOUT %></p>
    <button type="button" id="stayLoggedIn"><%= STR_RC_STAYLOGGEDIN %></button>
  </form>
</body>
</html>
