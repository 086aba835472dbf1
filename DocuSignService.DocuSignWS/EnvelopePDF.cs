namespace DocuSignService.DocuSignWS {
    
    
    /// <summary>
    /// The combined PDF of an envelope.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public class EnvelopePDF {
        
        private string envelopeIDField;
        
        private byte[] pDFBytesField;
        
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
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")]
        public byte[] PDFBytes {
            get {
                return this.pDFBytesField;
            }
            set {
                this.pDFBytesField = value;
            }
        }
    }
}
