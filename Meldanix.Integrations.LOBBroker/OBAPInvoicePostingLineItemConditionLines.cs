namespace Meldanix.Integrations.LOBBroker {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/APInvoicePostingRequest.xsd")]
    public class OBAPInvoicePostingLineItemConditionLines {
        
        private string conditionNumberField;
        
        private string lineNumberField;
        
        private string itemNumberField;
        
        private string conditionStepNumberField;
        
        private string vendorNumberField;
        
        private string voucherIDField;
        
        private string pONumberField;
        
        private string baseValueField;
        
        private string calculationTypeField;
        
        private string conditionRateField;
        
        private string conditionTypeField;
        
        private string conditionUnitField;
        
        private string currencyField;
        
        private string pricingUnitField;
        
        private object extensionNodeField;
        
        public string ConditionNumber {
            get {
                return this.conditionNumberField;
            }
            set {
                this.conditionNumberField = value;
            }
        }
        
        public string LineNumber {
            get {
                return this.lineNumberField;
            }
            set {
                this.lineNumberField = value;
            }
        }
        
        public string ItemNumber {
            get {
                return this.itemNumberField;
            }
            set {
                this.itemNumberField = value;
            }
        }
        
        public string ConditionStepNumber {
            get {
                return this.conditionStepNumberField;
            }
            set {
                this.conditionStepNumberField = value;
            }
        }
        
        public string VendorNumber {
            get {
                return this.vendorNumberField;
            }
            set {
                this.vendorNumberField = value;
            }
        }
        
        public string VoucherID {
            get {
                return this.voucherIDField;
            }
            set {
                this.voucherIDField = value;
            }
        }
        
        public string PONumber {
            get {
                return this.pONumberField;
            }
            set {
                this.pONumberField = value;
            }
        }
        
        public string BaseValue {
            get {
                return this.baseValueField;
            }
            set {
                this.baseValueField = value;
            }
        }
        
        public string CalculationType {
            get {
                return this.calculationTypeField;
            }
            set {
                this.calculationTypeField = value;
            }
        }
        
        public string ConditionRate {
            get {
                return this.conditionRateField;
            }
            set {
                this.conditionRateField = value;
            }
        }
        
        public string ConditionType {
            get {
                return this.conditionTypeField;
            }
            set {
                this.conditionTypeField = value;
            }
        }
        
        public string ConditionUnit {
            get {
                return this.conditionUnitField;
            }
            set {
                this.conditionUnitField = value;
            }
        }
        
        public string Currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
            }
        }
        
        public string PricingUnit {
            get {
                return this.pricingUnitField;
            }
            set {
                this.pricingUnitField = value;
            }
        }

        public object ExtensionNode {
            get {
                return this.extensionNodeField;
            }
            set {
                this.extensionNodeField = value;
            }
        }
    }
}
