namespace Meldanix.SAP.InternalOrderDetails {
    using System.Xml.Serialization;

    /// <summary>
    /// The BAPI2075_5 structure as the XI service sends it; element names as in
    /// Meldanix.SAPIntegration.Common.SAPTypes.BAPI2075_5, which RFCDataUtil maps it onto.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public partial class BAPI2075_5 {
        
        private string tRANSField;
        
        private string dESCRIPTField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TRANS {
            get {
                return this.tRANSField;
            }
            set {
                this.tRANSField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DESCRIPT {
            get {
                return this.dESCRIPTField;
            }
            set {
                this.dESCRIPTField = value;
            }
        }
    }
}
