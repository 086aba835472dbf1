<%@ Application Language="C#" Inherits="Meldanix.Applications.Web.ClientBase.Global" %>
