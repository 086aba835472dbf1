namespace Meldanix.Integrations.LOBBroker {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/CompanyListResponse.xsd")]
    [System.Xml.Serialization.XmlRootAttribute("CompanyListResponse", Namespace="http://Meldanix.Integrations.LOBBroker/CompanyListResponse.xsd", IsNullable=false)]
    public class CompanyListResponse {
        
        private CompanyListResponseCompanies[] companiesField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Companies")]
        public CompanyListResponseCompanies[] Companies {
            get {
                return this.companiesField;
            }
            set {
                this.companiesField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/CompanyListResponse.xsd")]
    public class CompanyListResponseCompanies {
        
        private string companyIDField;
        
        private string companyNameField;
        
        private string vendorGroupField;
        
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
        public string CompanyName {
            get {
                return this.companyNameField;
            }
            set {
                this.companyNameField = value;
            }
        }
        
        /// <remarks/>
        public string VendorGroup {
            get {
                return this.vendorGroupField;
            }
            set {
                this.vendorGroupField = value;
            }
        }
    }
}
