<%@ Page Language="C#" LinePragmas="false" Inherits="Meldanix.Applications.Web.Client.ScanOptions" %>
<!DOCTYPE html>
<html>
<head runat="server"><title><%= strRcScanOptions %></title></head>
<body>
  <p><%= strRcSelectScanner %></p>
  <p><%= showSettingsBeforeScan %></p>
  <button type="button"><%= strOk %></button>
  <button type="button"><%= strCancel %></button>
</body>
</html>
