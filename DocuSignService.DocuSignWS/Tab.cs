namespace DocuSignService.DocuSignWS {
    
    
    /// <summary>
    /// A field placed on a page of a document for one recipient (a signature, initials, a date...).
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public class Tab {
        
        private string documentIDField;
        
        private string recipientIDField;
        
        private string pageNumberField;
        
        private string xPositionField;
        
        private string yPositionField;
        
        private TabTypeCode typeField;
        
        private string tabLabelField;
        
        private int customTabWidthField;
        
        private int customTabHeightField;
        
        /// <remarks/>
        public string DocumentID {
            get {
                return this.documentIDField;
            }
            set {
                this.documentIDField = value;
            }
        }
        
        /// <remarks/>
        public string RecipientID {
            get {
                return this.recipientIDField;
            }
            set {
                this.recipientIDField = value;
            }
        }
        
        /// <remarks/>
        public string PageNumber {
            get {
                return this.pageNumberField;
            }
            set {
                this.pageNumberField = value;
            }
        }
        
        /// <remarks/>
        public string XPosition {
            get {
                return this.xPositionField;
            }
            set {
                this.xPositionField = value;
            }
        }
        
        /// <remarks/>
        public string YPosition {
            get {
                return this.yPositionField;
            }
            set {
                this.yPositionField = value;
            }
        }
        
        /// <remarks/>
        public TabTypeCode Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        public string TabLabel {
            get {
                return this.tabLabelField;
            }
            set {
                this.tabLabelField = value;
            }
        }
        
        /// <remarks/>
        public int CustomTabWidth {
            get {
                return this.customTabWidthField;
            }
            set {
                this.customTabWidthField = value;
            }
        }
        
        /// <remarks/>
        public int CustomTabHeight {
            get {
                return this.customTabHeightField;
            }
            set {
                this.customTabHeightField = value;
            }
        }
    }
}
