<%@ Page Language="C#" Inherits="Meldanix.ArchiveLink.ServiceMirror" %>
