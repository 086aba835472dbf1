/*
 * Holds the HTTP details an on-ramp turns into message item properties. The constructor starts the
 * verb and each collection empty, while OnRampName stays null until set.
 */
using System.Collections.Specialized;

namespace Meldanix.Integrations.EISWorkflowMessaging
{
    public class HttpOnRampProperties
    {
        public HttpOnRampProperties()
        {
            HttpVerb = string.Empty;
            Headers = new NameValueCollection();
            QueryParameters = new NameValueCollection();
            UrlParameters = new NameValueCollection();
        }
        public string OnRampName { get; set; }

        public string HttpVerb { get; set; }

        public NameValueCollection Headers { get; set; }

        public NameValueCollection QueryParameters { get; set; }

        public NameValueCollection UrlParameters { get; set; }
    }
}
