using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;
using System.Security.Claims;

namespace Meldanix.Logging
{
    public class NetCoreContext : LoggingContextBase
    {
        private readonly HttpContext _httpContext;
        private string _username, _userIPAddress, _httpForward;

        /// <summary>
        /// Explicitly set the username of the requestor
        /// or will default to the claim --> http://schemas.xmlsoap.org/ws/2005/05/identity/claims/nameidentifier
        /// </summary>
        public string Username
        {
            get => string.IsNullOrEmpty(_username)
                 ? (_httpContext?.User?.FindFirst(ClaimTypes.NameIdentifier)?.Value) ?? "$Unknown"
                 : _username;
            set => _username = value;
        }

        /// <summary>
        /// Explicitly set the user's IP address
        /// or will default to the remote IP of HttpContext.Connection
        /// </summary>
        public string UserIPAddress
        {
            get => string.IsNullOrEmpty(_userIPAddress)
                 ? (_httpContext?.Connection?.RemoteIpAddress?.ToString()) ?? String.Empty
                 : _userIPAddress;
            set => _userIPAddress = value;
        }

        /// <summary>
        /// Explicitly set the HttpForward value to log
        /// or the HttpContext.Request X-Forwarded-For and Forwarded Headers will be used.
        /// </summary>
        public string HttpForward
        {
            get => string.IsNullOrEmpty(_httpForward)
                ? _httpContext?.Request is { } request ? $"{request.Headers["X-Forwarded-For"]} {request.Headers["Forwarded"]}".Trim() : _httpForward
                :_httpForward;
            set => _httpForward = value;
        }

        /// <summary>
        /// Explicity set the correlation Id log or 
        /// the HttpContext TraceIdentifier will be used.
        /// </summary>
        public new string CorrelationId
        {
            get => string.IsNullOrEmpty(base.CorrelationId)
                 ? (_httpContext?.TraceIdentifier ?? string.Empty)
                 : base.CorrelationId;
            set => base.CorrelationId = value;
        }

        public NetCoreContext(HttpContext httpContext)
        {
            _httpContext = httpContext;
        }

        public override void Apply(Dictionary<string, object> eventProperties, ContextFormattingOptions options)
        {
            CorrelationId = CorrelationId;
            base.Apply(eventProperties, options);
            AddIfNotEmpty(eventProperties, "User", Username);
            AddIfNotEmpty(eventProperties, "SourceIP", options.FormatIPAddress(UserIPAddress));
            AddIfNotEmpty(eventProperties, "HTTPForward", HttpForward);
        }
    }
}
