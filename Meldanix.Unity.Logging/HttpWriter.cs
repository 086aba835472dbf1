using System;
using System.IO;
using System.Net;

namespace Meldanix.Unity.Logging
{
    /// <summary>
    /// Sends messages by HTTP POST.
    /// </summary>
    internal class HttpWriter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="HttpWriter" /> class.
        /// </summary>
        /// <param name="contentType">Type of the content.</param>
        public HttpWriter(string contentType)
        {
            if (string.IsNullOrEmpty(contentType))
            {
                throw ArgumentExceptions.StringNullOrEmpty("contentType", contentType);
            }

            ContentType = contentType;
        }

        /// <summary>
        /// The Http mime content type
        /// </summary>
        /// <value>
        /// The type of the content - "application/json" or "text/xml"
        /// </value>
        public string ContentType { get; }

        /// <summary>
        /// Gets or sets the diagnostic endpoint.
        /// </summary>
        /// <value>
        /// The diagnostic endpoint.
        /// </value>
        [Obsolete]
        internal static string DiagnosticEndpoint { get; set; } = "http://localhost:8989";

        /// <summary>
        /// Attempts to write the jsonMessage to the receiving application.
        /// </summary>
        /// <param name="jsonMessage">The json message.</param>
        /// <returns>Returns true if the message was sent and a successful response was received; otherwise false.</returns>
        public bool Write(string jsonMessage)
        {
            if (jsonMessage == null)
            {
                throw ArgumentExceptions.ObjectNull("jsonMessage");
            }

            // The endpoint is read on every call, so changing the static property redirects later
            // posts.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(DiagnosticEndpoint);
            request.Method = "POST";
            request.ContentType = ContentType;
            // Each post opens and closes its own connection, so no connection is held between
            // messages.
            request.KeepAlive = false;

            // Any network or protocol failure becomes a false result; logging must not throw into
            // the caller.
            try
            {
                using (StreamWriter writer = new StreamWriter(request.GetRequestStream()))
                {
                    writer.Write(jsonMessage);
                    writer.Flush();
                }

                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    // Only 200 counts as success; other 2xx codes also return false.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        return true;
                    }
                }
            }
            catch
            {
                return false;
            }

            return false;
        }
    }
}
