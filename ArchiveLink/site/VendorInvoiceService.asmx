<%@ WebService Language="C#" Class="Meldanix.ArchiveLink.VendorInvoiceService, Meldanix.Core" %>
