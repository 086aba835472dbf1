<%@ WebService Language="C#" Class="Meldanix.ArchiveLink.SAPWorkflowService, Meldanix.Core" %>
