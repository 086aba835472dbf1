namespace Meldanix.Integrations.LOBBroker {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/POLinesResponse.xsd")]
    public class POLinesResponseDistributionDataGLData {
        
        private POLinesResponseDistributionDataGLDataGLDataElement[] gLDataElementsField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("GLDataElement", IsNullable=false)]
        public POLinesResponseDistributionDataGLDataGLDataElement[] GLDataElements {
            get {
                return this.gLDataElementsField;
            }
            set {
                this.gLDataElementsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/POLinesResponse.xsd")]
    public class POLinesResponseDistributionDataWorkdayAdditionalData {
        
        private POLinesResponseDistributionDataWorkdayAdditionalDataSpendCategory spendCategoryField;
        
        private POLinesResponseDistributionDataWorkdayAdditionalDataTaxApplicability taxApplicabilityField;
        
        private POLinesResponseDistributionDataWorkdayAdditionalDataWorktag[] worktagsField;
        
        /// <remarks/>
        public POLinesResponseDistributionDataWorkdayAdditionalDataSpendCategory SpendCategory {
            get {
                return this.spendCategoryField;
            }
            set {
                this.spendCategoryField = value;
            }
        }
        
        /// <remarks/>
        public POLinesResponseDistributionDataWorkdayAdditionalDataTaxApplicability TaxApplicability {
            get {
                return this.taxApplicabilityField;
            }
            set {
                this.taxApplicabilityField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("Worktag", IsNullable=false)]
        public POLinesResponseDistributionDataWorkdayAdditionalDataWorktag[] Worktags {
            get {
                return this.worktagsField;
            }
            set {
                this.worktagsField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.81.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/POLinesResponse.xsd")]
    public class POLinesResponseConditionData {
        
        private string baseValueField;
        
        private string calculationTypeField;
        
        private string conditionRateField;
        
        private string conditionStepNumberField;
        
        private string conditionTypeField;
        
        private string conditionUnitField;
        
        private string currencyField;
        
        private string itemNumberField;
        
        private string pricingUnitField;
        
        private string vendorNumberField;
        
        private object eRPOutputField;
        
        /// <remarks/>
        public string BaseValue {
            get {
                return this.baseValueField;
            }
            set {
                this.baseValueField = value;
            }
        }
        
        /// <remarks/>
        public string CalculationType {
            get {
                return this.calculationTypeField;
            }
            set {
                this.calculationTypeField = value;
            }
        }
        
        /// <remarks/>
        public string ConditionRate {
            get {
                return this.conditionRateField;
            }
            set {
                this.conditionRateField = value;
            }
        }
        
        /// <remarks/>
        public string ConditionStepNumber {
            get {
                return this.conditionStepNumberField;
            }
            set {
                this.conditionStepNumberField = value;
            }
        }
        
        /// <remarks/>
        public string ConditionType {
            get {
                return this.conditionTypeField;
            }
            set {
                this.conditionTypeField = value;
            }
        }
        
        /// <remarks/>
        public string ConditionUnit {
            get {
                return this.conditionUnitField;
            }
            set {
                this.conditionUnitField = value;
            }
        }
        
        /// <remarks/>
        public string Currency {
            get {
                return this.currencyField;
            }
            set {
                this.currencyField = value;
            }
        }
        
        /// <remarks/>
        public string ItemNumber {
            get {
                return this.itemNumberField;
            }
            set {
                this.itemNumberField = value;
            }
        }
        
        /// <remarks/>
        public string PricingUnit {
            get {
                return this.pricingUnitField;
            }
            set {
                this.pricingUnitField = value;
            }
        }
        
        /// <remarks/>
        public string VendorNumber {
            get {
                return this.vendorNumberField;
            }
            set {
                this.vendorNumberField = value;
            }
        }
        
        /// <remarks/>
        public object ERPOutput {
            get {
                return this.eRPOutputField;
            }
            set {
                this.eRPOutputField = value;
            }
        }
    }
}
