<%@ WebService Language="C#" Class="Meldanix.ArchiveLink.GenericLinkingService, Meldanix.Core" %>
