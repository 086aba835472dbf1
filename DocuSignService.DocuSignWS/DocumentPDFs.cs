namespace DocuSignService.DocuSignWS {
    
    
    /// <summary>
    /// The PDFs of an envelope's documents.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public class DocumentPDFs {
        
        private string envelopeIdField;
        
        private DocumentPDF[] documentPDFField;
        
        /// <remarks/>
        public string EnvelopeId {
            get {
                return this.envelopeIdField;
            }
            set {
                this.envelopeIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("DocumentPDF")]
        public DocumentPDF[] DocumentPDF {
            get {
                return this.documentPDFField;
            }
            set {
                this.documentPDFField = value;
            }
        }
    }
}
