<%@ WebService Language="C#" Class="Meldanix.Services.Web.Service, Meldanix.Core" %>
