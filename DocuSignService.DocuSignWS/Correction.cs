namespace DocuSignService.DocuSignWS {
    
    
    /// <summary>
    /// A correction of a sent envelope: the recipients to change or to send the notification to again.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public class Correction {
        
        private string envelopeIDField;
        
        private RecipientCorrection[] recipientCorrectionsField;
        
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
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public RecipientCorrection[] RecipientCorrections {
            get {
                return this.recipientCorrectionsField;
            }
            set {
                this.recipientCorrectionsField = value;
            }
        }
    }
}
