using System.IO;
using System.Text;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// An HTML form or page read from a stream, parsed into an HtmlAgilityPack document.
    /// </summary>
    public class HTMLDocument
    {
        // The fields the server writes into a form for the stored document.
        private const string ItemNumField = "OBProperty_ItemNum";
        private const string DocumentTypeField = "OBDocumentType";
        private const string UUIDField = "OBProperty_UUID";
        private const string AppServerURLField = "OBProperty_AppServerURL";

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
        /// Reads the whole stream with the given encoding; a byte order mark at its start decides
        /// the encoding instead only when detectEncodingFromByteOrderMarks is set.
        /// </summary>
        public HTMLDocument(Stream stream, Encoding encoding, bool detectEncodingFromByteOrderMarks)
        {
            Document = new HtmlAgilityPack.HtmlDocument();
            Document.Load(stream, encoding, detectEncodingFromByteOrderMarks);
        }

        /// <summary>
        /// The parsed document.
        /// </summary>
        public HtmlAgilityPack.HtmlDocument Document { get; private set; }

        /// <summary>The elements with the tag name, in document order (an empty collection when there are none).</summary>
        public HtmlAgilityPack.HtmlNodeCollection GetElements(string tagName)
        {
            var nodes = new HtmlAgilityPack.HtmlNodeCollection(Document.DocumentNode);
            foreach (HtmlAgilityPack.HtmlNode node in Document.DocumentNode.Descendants(tagName))
            {
                nodes.Add(node);
            }
            return nodes;
        }

        /// <summary>Sets the action of every form of the document.</summary>
        public void SetFormAction(string action)
        {
            foreach (HtmlAgilityPack.HtmlNode form in GetElements("form"))
            {
                form.SetAttributeValue("action", action);
            }
        }

        /// <summary>Sets the target of every form of the document.</summary>
        public void SetFormTarget(string target)
        {
            foreach (HtmlAgilityPack.HtmlNode form in GetElements("form"))
            {
                form.SetAttributeValue("target", target);
            }
        }

        /// <summary>Writes the stored document's ID into the item number field (OBProperty_ItemNum).</summary>
        public void SetFormDocumentID(long documentID)
        {
            setField(ItemNumField, documentID.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>Empties the item number field, for a form that is to become a new document.</summary>
        public void ClearDocumentID()
        {
            foreach (HtmlAgilityPack.HtmlNode input in namedInputs(ItemNumField))
            {
                input.SetAttributeValue("value", string.Empty);
            }
        }

        /// <summary>Writes the document type's ID into the document type field (OBDocumentType).</summary>
        public void SetFormDocumentType(long documentTypeID)
        {
            setField(DocumentTypeField, documentTypeID.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Writes the key of the keyword values the form was filled with (OBProperty_UUID); a later
        /// post is checked against them under this key.
        /// </summary>
        public void SetFormUUID(string uuid)
        {
            setField(UUIDField, uuid);
        }

        /// <summary>Writes the application server's URL for the form's scripts (OBProperty_AppServerURL).</summary>
        public void SetApplicationServerURL(string url)
        {
            setField(AppServerURLField, url);
        }

        /// <summary>Writes the document to the stream in the encoding and moves the stream back to its start.</summary>
        public void SaveToStream(Stream stream, Encoding encoding)
        {
            Document.Save(stream, encoding);
            if (stream.CanSeek)
            {
                stream.Seek(0, SeekOrigin.Begin);
            }
        }

        private System.Collections.Generic.List<HtmlAgilityPack.HtmlNode> namedInputs(string name)
        {
            var inputs = new System.Collections.Generic.List<HtmlAgilityPack.HtmlNode>();
            foreach (HtmlAgilityPack.HtmlNode input in Document.DocumentNode.Descendants("input"))
            {
                if (string.Equals(input.GetAttributeValue("name", string.Empty), name, System.StringComparison.OrdinalIgnoreCase))
                {
                    inputs.Add(input);
                }
            }
            return inputs;
        }

        /// <summary>
        /// Sets the value of the inputs with the name; a form with none gets it as a hidden input.
        /// </summary>
        private void setField(string name, string value)
        {
            var inputs = namedInputs(name);
            foreach (HtmlAgilityPack.HtmlNode input in inputs)
            {
                input.SetAttributeValue("value", value ?? string.Empty);
            }
            if (inputs.Count > 0)
            {
                return;
            }
            foreach (HtmlAgilityPack.HtmlNode form in GetElements("form"))
            {
                HtmlAgilityPack.HtmlNode hidden = Document.CreateElement("input");
                hidden.SetAttributeValue("type", "hidden");
                hidden.SetAttributeValue("name", name);
                hidden.SetAttributeValue("value", value ?? string.Empty);
                form.AppendChild(hidden);
            }
        }
    }
}
