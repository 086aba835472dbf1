namespace DocuSignService.DocuSignWS {
    
    
    /// <summary>
    /// Which envelopes of an account a status request asks for.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public class EnvelopeStatusFilter {
        
        private string accountIdField;
        
        private string[] envelopeIdsField;
        
        /// <remarks/>
        public string AccountId {
            get {
                return this.accountIdField;
            }
            set {
                this.accountIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("EnvelopeId", IsNullable=false)]
        public string[] EnvelopeIds {
            get {
                return this.envelopeIdsField;
            }
            set {
                this.envelopeIdsField = value;
            }
        }
    }
}
