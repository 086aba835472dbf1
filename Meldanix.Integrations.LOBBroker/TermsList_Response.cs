namespace Meldanix.Integrations.LOBBroker {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/TermsListResponse.xsd")]
    [System.Xml.Serialization.XmlRootAttribute("TermsListResponse", Namespace="http://Meldanix.Integrations.LOBBroker/TermsListResponse.xsd", IsNullable=false)]
    public class TermsListResponse {
        
        private TermsListResponseTerms[] termsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Terms")]
        public TermsListResponseTerms[] Terms {
            get {
                return this.termsField;
            }
            set {
                this.termsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/TermsListResponse.xsd")]
    public class TermsListResponseTerms {
        
        private string termsCodeField;
        
        private string descriptionField;
        
        /// <remarks/>
        public string TermsCode {
            get {
                return this.termsCodeField;
            }
            set {
                this.termsCodeField = value;
            }
        }
        
        /// <remarks/>
        public string Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
    }
}
