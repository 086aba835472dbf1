<%@ Application Language="C#" Inherits="ArchiveLink.Global" %>
