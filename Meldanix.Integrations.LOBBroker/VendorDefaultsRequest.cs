namespace Meldanix.Integrations.LOBBroker {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/VendorDefaultsRequest.xsd")]
    [System.Xml.Serialization.XmlRootAttribute("VendorDefaultsRequest", Namespace="http://Meldanix.Integrations.LOBBroker/VendorDefaultsRequest.xsd", IsNullable=false)]
    public class VendorDefaultsRequest {
        
        private string companyIDField;
        
        private string vendorIDField;
        
        private object extensionNodeField;
        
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
        public string VendorID {
            get {
                return this.vendorIDField;
            }
            set {
                this.vendorIDField = value;
            }
        }
        
        /// <remarks/>
        public object ExtensionNode {
            get {
                return this.extensionNodeField;
            }
            set {
                this.extensionNodeField = value;
            }
        }
    }
}
