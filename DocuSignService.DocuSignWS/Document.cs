namespace DocuSignService.DocuSignWS {
    
    
    /// <summary>
    /// A document carried in an envelope or template: its bytes, name and extension, and the named fields that come back with it.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public class Document {
        
        private string iDField;
        
        private string nameField;
        
        private byte[] pDFBytesField;
        
        private string fileExtensionField;
        
        private DocumentField[] documentFieldsField;
        
        private bool transformPdfFieldsField;
        
        /// <remarks/>
        public string ID {
            get {
                return this.iDField;
            }
            set {
                this.iDField = value;
            }
        }
        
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
        
        /// <remarks/>
        public string FileExtension {
            get {
                return this.fileExtensionField;
            }
            set {
                this.fileExtensionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public DocumentField[] DocumentFields {
            get {
                return this.documentFieldsField;
            }
            set {
                this.documentFieldsField = value;
            }
        }
        
        /// <remarks/>
        public bool TransformPdfFields {
            get {
                return this.transformPdfFieldsField;
            }
            set {
                this.transformPdfFieldsField = value;
            }
        }
    }
}
