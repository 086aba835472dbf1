namespace DocuSignService.DocuSignWS {
    
    
    /// <summary>
    /// One PDF of a document of an envelope.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public class DocumentPDF {
        
        private string nameField;
        
        private byte[] pDFBytesField;
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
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
