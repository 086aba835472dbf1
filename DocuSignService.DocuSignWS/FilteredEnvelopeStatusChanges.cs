namespace DocuSignService.DocuSignWS {
    
    
    /// <summary>
    /// The envelopes whose status matched a status filter, with when each status was reached.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public class FilteredEnvelopeStatusChanges {
        
        private EnvelopeStatusChange[] envelopeStatusChangesField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public EnvelopeStatusChange[] EnvelopeStatusChanges {
            get {
                return this.envelopeStatusChangesField;
            }
            set {
                this.envelopeStatusChangesField = value;
            }
        }
    }
}
