using System.IO;
using System.Net.Http.Headers;

namespace Meldanix.Integrations.Messaging.Transport
{
    /// <summary>
    /// Response object for an external resource fetched by a REST call.
    /// The response can be accessed from this class either as a stream or a file.
    /// </summary>
    public class ExternalResource
    {
        /// <summary>
        /// External File extension - eg: Pdf, Txt etc..
        /// </summary>
        public string FileExtension { get; internal set; }

        /// <summary>
        /// The external resource as a Stream object.
        /// </summary>
        public Stream ResourceStream { get; internal set; }

        /// <summary>
        /// Location of the staged file, for callers that do not want to handle the stream.
        /// </summary>
        public string StagedFileLocation { get; internal set; }

        /// <summary>
        /// This holds the headers of the HTTP response.
        /// </summary>
        public HttpResponseHeaders ResponseHeaders { get; internal set; }

        /// <summary>
        /// This represents a collection of HTTP content headers defined in RFC 2616.
        /// </summary>
        public HttpContentHeaders ResponseContentHeaders { get; internal set; }

        /// <summary>
        /// Holds the HTTP status as a number instead of the HttpStatusCode enum.
        /// </summary>
        public int HttpStatusCode { get; internal set; }
        
        public string ErrorMessage { get; internal set; }
    }
}
