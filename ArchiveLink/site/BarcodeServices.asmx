<%@ WebService Language="C#" Class="Meldanix.ArchiveLink.BarcodeServices, Meldanix.Core" %>
