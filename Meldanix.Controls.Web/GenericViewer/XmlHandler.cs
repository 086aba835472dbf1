using System;
using System.Collections.Generic;

using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Xsl;
using System.Reflection;
using System.Xml.Linq;
using System.Data.SqlClient;
using System.Data;

namespace Meldanix.Controls.Web.GenericViewer
{
    /// <summary>
    /// 
    /// 	XML converter for HTML
    /// 	
    /// </summary>
    public static class XmlHandler
    {
        /// <summary>
        /// Transforms xml via XSL and returns XML/HTML stream
        /// </summary>
        /// <param name="xml">Xml content as bytes</param>
        /// <param name="hasStyleSheet">true if there is an embedded stylesheet on the XML being transformed, false otherwise</param>
        /// <returns>Array of bytes containing the resulting XML/HTML</returns>
        public static byte[] Transform(byte[] xml, out bool hasStyleSheet)
        {
            byte[] streamResultArray = null;

            XmlDocument doc = new XmlDocument();
            using (MemoryStream ms = new MemoryStream(xml))
            {
                // The document is loaded once only to detect a stylesheet instruction and a second
                // time as an XDocument to keep whitespace.
                Meldanix.SecureXmlDocument.SecureLoad(doc, ms);
            }
            hasStyleSheet = hasXsl(doc);
            if (!hasStyleSheet)
            {
                XDocument unformattedDoc = new XDocument();
                using (MemoryStream ms = new MemoryStream(xml))
                {
                    // LoadOptions.PreserveWhitespace maintains original xml formatting.
                    unformattedDoc = XDocument.Load(ms, LoadOptions.PreserveWhitespace);
                }
                xmlInfo formattedXml = reformatXml(unformattedDoc);
                streamResultArray = getBytesAfterApplyingXslt(formattedXml);
            }
            else
            {
                // When the XML carries its own stylesheet the original bytes are returned
                // untouched, so the browser applies it.
                streamResultArray = xml;
            }
            return streamResultArray;
        }

        /// <summary>
        /// Transforms xml via XSL and returns XML/HTML stream
        /// </summary>
        /// <param name="xml">Xml string</param>
        /// <param name="hasStyleSheet">true if there is an embedded stylesheet on the XML being transformed, false otherwise</param>
        /// <returns>Array of bytes containing the resulting XML/HTML</returns>
        public static byte[] Transform(string xml, out bool hasStyleSheet)
        {
            byte[] streamResultArray = null;

            XmlDocument doc = new XmlDocument();
            Meldanix.SecureXmlDocument.SecureLoad(doc, new StringReader(xml));
            hasStyleSheet = hasXsl(doc);
            if (!hasStyleSheet)
            {
                // LoadOptions.PreserveWhitespace maintains original xml formatting.
                XDocument unformattedDoc = XDocument.Load(new StringReader(xml), LoadOptions.PreserveWhitespace);
                xmlInfo formattedXml = reformatXml(unformattedDoc);
                streamResultArray = getBytesAfterApplyingXslt(formattedXml);
            }
            else
            {
                // Unlike the byte overload, this path re-serializes the document, so the output
                // can differ from the input in encoding and formatting.
                XmlDocument newDoc = new XmlDocument();
                Meldanix.SecureXmlDocument.SecureLoad(newDoc, new StringReader(xml));
                using (MemoryStream stream = new MemoryStream())
                {
                    newDoc.Save(stream);
                    streamResultArray = stream.ToArray();
                }
            }
            return streamResultArray;
        }

        /// <summary>
        /// Transforms xml via XSL and returns XML/HTML stream
        /// </summary>
        /// <param name="fmtXml">Struct containing the xml string, root node, and declaration</param>
        /// <returns>Array of bytes containing XML/HTML after applying XSL</returns>
        private static byte[] getBytesAfterApplyingXslt(xmlInfo fmtXml)
        {
            byte[] streamResultArray;
            using (XmlReader xslr = XmlReader.Create(getXslt()))
            using (XmlReader xreader = XmlReader.Create(new StringReader(fmtXml.xml)))
            {
                XsltArgumentList argumentList = new XsltArgumentList();
                // The root name and the declaration are passed separately because the declaration
                // is not part of the XDocument.ToString output.
                argumentList.AddParam("root", "", fmtXml.rootNode);
                // Get the Xml declaration. Default is UTF-16, which is the equivalent of 'Unicode - UTF-16'
                argumentList.AddParam("xmlDeclaration", "", fmtXml.xmlDeclaration);

                XslCompiledTransform xslTransform = new XslCompiledTransform();
                xslTransform.Load(xslr);
                using (var stream = new MemoryStream())
                using (var writer = XmlWriter.Create(stream, xslTransform.OutputSettings))
                {
                    xslTransform.Transform(xreader, argumentList, writer);
                    // The stream is read while the writer is still open; this depends on the
                    // transform flushing the writer when it finishes.
                    streamResultArray = stream.ToArray();
                }
            }
            return streamResultArray;
        }

