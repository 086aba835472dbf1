namespace DocuSignService.DocuSignWS {
    
    
    /// <summary>
    /// The correction of one recipient, named by its previous user name, e-mail and routing order.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.34234")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.docusign.net/API/3.0")]
    public class RecipientCorrection {
        
        private string previousUserNameField;
        
        private string previousEmailField;
        
        private ushort previousRoutingOrderField;
        
        private bool resendField;
        
        private bool resendSpecifiedField;
        
        /// <remarks/>
        public string PreviousUserName {
            get {
                return this.previousUserNameField;
            }
            set {
                this.previousUserNameField = value;
            }
        }
        
        /// <remarks/>
        public string PreviousEmail {
            get {
                return this.previousEmailField;
            }
            set {
                this.previousEmailField = value;
            }
        }
        
        /// <remarks/>
        public ushort PreviousRoutingOrder {
            get {
                return this.previousRoutingOrderField;
            }
            set {
                this.previousRoutingOrderField = value;
            }
        }
        
        /// <remarks/>
        public bool Resend {
            get {
                return this.resendField;
            }
            set {
                this.resendField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ResendSpecified {
            get {
                return this.resendSpecifiedField;
            }
            set {
                this.resendSpecifiedField = value;
            }
        }
    }
}
