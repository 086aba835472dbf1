namespace Meldanix.Integrations.LOBBroker {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/VendorListResponse.xsd")]
    public class VendorListResponseVendorVendorLocationPhoneNumber {
        
        private string phoneNumberTypeField;
        
        private string phoneNumberField;
        
        /// <remarks/>
        public string PhoneNumberType {
            get {
                return this.phoneNumberTypeField;
            }
            set {
                this.phoneNumberTypeField = value;
            }
        }
        
        /// <remarks/>
        public string PhoneNumber {
            get {
                return this.phoneNumberField;
            }
            set {
                this.phoneNumberField = value;
            }
        }
    }
}
