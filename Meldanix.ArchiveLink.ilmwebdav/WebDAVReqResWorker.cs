using System;
using System.Linq;
using System.Web;
using Meldanix.ArchiveLink.ilmwebdav.Exceptions;
using Meldanix.ArchiveLink.ilmwebdav.MethodHandlers;

namespace Meldanix.ArchiveLink.ilmwebdav
{
    /// <summary>
    /// Hands a WebDAV request to the method handler registered under its HTTP method.
    /// </summary>
    public class WebDAVReqResWorker
    {
        /// <summary>
        /// Throws <see cref="WebDavMethodNotAllowedException"/> when no handler takes the method.
        /// </summary>
        public void ProcessRequest(HttpContext context)
        {
            string method = context.Request.HttpMethod;
            IWebDavMethodHandler handler = WebDavMethodHandlers.BuiltIn
                .FirstOrDefault(h => h.Names.Contains(method, StringComparer.OrdinalIgnoreCase));
            if (handler == null)
            {
                throw new WebDavMethodNotAllowedException(string.Format("%s ({0})", method));
            }
            handler.ProcessRequest(context);
        }
    }
}
