using System.IO;
using System.Xml;

namespace Meldanix.Authentication.ADFS
{
    /// <summary>
    /// An xml wrapper for a soap envelope.
    /// </summary>
    internal class SoapEnvelope : XmlDocument
    {
        private XmlNamespaceManager _nsMgr;

        /// <summary>
        /// Initializes a new instance of the <see cref="SoapEnvelope"/> class with a stream containing xml content.
        /// </summary>
        /// <param name="s">A <see cref="Stream"/> object containing valid well-formed Xml.</param>
        public SoapEnvelope(Stream s)
        {
            // No external resources are fetched while loading, and any DTD is skipped rather than
            // rejected.
            this.XmlResolver = null;
            // Callers pass streams that were just written or read, so loading starts from the
            // beginning.
            s.Position = 0;
            XmlTextReader xtr = new XmlTextReader(s);
            xtr.DtdProcessing = DtdProcessing.Ignore;
            base.Load(xtr);
            _nsMgr = new XmlNamespaceManager(this.NameTable);
            // The soap prefix is bound to the SOAP 1.1 envelope namespace, so SOAP 1.2 envelopes
            // do not match these paths.
            _nsMgr.AddNamespace("soap", "http://schemas.xmlsoap.org/soap/envelope/");
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SoapEnvelope"/> class.
        /// </summary>
        public SoapEnvelope()
        {
            this.XmlResolver = null;
            _nsMgr = new XmlNamespaceManager(this.NameTable);
            _nsMgr.AddNamespace("soap", "http://schemas.xmlsoap.org/soap/envelope/");
        }

        /// <summary>
        /// Adds a value to the Soap envelope header.
        /// </summary>
        /// <param name="name">The name of the header, i.e. &lt;name&gt;.</param>
        /// <param name="text">The text to use in the header, i.e. &lt;name&gt;"text"&lt;/name&gt;.</param>
        public void AddHeaderValue(string name, string text)
        {
            XmlDocument xDoc = this as XmlDocument;
            var soapHeader = xDoc.SelectSingleNode("/soap:Envelope/soap:Header", _nsMgr);
            if (soapHeader == null)
            {
                // A missing Header is inserted before Body. If Body is also missing, InsertBefore
                // with a null reference appends the header at the end.
                soapHeader = xDoc.CreateElement("soap", "Header", "http://schemas.xmlsoap.org/soap/envelope/");
                var soapBody = xDoc.SelectSingleNode("/soap:Envelope/soap:Body", _nsMgr);
                xDoc.SelectSingleNode("/soap:Envelope", _nsMgr).InsertBefore(soapHeader, soapBody);
            }

            // The header element is created without a namespace, which is what the unprefixed path
            // in GetHeaderValue expects.
            XmlElement addedXmlElement = xDoc.CreateElement(name);
            addedXmlElement.InnerText = text;
            soapHeader.AppendChild(addedXmlElement);
        }

        /// <summary>
        /// Searches for a value stored in the header.
        /// </summary>
        /// <param name="name">The name of the header item to obtain, i.e. &lt;name&gt;.</param>
        /// <returns>The header item value.</returns>
        /// <example>GetHeaderValue("BootstrapToken")</example>
        public string GetHeaderValue(string name)
        {
            // The unprefixed name in the path matches only header children that have no namespace.
            var node = this.SelectSingleNode(string.Format("/soap:Envelope/soap:Header/{0}", name), _nsMgr);
            if (node == null) { return null; }
            return node.InnerText;
        }

        /// <summary>
        /// Write the overall soap message back to a stream.  Used to pass the message to the next handler in the soap
        /// pipeline.
        /// </summary>
        /// <param name="stream">A Stream object to write the soap data to.</param>
        public void Write(Stream stream)
        {
            // Rewinds but does not truncate, so callers must clear the stream first. Only the root
            // element is written, which drops any XML declaration.
            stream.Position = 0;
            StreamWriter sw = new StreamWriter(stream);
            sw.WriteLine(this.DocumentElement.OuterXml);
            sw.Flush();
        }

        /// <summary>
        /// Gets the XML contained in the &lt;soap:Body&gt; element of the current request envelope content.
        /// </summary>
        public string Body
        {
            get
            {
                return this.SelectSingleNode("/soap:Envelope/soap:Body", _nsMgr).InnerXml;
            }
        }

        /// <summary>
        /// Gets the value of the specified child element of the &lt;soap:Body&gt; element of the current request envelope content.
        /// </summary>
        /// <param name="element">The name of the element whose value you want to retrieve.</param>
        /// <returns>The InnerText of the specified element.</returns>
        public string GetBodyElement(string element)
        {
            string result = string.Empty;
            var soapBody = this.SelectSingleNode("/soap:Envelope/soap:Body", _nsMgr) as XmlElement;
            if (soapBody != null)
            {
                // Searches all descendants of Body, not only direct children. Only the first match
                // is used, and a missing element gives an empty string.
                var nodeList = soapBody.GetElementsByTagName(element);
                if (nodeList.Count > 0)
                {
                    result = nodeList[0].InnerText;
                }
            }
            return result;
        }

        /// <summary>
        /// Sets a child element of the &lt;soap:Body&gt; element to a new value.
        /// </summary>
        /// <param name="element">The child element of the &lt;soap:Body&gt; element whose value you want to change.</param>
        /// <param name="val">The new value to set.</param>
        public void SetBodyElement(string element, string val)
        {
            var soapBody = this.SelectSingleNode("/soap:Envelope/soap:Body", _nsMgr) as XmlElement;
            if (soapBody != null)
            {
                // Only the first matching descendant changes. A missing element or Body leaves the
                // document unchanged.
                var nodeList = soapBody.GetElementsByTagName(element);
                if (nodeList.Count > 0)
                {
                    nodeList[0].InnerText = val;
                }
            }
        }
    }
}
