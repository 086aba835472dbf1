<%@ Page Language="C#" Inherits="Meldanix.ArchiveLink.Service" %>
