using System.Collections.Generic;
using System.Web;

namespace Meldanix.ArchiveLink.ilmwebdav.MethodHandlers
{
    /// <summary>
    /// InterfaceConvention for parsing an HTTP Webdav request made by a client
    /// </summary>
    public interface IWebDavMethodHandler
    {
        /// <summary>
        /// The names this handler is registered under, used to pick the handler for a request.
        /// </summary>
        IEnumerable<string> Names { get; }
        /// <summary>
        /// Handles the whole request and writes the response through the given context.
        /// </summary>
        void ProcessRequest(HttpContext context);
    }
}
