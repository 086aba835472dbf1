namespace DocuSignService.DocuSignWS {
    
    
    /// <summary>
    /// An envelope's status and when it was reached.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public class EnvelopeStatusChange {
        
        private string envelopeIDField;
        
        private EnvelopeStatusCode statusField;
        
        private System.DateTime statusChangedField;
        
        /// <remarks/>
        public string EnvelopeID {
            get {
                return this.envelopeIDField;
            }
            set {
                this.envelopeIDField = value;
            }
        }
        
        /// <remarks/>
        public EnvelopeStatusCode Status {
            get {
                return this.statusField;
            }
            set {
                this.statusField = value;
            }
        }
        
        /// <remarks/>
        public System.DateTime StatusChanged {
            get {
                return this.statusChangedField;
            }
            set {
                this.statusChangedField = value;
            }
        }
    }
}
