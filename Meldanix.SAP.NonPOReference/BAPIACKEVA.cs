/*
 * Holds one row of the BAPIACKEVA table that the non-PO invoice service sends and returns, as
 * plain properties that XmlSerializer reads and writes as unqualified child elements. The seven
 * string members are left out of the XML when null. The two decimals have no Specified companion,
 * so they are always written, as 0 if never set. Rows of this type travel in the VALUEFIELD array
 * of MI_NONPOInvoice_osService.
 */
namespace Meldanix.SAP.NonPOReference {
    using System.Xml.Serialization;

    /// <summary>
    /// The BAPIACKEVA structure as the XI service sends it; element names as in
    /// Meldanix.SAPIntegration.Common.SAPTypes.BAPIACKEVA, which RFCDataUtil maps it onto.
    /// </summary>
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public partial class BAPIACKEVA {
        
        /// <summary>
        /// Kept as a string, so the value passes through with no numeric parsing or reformatting.
        /// </summary>
        private string iTEMNO_ACCField;
        
        private string fIELDNAMEField;
        
        private string cURR_TYPEField;
        
        private string cURRENCYField;
        
        private string cURRENCY_ISOField;
        
        /// <summary>
        /// Decimal keeps amounts exact in base ten. XmlSerializer writes it in invariant form with
        /// a dot separator and no grouping, so 1234.5 goes out as 1234.5.
        /// </summary>
        private decimal aMT_VALCOMField;
        
        private string bASE_UOMField;
        
        private string bASE_UOM_ISOField;
        
        /// <summary>
        /// Like AMT_VALCOM, a row built without a quantity still sends the element, with the value
        /// 0.
        /// </summary>
        private decimal qUA_VALCOMField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ITEMNO_ACC {
            // Returns null when the reply had no ITEMNO_ACC element, because the serializer then
            // never calls the setter.
            get {
                return this.iTEMNO_ACCField;
            }
            set {
                // Stores the value as given, with no trimming, length check or validation.
                this.iTEMNO_ACCField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FIELDNAME {
            get {
                return this.fIELDNAMEField;
            }
            set {
                this.fIELDNAMEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CURR_TYPE {
            get {
                return this.cURR_TYPEField;
            }
            set {
                this.cURR_TYPEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CURRENCY {
            get {
                return this.cURRENCYField;
            }
            set {
                this.cURRENCYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CURRENCY_ISO {
            get {
                return this.cURRENCY_ISOField;
            }
            set {
                this.cURRENCY_ISOField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal AMT_VALCOM {
            get {
                // Cannot tell an absent element from a real zero, since a missing AMT_VALCOM
                // leaves the field at 0.
                return this.aMT_VALCOMField;
            }
            set {
                this.aMT_VALCOMField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BASE_UOM {
            // BASE_UOM and BASE_UOM_ISO are independent strings, and nothing here keeps them
            // consistent with each other.
            get {
                return this.bASE_UOMField;
            }
            set {
                this.bASE_UOMField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BASE_UOM_ISO {
            get {
                return this.bASE_UOM_ISOField;
            }
            set {
                this.bASE_UOM_ISOField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal QUA_VALCOM {
            get {
                // Returns 0 both for an explicit zero and for a reply without QUA_VALCOM.
                return this.qUA_VALCOMField;
            }
            set {
                this.qUA_VALCOMField = value;
            }
        }
    }
}
