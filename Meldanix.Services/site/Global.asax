<%@ Application Language="C#" Inherits="Meldanix.Services.Global" %>
