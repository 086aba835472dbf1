namespace Meldanix.Integrations.LOBBroker {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/APInvoicePostingRequest.xsd")]
    public class OBAPInvoicePostingAdditionalGL {
        
        private string spreadFlagField;
        
        private string amountField;
        
        private string aOCCodeField;
        
        private string accountingUnitField;
        
        private string accountField;
        
        private string subAccountField;
        
        private string debitCreditIndicatorField;
        
        private string taxCodeField;
        
        private string taxJurCodeField;
        
        private string itemTextField;
        
        private string wBSField;
        
        private string networkField;
        
        private string activityField;
        
        private string companyIDField;
        
        private OBAPInvoicePostingAdditionalGLExtensionNode extensionNodeField;
        
        public string SpreadFlag {
            get {
                return this.spreadFlagField;
            }
            set {
                this.spreadFlagField = value;
            }
        }
        
        public string Amount {
            get {
                return this.amountField;
            }
            set {
                this.amountField = value;
            }
        }
        
        public string AOCCode {
            get {
                return this.aOCCodeField;
            }
            set {
                this.aOCCodeField = value;
            }
        }
        
        public string AccountingUnit {
            get {
                return this.accountingUnitField;
            }
            set {
                this.accountingUnitField = value;
            }
        }
        
        public string Account {
            get {
                return this.accountField;
            }
            set {
                this.accountField = value;
            }
        }
        
        public string SubAccount {
            get {
                return this.subAccountField;
            }
            set {
                this.subAccountField = value;
            }
        }
        
        public string DebitCreditIndicator {
            get {
                return this.debitCreditIndicatorField;
            }
            set {
                this.debitCreditIndicatorField = value;
            }
        }
        
        public string TaxCode {
            get {
                return this.taxCodeField;
            }
            set {
                this.taxCodeField = value;
            }
        }
        
        public string TaxJurCode {
            get {
                return this.taxJurCodeField;
            }
            set {
                this.taxJurCodeField = value;
            }
        }
        
        public string ItemText {
            get {
                return this.itemTextField;
            }
            set {
                this.itemTextField = value;
            }
        }
        
        public string WBS {
            get {
                return this.wBSField;
            }
            set {
                this.wBSField = value;
            }
        }
        
        public string Network {
            get {
                return this.networkField;
            }
            set {
                this.networkField = value;
            }
        }
        
        public string Activity {
            get {
                return this.activityField;
            }
            set {
                this.activityField = value;
            }
        }
        
        public string CompanyID {
            get {
                return this.companyIDField;
            }
            set {
                this.companyIDField = value;
            }
        }
        
        public OBAPInvoicePostingAdditionalGLExtensionNode ExtensionNode {
            get {
                return this.extensionNodeField;
            }
            set {
                this.extensionNodeField = value;
            }
        }
    }
}