        /// <summary>
        /// Reformats xml with cdata nodes so that it can be passed to the transformer 
        /// without the cdata nodes being stripped out.
        /// This code is intended to be combined with the XSL xmlToJavascript.xsl so that this 
        /// code encodes the xml so that it can be decoded by xmlToJavascript.xsl when it is
        /// processed by the XmlHandler.
        /// </summary>
        /// <param name="xdoc">Document to reformat</param>
        /// <returns>Struct containing the root node, declaration and reformatted xml</returns>
        private static xmlInfo reformatXml(XDocument xdoc)
        {
            xmlInfo ret = new xmlInfo();

            // A document without a root element throws here, which callers catch as a transform
            // failure.
            ret.rootNode = xdoc.Root.Name.LocalName;
            ret.xmlDeclaration = xdoc.Declaration != null ? xdoc.Declaration.ToString() : "";

            // Move cdata nodes into new element nodes with distinctive names.
            // We will move them back in a later step.
            List<XCData> cdataNodes = xdoc.DescendantNodes().OfType<XCData>().ToList();
            // The nodes are collected into a list first because moving them while enumerating
            // DescendantNodes would change the sequence.
            foreach (XCData cdata in cdataNodes)
            {
                XElement newParent = cdata.Parent;
                XElement tempNode = new XElement("__ob_cdata");
                newParent.Add(tempNode);
                tempNode.Add(cdata);
                // Add attaches a copy because cdata already has a parent, so the original must be
                // removed explicitly.
                cdata.Remove(); // remove from original node's descendants
            }

            // Move any namespace attributes to other attributes in these formats:
            // xmlns = '...'                  changes to __obxmlns = '...'
            // xmlns:<ns_name> = '...'        changes to __obxmlns_<ns_name> = '...'
            List<XAttribute> nsAttributes = xdoc.Descendants().Attributes().Where(a => a.IsNamespaceDeclaration).ToList();
            foreach (XAttribute nsAttribute in nsAttributes)
            {
                XElement parentNode = nsAttribute.Parent;
                // For example, xmlns:a becomes __obxmlns_a and a default xmlns becomes __obxmlns.
                // The original declarations stay, so the names survive as plain attributes.
                string newAttributeName = "__obxmlns" + (nsAttribute.Name.LocalName != "xmlns" ? "_" + nsAttribute.Name.LocalName : "");
                parentNode.SetAttributeValue(newAttributeName, nsAttribute.Value);
            }

            ret.xml = xdoc.ToString();
            return ret;
        }

        /// <summary>
        /// Checks if the passed document has an xml-stylesheet processing instruction.
        /// </summary>
        /// <param name="doc">XML docuement object containing xml to be handled.</param>
        private static bool hasXsl(XmlDocument doc)
        {
            bool xsl = false;

            // Only top-level processing instructions are checked. One nested inside an element is
            // not found.
            XmlProcessingInstruction xmlStylesheet = doc.SelectSingleNode("processing-instruction('xml-stylesheet')") as XmlProcessingInstruction;
            if (xmlStylesheet != null) { xsl = true; }
            return xsl;
        }

        /// <summary>
        /// Returns Xsl stylesheet
        /// </summary>
        /// <returns>Xsl stylesheet stream</returns>
        private static Stream getXslt()
        {
            var assembly = Assembly.GetExecutingAssembly();
            // This returns null if the resource name does not match the embedded path, and
            // XmlReader.Create then throws.
            return assembly.GetManifestResourceStream("Meldanix.Controls.Web.GenericViewer.UtilityControls.Stylesheet.TransformXml.xsl");
        }

        /// <summary>
        /// Struct defining root node and xml string
        /// </summary>
        private struct xmlInfo
        {
            public string rootNode;
            public string xmlDeclaration;
            public string xml;
        }
    }
}
