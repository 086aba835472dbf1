using System;
using Meldanix.Types;

namespace Meldanix.Common.Core.WorkView.Models {
    /// <summary>
    /// The mapping XML of a WorkView LOB or WSDL configuration as it travels between the repository
    /// client and server: the XML base64 encoded, and whether it was changed since it was loaded
    /// (only then does the server rewrite the stored blob).
    /// </summary>
    public class MappingXmlModel {
        /// <summary>The name of the element the model travels in.</summary>
        public const string NAME = "MappingXml";

        private const string XmlName = "Xml";
        private const string XmlChangedName = "XmlChanged";

        /// <summary>The mapping XML, base64 encoded.</summary>
        public string Xml { get; set; }

        public bool XmlChanged { get; set; }

        public Element ToElement() {
            var element = new Element(NAME);
            element[XmlName] = Xml;
            element[XmlChangedName] = XmlChanged;
            return element;
        }

        /// <summary>Reads the model from its element; a missing element gives an empty, unchanged model.</summary>
        public static MappingXmlModel CreateFromElement(Element element) {
            var model = new MappingXmlModel();
            if (element != null) {
                model.Xml = element.GetRequestProperty(XmlName, (string)null);
                model.XmlChanged = element.GetRequestProperty(XmlChangedName, false);
            }
            return model;
        }
    }
}
