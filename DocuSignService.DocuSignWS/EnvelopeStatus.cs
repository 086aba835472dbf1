namespace DocuSignService.DocuSignWS {
    
    
    /// <summary>
    /// The state of an envelope as the service reports it: its id, when it was created, its status and each recipient's status.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public class EnvelopeStatus {
        
        private RecipientStatus[] recipientStatusesField;
        
        private string envelopeIDField;
        
        private EnvelopeStatusCode statusField;
        
        private System.DateTime createdField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public RecipientStatus[] RecipientStatuses {
            get {
                return this.recipientStatusesField;
            }
            set {
                this.recipientStatusesField = value;
            }
        }
        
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
        public System.DateTime Created {
            get {
                return this.createdField;
            }
            set {
                this.createdField = value;
            }
        }
    }
}
