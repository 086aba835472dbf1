/*
 * Holds one message row of the purchase-order detail reply as plain strings, with no conversion or
 * checks. XmlSerializer fills it through the public read/write properties, each backed by one
 * private field, and writes them as unqualified elements in declaration order. Unlike BAPIRET2 in
 * the creation service, it has a single CODE where that type has ID and NUMBER, and it has none of
 * PARAMETER, ROW, FIELD or SYSTEM.
 */
namespace Meldanix.SAP.POReference {
    using System.Xml.Serialization;

    /// <summary>
    /// The BAPIRETURN structure as the XI service sends it; element names as in
    /// Meldanix.SAPIntegration.Common.SAPTypes.BAPIRETURN, which RFCDataUtil maps it onto.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public partial class BAPIRETURN {
        
        /// <summary>
        /// Every field stays null until the serializer sets it. A property whose element is missing
        /// from the reply keeps null, and a null property is left out when the row is serialized.
        /// </summary>
        private string tYPEField;
        
        /// <summary>
        /// CODE is the one element this type has where BAPIRET2 has ID and NUMBER. The element name
        /// comes from the property name, so renaming the property would stop the value being read.
        /// </summary>
        private string cODEField;
        
        private string mESSAGEField;
        
        private string lOG_NOField;
        
        private string lOG_MSG_NOField;
        
        /// <summary>
        /// MESSAGE_V1 to MESSAGE_V4 are four separate elements, each kept as text, and nothing here
        /// ties them to MESSAGE.
        /// </summary>
        private string mESSAGE_V1Field;
        
        private string mESSAGE_V2Field;
        
        private string mESSAGE_V3Field;
        
        private string mESSAGE_V4Field;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TYPE {
            // Each accessor only moves the string. The serializer needs both a public getter and a
            // public setter, because it skips a property that has no setter on both read and
            // write.
            get {
                return this.tYPEField;
            }
            set {
                this.tYPEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CODE {
            get {
                return this.cODEField;
            }
            set {
                this.cODEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MESSAGE {
            get {
                return this.mESSAGEField;
            }
            set {
                this.mESSAGEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LOG_NO {
            get {
                return this.lOG_NOField;
            }
            set {
                this.lOG_NOField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LOG_MSG_NO {
            get {
                return this.lOG_MSG_NOField;
            }
            set {
                this.lOG_MSG_NOField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MESSAGE_V1 {
            get {
                return this.mESSAGE_V1Field;
            }
            set {
                this.mESSAGE_V1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MESSAGE_V2 {
            get {
                return this.mESSAGE_V2Field;
            }
            set {
                this.mESSAGE_V2Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MESSAGE_V3 {
            get {
                return this.mESSAGE_V3Field;
            }
            set {
                this.mESSAGE_V3Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MESSAGE_V4 {
            get {
                return this.mESSAGE_V4Field;
            }
            set {
                // Adding a property here adds an element that is both read and written. Because
                // the class is partial, members added in another part of it are also seen by the
                // serializer.
                this.mESSAGE_V4Field = value;
            }
        }
    }
}
