/*
 * Carries the five string values of one row for XmlSerializer, with each property simply reading
 * or writing its own private field, so whatever text the service sends passes through unchanged
 * and nothing is trimmed, padded or validated.
 */
namespace Meldanix.SAP.InternalOrderDetails {
    using System.Xml.Serialization;

    /// <summary>
    /// The BAPI2075_4 structure as the XI service sends it; element names as in
    /// Meldanix.SAPIntegration.Common.SAPTypes.BAPI2075_4, which RFCDataUtil maps it onto.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public partial class BAPI2075_4 {
        
        /// <summary>
        /// Each field starts null and is set only when its element appears in the response or a
        /// caller assigns it, so consumers have to expect null for any of the five.
        /// </summary>
        private string sTAT_PROFField;
        
        private string uSR_STATUSField;
        
        private string uS_ST_NUMBField;
        
        private string uS_ST_TEXTField;
        
        private string uS_ST_DSCRField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string STAT_PROF {
            // With the unqualified element form, the serializer reads and writes these child
            // elements without the urn:sap-com namespace, while the type itself belongs to it;
            // changing the Form setting changes which elements the serializer will match.
            get {
                return this.sTAT_PROFField;
            }
            set {
                this.sTAT_PROFField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string USR_STATUS {
            get {
                return this.uSR_STATUSField;
            }
            set {
                this.uSR_STATUSField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string US_ST_NUMB {
            get {
                return this.uS_ST_NUMBField;
            }
            set {
                this.uS_ST_NUMBField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string US_ST_TEXT {
            get {
                return this.uS_ST_TEXTField;
            }
            set {
                this.uS_ST_TEXTField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string US_ST_DSCR {
            get {
                return this.uS_ST_DSCRField;
            }
            set {
                this.uS_ST_DSCRField = value;
            }
        }
    }
}
