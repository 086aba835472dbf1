namespace Meldanix.Integrations.LOBBroker {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/PONumberOpenListResponse.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://Meldanix.Integrations.LOBBroker/PONumberOpenListResponse.xsd", IsNullable=false)]
    public class PONumberOpenListResponse {
        
        private PONumberOpenListResponsePOs[] pOsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("POs")]
        public PONumberOpenListResponsePOs[] POs {
            get {
                return this.pOsField;
            }
            set {
                this.pOsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/PONumberOpenListResponse.xsd")]
    public class PONumberOpenListResponsePOs {
        
        private string companyIDField;
        
        private string pONumberField;
        
        private string pOReleaseNumberField;
        
        private string pOCodeField;
        
        private string vendorNumberField;
        
        private string vendorLocationIDField;
        
        private string vendorAddressTypeField;
        
        private string pODateField;
        
        private string buyerCodeField;
        
        private string requesterField;
        
        /// <remarks/>
        public string CompanyID {
            get {
                return this.companyIDField;
            }
            set {
                this.companyIDField = value;
            }
        }
        
        /// <remarks/>
        public string PONumber {
            get {
                return this.pONumberField;
            }
            set {
                this.pONumberField = value;
            }
        }
        
        /// <remarks/>
        public string POReleaseNumber {
            get {
                return this.pOReleaseNumberField;
            }
            set {
                this.pOReleaseNumberField = value;
            }
        }
        
        /// <remarks/>
        public string POCode {
            get {
                return this.pOCodeField;
            }
            set {
                this.pOCodeField = value;
            }
        }
        
        /// <remarks/>
        public string VendorNumber {
            get {
                return this.vendorNumberField;
            }
            set {
                this.vendorNumberField = value;
            }
        }
        
        /// <remarks/>
        public string VendorLocationID {
            get {
                return this.vendorLocationIDField;
            }
            set {
                this.vendorLocationIDField = value;
            }
        }
        
        /// <remarks/>
        public string VendorAddressType {
            get {
                return this.vendorAddressTypeField;
            }
            set {
                this.vendorAddressTypeField = value;
            }
        }
        
        /// <remarks/>
        public string PODate {
            get {
                return this.pODateField;
            }
            set {
                this.pODateField = value;
            }
        }
        
        /// <remarks/>
        public string BuyerCode {
            get {
                return this.buyerCodeField;
            }
            set {
                this.buyerCodeField = value;
            }
        }
        
        /// <remarks/>
        public string Requester {
            get {
                return this.requesterField;
            }
            set {
                this.requesterField = value;
            }
        }
    }
}
