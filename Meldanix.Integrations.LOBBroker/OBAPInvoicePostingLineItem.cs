namespace Meldanix.Integrations.LOBBroker {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/APInvoicePostingRequest.xsd")]
    public class OBAPInvoicePostingLineItem {
        
        private string voucherLineItemNoField;
        
        private string voucherNoField;
        
        private string pOCompanyIDField;
        
        private string pONumberField;
        
        private string pOReleaseNoField;
        
        private string pOLineItemNoField;
        
        private string goodsReceiptNoField;
        
        private string goodsReceiptYearField;
        
        private string goodsReceiptLineNoField;
        
        private string fiscalYearField;

        private string itemTextField;

        private string extendedAmountField;
        
        private string itemQuantityField;
        
        private string unitAmountField;
        
        private string deliveryCostsField;
        
        private string unitofMeasureField;
        
        private string extendedPriceField;
        
        private string accountField;
        
        private string transactionCurrencyCodeField;
        
        private string lineTypeField;
        
        private string flag1099Field;
        
        private string taxableFlagField;
        
        private string taxCodeField;
        
        private string taxJurCodeField;
        
        private string vATTaxCodeField;
        
        private string vendorIDField;
        
        private string vendorLocationField;
        
        private string costCenterField;
        
        private string profitCenterField;
        
        private string activityIDField;
        
        private string networkField;
        
        private string projectIDField;
        
        private string maxDistributionLinesField;
        
        private string totalDistributionsField;
        
        private string debitCreditIndicatorField;
        
        private string pOConditionTypeField;
        
        private string pOConditionVendorField;
        
        private string internalOrderField;
        
        private string prUnitOfMeasureField;
        
        private string assetNumberField;
        
        private string assetSubNumberField;
        
        private string transactionTypeField;
        
        private string accountTypeField;
        
        private string plantField;
        
        private string tradingPartnerField;
        
        private string assignmentNumberField;
        
        private OBAPInvoicePostingLineItemCopaCriteria[] copaCriteriumField;
        
        private OBAPInvoicePostingLineItemDistributionLines[] distributionLinesField;
        
        private OBAPInvoicePostingLineItemConditionLines[] conditionLinesField;
        
        private object extensionNodeField;
        
        public string VoucherLineItemNo {
            get {
                return this.voucherLineItemNoField;
            }
            set {
                this.voucherLineItemNoField = value;
            }
        }
        
        public string VoucherNo {
            get {
                return this.voucherNoField;
            }
            set {
                this.voucherNoField = value;
            }
        }
        
        public string POCompanyID {
            get {
                return this.pOCompanyIDField;
            }
            set {
                this.pOCompanyIDField = value;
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
        
        public string POReleaseNo {
            get {
                return this.pOReleaseNoField;
            }
            set {
                this.pOReleaseNoField = value;
            }
        }
        
        public string POLineItemNo {
            get {
                return this.pOLineItemNoField;
            }
            set {
                this.pOLineItemNoField = value;
            }
        }
        
        public string GoodsReceiptNo {
            get {
                return this.goodsReceiptNoField;
            }
            set {
                this.goodsReceiptNoField = value;
            }
        }
        
        public string GoodsReceiptYear {
            get {
                return this.goodsReceiptYearField;
            }
            set {
                this.goodsReceiptYearField = value;
            }
        }
        
        public string GoodsReceiptLineNo {
            get {
                return this.goodsReceiptLineNoField;
            }
            set {
                this.goodsReceiptLineNoField = value;
            }
        }
        
        public string FiscalYear {
            get {
                return this.fiscalYearField;
            }
            set {
                this.fiscalYearField = value;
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
        
        public string ExtendedAmount {
            get {
                return this.extendedAmountField;
            }
            set {
                this.extendedAmountField = value;
            }
        }
        
        public string ItemQuantity {
            get {
                return this.itemQuantityField;
            }
            set {
                this.itemQuantityField = value;
            }
        }
        
        public string UnitAmount {
            get {
                return this.unitAmountField;
            }
            set {
                this.unitAmountField = value;
            }
        }
        
        public string DeliveryCosts {
            get {
                return this.deliveryCostsField;
            }
            set {
                this.deliveryCostsField = value;
            }
        }
        
        public string UnitofMeasure {
            get {
                return this.unitofMeasureField;
            }
            set {
                this.unitofMeasureField = value;
            }
        }
        
        public string ExtendedPrice {
            get {
                return this.extendedPriceField;
            }
            set {
                this.extendedPriceField = value;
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
        
        public string TransactionCurrencyCode {
            get {
                return this.transactionCurrencyCodeField;
            }
            set {
                this.transactionCurrencyCodeField = value;
            }
        }
        
        public string LineType {
            get {
                return this.lineTypeField;
            }
            set {
                this.lineTypeField = value;
            }
        }
        
        public string Flag1099 {
            get {
                return this.flag1099Field;
            }
            set {
                this.flag1099Field = value;
            }
        }
        
        public string TaxableFlag {
            get {
                return this.taxableFlagField;
            }
            set {
                this.taxableFlagField = value;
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
        
        public string VATTaxCode {
            get {
                return this.vATTaxCodeField;
            }
            set {
                this.vATTaxCodeField = value;
            }
        }
        
        public string VendorID {
            get {
                return this.vendorIDField;
            }
            set {
                this.vendorIDField = value;
            }
        }
        
        public string VendorLocation {
            get {
                return this.vendorLocationField;
            }
            set {
                this.vendorLocationField = value;
            }
        }
        
        public string CostCenter {
            get {
                return this.costCenterField;
            }
            set {
                this.costCenterField = value;
            }
        }
        
        public string ProfitCenter {
            get {
                return this.profitCenterField;
            }
            set {
                this.profitCenterField = value;
            }
        }
        
        public string ActivityID {
            get {
                return this.activityIDField;
            }
            set {
                this.activityIDField = value;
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
        
        public string ProjectID {
            get {
                return this.projectIDField;
            }
            set {
                this.projectIDField = value;
            }
        }
        
        public string MaxDistributionLines {
            get {
                return this.maxDistributionLinesField;
            }
            set {
                this.maxDistributionLinesField = value;
            }
        }
        
        public string TotalDistributions {
            get {
                return this.totalDistributionsField;
            }
            set {
                this.totalDistributionsField = value;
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
        
        public string POConditionType {
            get {
                return this.pOConditionTypeField;
            }
            set {
                this.pOConditionTypeField = value;
            }
        }
        
        public string POConditionVendor {
            get {
                return this.pOConditionVendorField;
            }
            set {
                this.pOConditionVendorField = value;
            }
        }
        
        public string InternalOrder {
            get {
                return this.internalOrderField;
            }
            set {
                this.internalOrderField = value;
            }
        }
        
        public string PrUnitOfMeasure {
            get {
                return this.prUnitOfMeasureField;
            }
            set {
                this.prUnitOfMeasureField = value;
            }
        }
        
        public string AssetNumber {
            get {
                return this.assetNumberField;
            }
            set {
                this.assetNumberField = value;
            }
        }
        
        public string AssetSubNumber {
            get {
                return this.assetSubNumberField;
            }
            set {
                this.assetSubNumberField = value;
            }
        }
        
        public string TransactionType {
            get {
                return this.transactionTypeField;
            }
            set {
                this.transactionTypeField = value;
            }
        }
        
        public string AccountType {
            get {
                return this.accountTypeField;
            }
            set {
                this.accountTypeField = value;
            }
        }
        
        public string Plant {
            get {
                return this.plantField;
            }
            set {
                this.plantField = value;
            }
        }
        
        public string TradingPartner {
            get {
                return this.tradingPartnerField;
            }
            set {
                this.tradingPartnerField = value;
            }
        }
        
        public string AssignmentNumber {
            get {
                return this.assignmentNumberField;
            }
            set {
                this.assignmentNumberField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("CopaCriteria", IsNullable=false)]
        public OBAPInvoicePostingLineItemCopaCriteria[] CopaCriterium {
            get {
                return this.copaCriteriumField;
            }
            set {
                this.copaCriteriumField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("DistributionLines")]
        public OBAPInvoicePostingLineItemDistributionLines[] DistributionLines {
            get {
                return this.distributionLinesField;
            }
            set {
                this.distributionLinesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ConditionLines")]
        public OBAPInvoicePostingLineItemConditionLines[] ConditionLines {
            get {
                return this.conditionLinesField;
            }
            set {
                this.conditionLinesField = value;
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
