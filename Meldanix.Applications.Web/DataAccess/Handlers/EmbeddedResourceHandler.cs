using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Meldanix.Applications.Web.Security.AntiForgery;
using System.Dynamic;
using System.Security.Cryptography;
using System.Web.UI;
using Meldanix.Types;
using Meldanix.Applications.Web.Controls;
using Meldanix.Applications;



namespace Meldanix.Applications.Web.DataAccess.Handlers
{
    /// <summary>
    /// EmbeddedResourceHandler allows any page to retrieve a set of resources provided they
    /// are embedded in the assembly.
    /// </summary>
    [AntiForgery(IgnoreVerb.POST, "This a read-only handler.")]
    [DataService(EndpointPrefix = "Resources")]
    public class EmbeddedResourceHandler : MeldanixRoutableHandler
    {
        /// <summary>
        /// Resource names arrive as a comma-separated list, e.g. "a.js,b.css".
        /// </summary>
        private static readonly char[] _IdDelimitters = new char[] { ',' };

        /// <summary>
        /// Reused across requests; any instance state set per request, such as RouteData, is
        /// replaced on each routing.
        /// </summary>
        public override bool IsReusable
        {
            get { return true; }
        }
        

        [HttpMethod(RouteUrl = "DialogManager", ClientName = "GetDmUrls")]
        public Dictionary<string,string> GetDialogManagerUrls(string resourceNames)
        {
            return getResourceUrls(resourceNames, "Meldanix.Applications.Web.Controls.DialogManager");
        }

        [HttpMethod(RouteUrl = "Notifications")]
        public Dictionary<string, string> GetNotificationUrls(string resourceNames)
        {
            return getResourceUrls(resourceNames, "Meldanix.Applications.Web.Controls.ObNotification");
        }

        private Dictionary<string, string> getResourceUrls(string resourceNames, string assemblyName)
        {
            var retVal = new Dictionary<string, string>();

            // A missing value gives an empty dictionary instead of throwing.
            var resourceNamesSafe = resourceNames ?? string.Empty;
            var ids = resourceNamesSafe.Split(_IdDelimitters, StringSplitOptions.RemoveEmptyEntries);
            foreach (var id in ids)
            {
                // The resource name is the namespace prefix plus the id, e.g.
                // "Meldanix.Applications.Web.Controls.DialogManager.dm.js".
                var url = GetWebResourceUrl<MeldanixBasePage>(assemblyName + "." +  id);
                // A repeated id in the list throws from Dictionary.Add, and the caller turns it
                // into a 400.
                retVal.Add(id, normalizeUrlClientside(url));
            }

            return retVal;
        }

        /// <summary>
        /// Takes the full or partial path to a WebResource and returns the part
        /// after the last '/', e.g. from /WebResource.axd?d=... to WebResource.axd?d=...
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        private string normalizeUrlClientside(string url)
        {
            var parts = url.Split(new char[] { '/' });
            // String.Split always returns at least one element, so the last element is what gets
            // returned.
            if(parts.Length == 0)
            {
                return string.Empty;
            }
            return parts[parts.Length - 1];
        }
    } 
}
