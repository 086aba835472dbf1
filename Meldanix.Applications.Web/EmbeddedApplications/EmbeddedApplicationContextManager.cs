/*
 * Keeps per-session embedded application settings in a Guid-keyed dictionary stored in the ASP.NET
 * session under one key. Each SetApplicationContext call mints a new Guid, so storing the same
 * settings twice gives two ids. Both methods read HttpContext.Current, so they need a request with
 * session state.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace Meldanix.Applications.Web.EmbeddedApplications
{
    public static class EmbeddedApplicationContextManager
    {
        private const string EmbeddedApplicationContexts = "EmbeddedApplicationContexts";

        public static Guid SetApplicationContext(EmbeddedApplicationContextInfo appContextInfo)
        {
             var appContextGuid= Guid.NewGuid();

            var dictionaryObject = System.Web.HttpContext.Current.Session[EmbeddedApplicationContexts];

            // A missing entry, or a session value of any other type, is replaced by an empty
            // dictionary, and whatever was there is lost.
            if (!(dictionaryObject is Dictionary<Guid, EmbeddedApplicationContextInfo>))
            {
                System.Web.HttpContext.Current.Session[EmbeddedApplicationContexts] = new Dictionary<Guid, EmbeddedApplicationContextInfo>();
                dictionaryObject = System.Web.HttpContext.Current.Session[EmbeddedApplicationContexts];
            }

            (dictionaryObject as Dictionary<Guid, EmbeddedApplicationContextInfo>).Add(appContextGuid, appContextInfo);

            return appContextGuid;
        }

        public static EmbeddedApplicationContextInfo GetApplicationContext (Guid guid)
        {
            var dictionaryObject = System.Web.HttpContext.Current.Session[EmbeddedApplicationContexts];
            // No dictionary means nothing was ever stored; an unknown Guid also yields null
            // through TryGetValue.
            if (!(dictionaryObject is Dictionary<Guid, EmbeddedApplicationContextInfo>))
            {
                return null;
            }
            (dictionaryObject as Dictionary<Guid, EmbeddedApplicationContextInfo>).TryGetValue(guid, out EmbeddedApplicationContextInfo AppContext);

            return AppContext;
        }
    }
}
