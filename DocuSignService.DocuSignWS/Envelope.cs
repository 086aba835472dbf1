namespace DocuSignService.DocuSignWS {
    
    
    /// <summary>
    /// An envelope: the documents, recipients and tabs sent together for signing, with its subject, e-mail text and notification settings.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public class Envelope {
        
        private string accountIdField;
        
        private Document[] documentsField;
        
        private Recipient[] recipientsField;
        
        private Tab[] tabsField;
        
        private string subjectField;
        
        private string emailBlurbField;
        
        private Notification notificationField;
        
        private bool enableWetSignField;
        
        /// <remarks/>
        public string AccountId {
            get {
                return this.accountIdField;
            }
            set {
                this.accountIdField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Document[] Documents {
            get {
                return this.documentsField;
            }
            set {
                this.documentsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Recipient[] Recipients {
            get {
                return this.recipientsField;
            }
            set {
                this.recipientsField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute(IsNullable=false)]
        public Tab[] Tabs {
            get {
                return this.tabsField;
            }
            set {
                this.tabsField = value;
            }
        }
        
        /// <remarks/>
        public string Subject {
            get {
                return this.subjectField;
            }
            set {
                this.subjectField = value;
            }
        }
        
        /// <remarks/>
        public string EmailBlurb {
            get {
                return this.emailBlurbField;
            }
            set {
                this.emailBlurbField = value;
            }
        }
        
        /// <remarks/>
        public Notification Notification {
            get {
                return this.notificationField;
            }
            set {
                this.notificationField = value;
            }
        }
        
        /// <remarks/>
        public bool EnableWetSign {
            get {
                return this.enableWetSignField;
            }
            set {
                this.enableWetSignField = value;
            }
        }
    }
}
