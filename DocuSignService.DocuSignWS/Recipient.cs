namespace DocuSignService.DocuSignWS {
    
    
    /// <summary>
    /// A recipient of an envelope: who signs, in which role and routing order.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public class Recipient {
        
        private string iDField;
        
        private string userNameField;
        
        private string signerNameField;
        
        private string emailField;
        
        private RecipientTypeCode typeField;
        
        private string accessCodeField;
        
        private bool requireIDLookupField;
        
        private ushort routingOrderField;
        
        private bool routingOrderSpecifiedField;
        
        private string roleNameField;
        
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
        public string UserName {
            get {
                return this.userNameField;
            }
            set {
                this.userNameField = value;
            }
        }
        
        /// <remarks/>
        public string SignerName {
            get {
                return this.signerNameField;
            }
            set {
                this.signerNameField = value;
            }
        }
        
        /// <remarks/>
        public string Email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
            }
        }
        
        /// <remarks/>
        public RecipientTypeCode Type {
            get {
                return this.typeField;
            }
            set {
                this.typeField = value;
            }
        }
        
        /// <remarks/>
        public string AccessCode {
            get {
                return this.accessCodeField;
            }
            set {
                this.accessCodeField = value;
            }
        }
        
        /// <remarks/>
        public bool RequireIDLookup {
            get {
                return this.requireIDLookupField;
            }
            set {
                this.requireIDLookupField = value;
            }
        }
        
        /// <remarks/>
        public ushort RoutingOrder {
            get {
                return this.routingOrderField;
            }
            set {
                this.routingOrderField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RoutingOrderSpecified {
            get {
                return this.routingOrderSpecifiedField;
            }
            set {
                this.routingOrderSpecifiedField = value;
            }
        }
        
        /// <remarks/>
        public string RoleName {
            get {
                return this.roleNameField;
            }
            set {
                this.roleNameField = value;
            }
        }
    }
}
