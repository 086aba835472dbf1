namespace Meldanix.Integrations.LOBBroker {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/APInvoicePostingRequest.xsd")]
    public class OBAPInvoicePostingLineItemDistributionLines {
        
        private string lineNumberField;
        
        private string serialNumberField;
        
        private string distributionCompanyIDField;
        
        private string voucherIDField;

        private string gLAccountField;

        private string gLBusinessUnitField;

        private string accountField;

        private string accountUnitField;

        private string subAccountField;

        private string activityField;

        private string accountCategoryField;

        private string billCategoryField;

        private string departmentIDField;
        
        private string quantityField;
        
        private string amountField;
        
        private string internalOrderField;
        
        private string businessAreaField;
        
        private string functionalAreaField;
        
        private string costCenterField;
        
        private string profitCenterField;
        
        private string pONumberField;
        
        private string pOLineNumberField;
        
        private string currencyCodeField;
        
        private string projectIDField;
        
        private string salesTaxAmountField;
        
        private string vATAmountField;
        
        private string billLaborCatField;
        
        private string effectiveBillDateField;

        private string generalLaborCatField;

        private string laborAmountField;

        private string vendorEmployeeIIDField;

        private string laborHoursField;

        private string miscLineChargeField;

        private string pOLineTaxCodeField;

        private string pOLineTaxableFlagField;

        private string percentageField;

        private string cOAreaField;

        private string salesDocumentField;

        private string salesDocumentItemNumberField;

        private string networkField;

        private string plantField;

        private string assetNumberField;

        private string assetSubNumberField;

        private string accountTypeField;

        private string tradingPartnerField;

        private string assignmentNumberField;
        
        private string transactionTypeField;
        
        private string profitabilitySegNumField;
        
        private OBAPInvoicePostingLineItemDistributionLinesWorktag[] worktagsField;

        private object extensionNodeField;

        public string LineNumber {
            get {
                return this.lineNumberField;
            }
            set {
                this.lineNumberField = value;
            }
        }
        
        public string SerialNumber {
            get {
                return this.serialNumberField;
            }
            set {
                this.serialNumberField = value;
            }
        }
        
        public string DistributionCompanyID {
            get {
                return this.distributionCompanyIDField;
            }
            set {
                this.distributionCompanyIDField = value;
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
        
        public string GLAccount {
            get {
                return this.gLAccountField;
            }
            set {
                this.gLAccountField = value;
            }
        }
        
        public string GLBusinessUnit {
            get {
                return this.gLBusinessUnitField;
            }
            set {
                this.gLBusinessUnitField = value;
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
        
        public string AccountUnit {
            get {
                return this.accountUnitField;
            }
            set {
                this.accountUnitField = value;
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
        
        public string Activity {
            get {
                return this.activityField;
            }
            set {
                this.activityField = value;
            }
        }
        
        public string AccountCategory {
            get {
                return this.accountCategoryField;
            }
            set {
                this.accountCategoryField = value;
            }
        }
        
        public string BillCategory {
            get {
                return this.billCategoryField;
            }
            set {
                this.billCategoryField = value;
            }
        }
        
        public string DepartmentID {
            get {
                return this.departmentIDField;
            }
            set {
                this.departmentIDField = value;
            }
        }
        
        public string Quantity {
            get {
                return this.quantityField;
            }
            set {
                this.quantityField = value;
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
        
        public string InternalOrder {
            get {
                return this.internalOrderField;
            }
            set {
                this.internalOrderField = value;
            }
        }
        
        public string BusinessArea {
            get {
                return this.businessAreaField;
            }
            set {
                this.businessAreaField = value;
            }
        }
        
        public string FunctionalArea {
            get {
                return this.functionalAreaField;
            }
            set {
                this.functionalAreaField = value;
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
        
        public string PONumber {
            get {
                return this.pONumberField;
            }
            set {
                this.pONumberField = value;
            }
        }
        
        public string POLineNumber {
            get {
                return this.pOLineNumberField;
            }
            set {
                this.pOLineNumberField = value;
            }
        }
        
        public string CurrencyCode {
            get {
                return this.currencyCodeField;
            }
            set {
                this.currencyCodeField = value;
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
        
        public string SalesTaxAmount {
            get {
                return this.salesTaxAmountField;
            }
            set {
                this.salesTaxAmountField = value;
            }
        }
        
        public string VATAmount {
            get {
                return this.vATAmountField;
            }
            set {
                this.vATAmountField = value;
            }
        }
        
        public string BillLaborCat {
            get {
                return this.billLaborCatField;
            }
            set {
                this.billLaborCatField = value;
            }
        }
        
        public string EffectiveBillDate {
            get {
                return this.effectiveBillDateField;
            }
            set {
                this.effectiveBillDateField = value;
            }
        }

        public string GeneralLaborCat {
            get {
                return this.generalLaborCatField;
            }
            set {
                this.generalLaborCatField = value;
            }
        }

        public string LaborAmount {
            get {
                return this.laborAmountField;
            }
            set {
                this.laborAmountField = value;
            }
        }

        public string VendorEmployeeIID {
            get {
                return this.vendorEmployeeIIDField;
            }
            set {
                this.vendorEmployeeIIDField = value;
            }
        }

        public string LaborHours {
            get {
                return this.laborHoursField;
            }
            set {
                this.laborHoursField = value;
            }
        }

        public string MiscLineCharge {
            get {
                return this.miscLineChargeField;
            }
            set {
                this.miscLineChargeField = value;
            }
        }

        public string POLineTaxCode {
            get {
                return this.pOLineTaxCodeField;
            }
            set {
                this.pOLineTaxCodeField = value;
            }
        }

        public string POLineTaxableFlag {
            get {
                return this.pOLineTaxableFlagField;
            }
            set {
                this.pOLineTaxableFlagField = value;
            }
        }

        public string Percentage {
            get {
                return this.percentageField;
            }
            set {
                this.percentageField = value;
            }
        }

        public string COArea {
            get {
                return this.cOAreaField;
            }
            set {
                this.cOAreaField = value;
            }
        }

        public string SalesDocument {
            get {
                return this.salesDocumentField;
            }
            set {
                this.salesDocumentField = value;
            }
        }

        public string SalesDocumentItemNumber {
            get {
                return this.salesDocumentItemNumberField;
            }
            set {
                this.salesDocumentItemNumberField = value;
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

        public string Plant {
            get {
                return this.plantField;
            }
            set {
                this.plantField = value;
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

        public string AccountType {
            get {
                return this.accountTypeField;
            }
            set {
                this.accountTypeField = value;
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
        
        public string TransactionType {
            get {
                return this.transactionTypeField;
            }
            set {
                this.transactionTypeField = value;
            }
        }
        
        public string ProfitabilitySegNum {
            get {
                return this.profitabilitySegNumField;
            }
            set {
                this.profitabilitySegNumField = value;
            }
        }

        [System.Xml.Serialization.XmlArrayItemAttribute("Worktag", IsNullable=false)]
        public OBAPInvoicePostingLineItemDistributionLinesWorktag[] Worktags {
            get {
                return this.worktagsField;
            }
            set {
                this.worktagsField = value;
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
