// Stand-in for System.Web.Http.Cors.EnableCorsAttribute (Microsoft.AspNet.WebApi.Cors is not served).
using System;
using System.Collections.Generic;
using System.Linq;

namespace System.Web.Http.Cors
{
    /// <summary>
    /// The cross-origin policy: comma-separated origins, headers and methods, "*" for any.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = false)]
    public sealed class EnableCorsAttribute : Attribute
    {
        public EnableCorsAttribute(string origins, string headers, string methods)
        {
            Origins = Split(origins);
            Headers = Split(headers);
            Methods = Split(methods);
        }

        public IList<string> Origins { get; private set; }

        public IList<string> Headers { get; private set; }

        public IList<string> Methods { get; private set; }

        public bool SupportsCredentials { get; set; }

        /// <summary>
        /// The origin value to send back for a request from the given origin, or null when the
        /// origin is not allowed.
        /// </summary>
        public string AllowedOrigin(string origin)
        {
            if (string.IsNullOrEmpty(origin)) return null;
            if (Origins.Contains("*")) return SupportsCredentials ? origin : "*";
            return Origins.Any(o => string.Equals(o.TrimEnd('/'), origin.TrimEnd('/'), StringComparison.OrdinalIgnoreCase)) ? origin : null;
        }

        private static IList<string> Split(string value)
        {
            return (value ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(v => v.Trim()).Where(v => v.Length > 0).ToList();
        }
    }
}
