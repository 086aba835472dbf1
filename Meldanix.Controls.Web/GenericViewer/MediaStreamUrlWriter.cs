using System;
using System.Globalization;

namespace Meldanix.Controls.Web.GenericViewer
{
    /// <summary>
    /// Writes the URLs of the media stream services. The HTTP request router takes routes of the
    /// form {provider}/{method}/{handler}, and the media stream provider serves its player under
    /// the View method.
    /// </summary>
    internal sealed class MediaStreamUrlWriter
    {
        private const string Provider = "MediaStream";
        private const string ViewMethod = "View";

        private readonly string _virtualRoot;
        private readonly string _handlerName;

        public MediaStreamUrlWriter(string virtualRoot, string handlerName)
        {
            _virtualRoot = (virtualRoot ?? string.Empty).TrimEnd('/');
            _handlerName = handlerName;
        }

        /// <summary>
        /// The URL of the media stream player for one document; embedded marks a player shown
        /// inside another page (an iframe of the viewer).
        /// </summary>
        public string GetViewUrl(long documentId, bool embedded)
        {
            return String.Format(CultureInfo.InvariantCulture, "{0}/{1}/{2}/{3}?docid={4}&embedded={5}",
                _virtualRoot, Provider, ViewMethod, _handlerName, documentId, embedded ? "true" : "false");
        }
    }
}
