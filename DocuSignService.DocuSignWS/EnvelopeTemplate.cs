namespace DocuSignService.DocuSignWS {
    
    
    /// <summary>
    /// A template stored on the service: its definition and the envelope it makes.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public class EnvelopeTemplate {
        
        private EnvelopeTemplateDefinition envelopeTemplateDefinitionField;
        
        private Envelope envelopeField;
        
        /// <remarks/>
        public EnvelopeTemplateDefinition EnvelopeTemplateDefinition {
            get {
                return this.envelopeTemplateDefinitionField;
            }
            set {
                this.envelopeTemplateDefinitionField = value;
            }
        }
        
        /// <remarks/>
        public Envelope Envelope {
            get {
                return this.envelopeField;
            }
            set {
                this.envelopeField = value;
            }
        }
    }
}
