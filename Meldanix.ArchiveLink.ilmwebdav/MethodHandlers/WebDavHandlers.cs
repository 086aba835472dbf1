/*
 * A shared base class for WebDAV method handlers. Each handler reports the HTTP method names it
 * answers and processes a request for them. The base class also supplies GetXmlDocument, which
 * turns a request body into an XmlDocument. The DELETE handler logs the decoded item name and
 * replies with the OK status. The GET handler writes a short HTML heading that names the request's
 * HTTP method.
 */
using System;
using System.Linq;
using System.Web;
using System.Xml;
using Meldanix.Logging;
using Microsoft.Extensions.Logging;

namespace Meldanix.ArchiveLink.ilmwebdav.MethodHandlers
{
    public abstract class WebDavMethodHandlerBase : IWebDavMethodHandler
    {
        /// <summary>
        /// The name of the method handler
        /// </summary>
        public abstract System.Collections.Generic.IEnumerable<string> Names { get; }

        public abstract void ProcessRequest(HttpContext context);

        /// <summary>
        /// Depth: Infinity
        /// </summary>
        private const int DepthInfinity = -1;

        /// <summary>
        /// The whole input stream is read as UTF-8. An empty body and a body that fails to parse
        /// both return an empty XmlDocument with no DocumentElement, and only the parse failure is
        /// logged. Callers therefore cannot tell the two cases apart by the return value.
        /// </summary>
        public static XmlDocument GetXmlDocument(HttpRequest request)
        {
            // Load the xml from the request
            try
            {
                string xml;
                using (var sr = new System.IO.StreamReader(request.InputStream, System.Text.Encoding.UTF8))
                {
                    xml = sr.ReadToEnd();
                    sr.Close();
                }

                if (!string.IsNullOrEmpty(xml))
                {
                    // XmlResolver is null on both the document and the reader, so external
                    // entities and DTD references are not fetched while parsing.
                    var doc = new XmlDocument { XmlResolver = null };
                        
                    XmlReader reader = XmlReader.Create(new System.IO.StringReader(xml), new XmlReaderSettings
                    {
                        XmlResolver = null
                    });
                    doc.Load(reader);
                    return doc;
                }
            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, null, LogLevel.Error);
                return new XmlDocument();
            }
            return new XmlDocument();
        }
    }

    internal class WebDavDeleteMethodHandler : WebDavMethodHandlerBase
    {
        /// <summary>
        /// Collection including single  name that is "DELETE"
        /// </summary>
        public override System.Collections.Generic.IEnumerable<string> Names
        {
            get
            {
                // The name comes from the enum's ToString, so it is exactly the member name
                // "DELETE" and matching against it depends on that casing.
                return (new String[] { OnBaseArchiveLinkMethod.DELETE.ToString() });
            }
        }

        public override void ProcessRequest(HttpContext context)
        {
            // This takes the last URL segment, trims trailing slashes or backslashes, then
            // percent-decodes it. For "/docs/my%20file.pdf" the segment is "my%20file.pdf" and the
            // result is "my file.pdf"; for "/docs/folder/" the segment "folder/" becomes "folder".
            var itemName = System.Uri.UnescapeDataString(context.Request.Url.Segments.Last().TrimEnd(new[] { '/', '\\' }));
            Logger.ILogger.LogTraceProfile(LogLevel.Trace,             " ========== Begin Method Handler: DELETE.ProcessRequest() ========== ");
            Logger.ILogger.LogTraceProfile(LogLevel.Trace, " context.Request.Url ==> " + context.Request.Url.ToString());
            Logger.ILogger.LogTraceProfile(LogLevel.Trace, " Item name ==> " + itemName);

            // The OK enum member is cast to its integer status and sent through
            // SendSimpleResponse, which receives only the status code.
            context.SendSimpleResponse((int)OnBaseArchiveLinkWebDavStatusCode.OK);
            Logger.ILogger.LogTraceProfile(LogLevel.Trace, " ========== End Method Handler: DELETE.ProcessRequest() ========== ");
        }
    }

    internal sealed class WebDavGetMethodHandler : WebDavMethodHandlerBase
    {
        /// <summary>
        /// Collection including single name that is "GET"
        /// </summary>
        public override System.Collections.Generic.IEnumerable<string> Names
        {
            get
            {
                // As with DELETE, the single name is the enum member name "GET".
                return (new String[] { OnBaseArchiveLinkMethod.GET.ToString() });
            }
        }

        public override void ProcessRequest(HttpContext context)
        {
            var itemName = System.Uri.UnescapeDataString(context.Request.Url.Segments.Last().TrimEnd(new[] { '/', '\\' }));
            Logger.ILogger.LogTraceProfile(LogLevel.Trace,             " ========== Begin Method Handler: GET.ProcessRequest() ========== ");
            Logger.ILogger.LogTraceProfile(LogLevel.Trace, " context.Request.Url ==> " + context.Request.Url.ToString());
            Logger.ILogger.LogTraceProfile(LogLevel.Trace, " Item name ==> " + itemName);

            context.Response.StatusCode = (int)OnBaseArchiveLinkWebDavStatusCode.OK;
            // The method name is taken from the request, so the body reads "<H1>ArchiveLink WebDAV
            // Interface Method GET.</H1>" for a GET.
            context.Response.Write("<H1>ArchiveLink WebDAV Interface Method " + context.Request.HttpMethod + ".</H1>");            
            Logger.ILogger.LogTraceProfile(LogLevel.Trace, " ========== End Method Handler: GET.ProcessRequest() ========== ");
        }
    }
}
