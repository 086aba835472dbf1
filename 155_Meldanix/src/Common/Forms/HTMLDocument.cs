using System.IO;
using System.Text;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// An HTML form or page read from a stream, parsed into an HtmlAgilityPack document.
    /// </summary>
    public class HTMLDocument
    {
        /// <summary>
        /// Reads the whole stream with the given encoding; the document's own charset
        /// declaration does not change it.
        /// </summary>
        public HTMLDocument(Stream stream, Encoding encoding)
        {
            Document = new HtmlAgilityPack.HtmlDocument();
            Document.Load(stream, encoding);
        }

        /// <summary>
        /// The parsed document.
        /// </summary>
        public HtmlAgilityPack.HtmlDocument Document { get; private set; }
    }
}
