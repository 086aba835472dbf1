/*
 * Settings for the request logging middleware. The constructor turns on header and body logging
 * for both requests and responses under the profile "request.logging", and keeps response bodies
 * only for content types starting with "application/json".
 */
using System.Collections.Generic;

namespace Meldanix.Logging
{
    public class RequestLoggingOptions
    {
        public string Profile { get; set; }
        public bool LogRequestHeaders { get; set; }
        public bool LogRequestBody { get; set; }
        public bool LogResponseHeaders { get; set; }
        public bool LogResponseBody { get; set; }
        public List<string> LoggedResponseContentTypes { get; set; }

        public RequestLoggingOptions()
        {
            Profile = "request.logging";
            LogRequestHeaders = true;
            LogRequestBody = true;
            LogResponseHeaders = true;
            LogResponseBody = true;
            LoggedResponseContentTypes = new List<string> { "application/json" };
        }
    }
}
