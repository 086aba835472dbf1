namespace DocuSignService.DocuSignWS {
    
    
    /// <summary>
    /// The reply to voiding an envelope.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public class VoidEnvelopeStatus {
        
        private bool voidSuccessField;
        
        /// <remarks/>
        public bool VoidSuccess {
            get {
                return this.voidSuccessField;
            }
            set {
                this.voidSuccessField = value;
            }
        }
    }
}
