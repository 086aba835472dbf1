/*
 * Reads the current session's "sessionid" entry as a string (empty when it is absent); the handler
 * argument is not used.
 */
using System;
using System.Web;

namespace Meldanix.Applications.Web.Extensions
{
    public static class HttpHandlerExtensions
    {
        public static String GetCoreSessionID(this IHttpHandler handler)
        {
            return Convert.ToString(HttpContext.Current.Session["sessionid"]);
        }
    }
}
