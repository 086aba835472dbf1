using System;
using System.IO;
using System.Reflection;

namespace Meldanix.Common.Core.Html
{
    /// <summary>
    /// A resource (script, style sheet, image, document) that an HTML page served by the server
    /// refers to: its identifier, content type, caching and its content, either a stream or a
    /// resource embedded in an assembly. The resource owns its stream and disposes it.
    /// </summary>
    public class HtmlResource : IDisposable
    {
        private readonly Assembly _assembly;
        private Stream _stream;

        public HtmlResource(string identifier, string contentType, bool allowCaching, DateTime? expires, string fileName, Stream stream)
        {
            Identifier = identifier;
            ContentType = contentType;
            AllowCaching = allowCaching;
            Expires = expires;
            FileName = fileName;
            _stream = stream;
        }

        /// <summary>
        /// A resource embedded in <paramref name="assembly"/> under <paramref name="resourceName"/>,
        /// which is also its identifier; the content type follows the name's extension.
        /// </summary>
        public HtmlResource(Assembly assembly, string resourceName, bool allowCaching)
            : this(resourceName, GetContentTypeFromName(resourceName), allowCaching, null, null, null)
        {
            _assembly = assembly;
        }

        public string Identifier { get; private set; }

        public string ContentType { get; private set; }

        public bool AllowCaching { get; private set; }

        /// <summary>When a cached copy expires; null when no time is given.</summary>
        public DateTime? Expires { get; private set; }

        /// <summary>The file name to send the resource under; null when none is given.</summary>
        public string FileName { get; private set; }

        /// <summary>
        /// The resource's content; for an embedded resource, a new stream of it on each call
        /// (null when the assembly does not hold it).
        /// </summary>
        public Stream GetStream()
        {
            if (_assembly != null)
            {
                return _assembly.GetManifestResourceStream(Identifier);
            }
            return _stream;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _stream != null)
            {
                _stream.Dispose();
                _stream = null;
            }
        }

        private static string GetContentTypeFromName(string name)
        {
            switch ((Path.GetExtension(name ?? string.Empty) ?? string.Empty).ToLowerInvariant())
            {
                case ".js":
                    return "text/javascript";
                case ".css":
                    return "text/css";
                case ".htm":
                case ".html":
                    return "text/html";
                case ".png":
                    return "image/png";
                case ".gif":
                    return "image/gif";
                case ".jpg":
                case ".jpeg":
                    return "image/jpeg";
                default:
                    return "application/octet-stream";
            }
        }
    }
}
