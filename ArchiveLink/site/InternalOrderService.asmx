<%@ WebService Language="C#" Class="Meldanix.ArchiveLink.InternalOrderService, Meldanix.Core" %>
