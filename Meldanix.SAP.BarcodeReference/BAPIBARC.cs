/*
 * An XML-serializable BAPIBARC record in the RFC functions namespace. It has five string
 * properties, each a plain get and set over its own field, serialized as unqualified elements
 * named after the property. Values are stored unchanged with no length or format check, and an
 * element absent from the XML leaves its property null.
 */
namespace Meldanix.SAP.BarcodeReference {
    using System.Xml.Serialization;

    /// <summary>
    /// The BAPIBARC structure as the XI service sends it; element names as in
    /// Meldanix.SAPIntegration.Common.SAPTypes.BAPIBARC, which RFCDataUtil maps it onto.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public partial class BAPIBARC {
        
        /// <summary>
        /// Only the public properties are serialized; XmlSerializer ignores these private backing
        /// fields.
        /// </summary>
        private string bARCODEField;
        
        private string cONTREPField;
        
        private string dOCIDField;
        
        /// <summary>
        /// ARDATE stays a string, so no date parsing or culture applies when it is read.
        /// </summary>
        private string aRDATEField;
        
        private string dOCTYPEField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BARCODE {
            get {
                return this.bARCODEField;
            }
            set {
                this.bARCODEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CONTREP {
            get {
                return this.cONTREPField;
            }
            set {
                this.cONTREPField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DOCID {
            get {
                return this.dOCIDField;
            }
            set {
                this.dOCIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ARDATE {
            get {
                return this.aRDATEField;
            }
            set {
                this.aRDATEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DOCTYPE {
            get {
                return this.dOCTYPEField;
            }
            set {
                this.dOCTYPEField = value;
            }
        }
    }
}
