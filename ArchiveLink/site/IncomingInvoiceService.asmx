<%@ WebService Language="C#" Class="Meldanix.ArchiveLink.IncomingInvoiceService, Meldanix.Core" %>
