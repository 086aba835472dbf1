<%@ WebService Language="C#" Class="Meldanix.ArchiveLink.PurchaseOrderService, Meldanix.Core" %>
