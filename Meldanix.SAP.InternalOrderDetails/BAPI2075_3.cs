/*
 * Holds the three string values of one row for XmlSerializer, with each property reading or
 * writing its own private field and doing no checking or conversion, so every value stays the raw
 * text of its element.
 */
namespace Meldanix.SAP.InternalOrderDetails {
    using System.Xml.Serialization;

    /// <summary>
    /// The BAPI2075_3 structure as the XI service sends it; element names as in
    /// Meldanix.SAPIntegration.Common.SAPTypes.BAPI2075_3, which RFCDataUtil maps it onto.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public partial class BAPI2075_3 {
        
        /// <summary>
        /// Each backing field stays null until the serializer finds the matching element or a
        /// caller sets the property, so an element absent from the response leaves its field null.
        /// </summary>
        private string sYS_STATUSField;
        
        private string sY_ST_TEXTField;
        
        private string sY_ST_DSCRField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SYS_STATUS {
            // The getter returns the stored reference as it is, and a null value makes
            // XmlSerializer leave the element out when writing.
            get {
                return this.sYS_STATUSField;
            }
            set {
                this.sYS_STATUSField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SY_ST_TEXT {
            get {
                return this.sY_ST_TEXTField;
            }
            set {
                this.sY_ST_TEXTField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SY_ST_DSCR {
            get {
                return this.sY_ST_DSCRField;
            }
            set {
                this.sY_ST_DSCRField = value;
            }
        }
    }
}
