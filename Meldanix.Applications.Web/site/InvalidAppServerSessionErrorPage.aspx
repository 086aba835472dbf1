<%@ Page Language="C#" Inherits="Meldanix.Applications.Web.MeldanixBasePage" %>
<!DOCTYPE html>
<html>
<head runat="server"><title></title></head>
<body><%= Meldanix.Applications.Web.MeldanixWebUtility.LocalizeStrings.Instance.Localize("STR_RC_INVALIDSESSIONID", Meldanix.Applications.Web.EscapeType.HTML) %></body>
</html>
