using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Meldanix.Common.Core.FullText {
    /// <summary>
    /// A coordinate file: the OCR text of a paginated document, page by page, each word with its
    /// offset in the document's text ("o") and its bounds ("b": x,y,width,height) under
    /// page/words/w, together with the hash and last-modified date of the document it was taken
    /// from, so the indexer can tell whether the OCR still fits the document.
    /// </summary>
    public class PaginatedDocument {
        private const string HashAttribute = "documentHash";
        private const string LastModifiedAttribute = "lastModified";

        private readonly XDocument _document;

        private PaginatedDocument(XDocument document) {
            _document = document;
        }

        /// <summary>The hash of the document the coordinates were taken from; empty when the file holds none.</summary>
        public string DocumentHash {
            get { return (string)_document.Root.Attribute(HashAttribute) ?? string.Empty; }
            set { _document.Root.SetAttributeValue(HashAttribute, value); }
        }

        /// <summary>The last-modified date of the document the coordinates were taken from; DateTime.MinValue when the file holds none.</summary>
        public DateTime LastModified {
            get {
                string value = (string)_document.Root.Attribute(LastModifiedAttribute);
                return string.IsNullOrEmpty(value) ? DateTime.MinValue : DateTime.Parse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            }
            set { _document.Root.SetAttributeValue(LastModifiedAttribute, value.ToString("o", CultureInfo.InvariantCulture)); }
        }

        /// <summary>Reads a coordinate file.</summary>
        public static PaginatedDocument FromStream(Stream stream) {
            if (stream == null) {
                throw new ArgumentNullException(nameof(stream));
            }
            return new PaginatedDocument(XDocument.Load(stream));
        }

        /// <summary>The coordinate file as a new stream, positioned at its start.</summary>
        public Stream GetStream() {
            var stream = new MemoryStream();
            _document.Save(stream);
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// The document's text to index: its words in offset order, separated by spaces, as
        /// UTF-8 text, so a word's offset in the index is its "o" in the file.
        /// </summary>
        public Stream GetContent() {
            var words = _document.Descendants("page")
                .SelectMany(page => page.Elements("words").Elements("w"))
                .OrderBy(w => (int?)w.Attribute("o") ?? 0)
                .Select(w => w.Value);
            return new MemoryStream(Encoding.UTF8.GetBytes(string.Join(" ", words)));
        }
    }
}
