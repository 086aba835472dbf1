namespace Meldanix.Integrations.LOBBroker {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/APInvoicePostingRequest.xsd")]
    public class OBAPInvoicePostingHeader {
        
        private string companyIDField;
        
        private string voucherIDField;
        
        public string CompanyID {
            get {
                return this.companyIDField;
            }
            set {
                this.companyIDField = value;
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
        
        private string vendorIDField;
        
        public string VendorID {
            get {
                return this.vendorIDField;
            }
            set {
                this.vendorIDField = value;
            }
        }
        
        private string vendorLocationField;
        
        public string VendorLocation {
            get {
                return this.vendorLocationField;
            }
            set {
                this.vendorLocationField = value;
            }
        }
        
        private string documentTypeField;
        
        public string DocumentType {
            get {
                return this.documentTypeField;
            }
            set {
                this.documentTypeField = value;
            }
        }
        
        private string invoiceIndicatorField;
        
        public string InvoiceIndicator {
            get {
                return this.invoiceIndicatorField;
            }
            set {
                this.invoiceIndicatorField = value;
            }
        }
        
        private string userNameField;
        
        public string UserName {
            get {
                return this.userNameField;
            }
            set {
                this.userNameField = value;
            }
        }
        
        private string invoiceNoField;
        
        public string InvoiceNo {
            get {
                return this.invoiceNoField;
            }
            set {
                this.invoiceNoField = value;
            }
        }
        
        private string invoiceDateField;
        
        public string InvoiceDate {
            get {
                return this.invoiceDateField;
            }
            set {
                this.invoiceDateField = value;
            }
        }
        
        private string invoiceCurrencyField;
        
        public string InvoiceCurrency {
            get {
                return this.invoiceCurrencyField;
            }
            set {
                this.invoiceCurrencyField = value;
            }
        }
        
        private string dueDateField;
        
        public string DueDate {
            get {
                return this.dueDateField;
            }
            set {
                this.dueDateField = value;
            }
        }
        
        private string postingDateField;
        
        public string PostingDate {
            get {
                return this.postingDateField;
            }
            set {
                this.postingDateField = value;
            }
        }
        
        private string transactionAmountField;
        
        public string TransactionAmount {
            get {
                return this.transactionAmountField;
            }
            set {
                this.transactionAmountField = value;
            }
        }
        
        private string discountAmountField;
        
        public string DiscountAmount {
            get {
                return this.discountAmountField;
            }
            set {
                this.discountAmountField = value;
            }
        }
        
        private string paymentTermsField;
        
        public string PaymentTerms {
            get {
                return this.paymentTermsField;
            }
            set {
                this.paymentTermsField = value;
            }
        }
        
        private string fiscalYearField;
        
        public string FiscalYear {
            get {
                return this.fiscalYearField;
            }
            set {
                this.fiscalYearField = value;
            }
        }
        
        private string pONumberField;
        
        public string PONumber {
            get {
                return this.pONumberField;
            }
            set {
                this.pONumberField = value;
            }
        }
        
        private string pOReleaseNumberField;
        
        public string POReleaseNumber {
            get {
                return this.pOReleaseNumberField;
            }
            set {
                this.pOReleaseNumberField = value;
            }
        }
        
        private string pOCodeField;
        
        public string POCode {
            get {
                return this.pOCodeField;
            }
            set {
                this.pOCodeField = value;
            }
        }
        
        private string taxCodeField;
        
        public string TaxCode {
            get {
                return this.taxCodeField;
            }
            set {
                this.taxCodeField = value;
            }
        }
        
        private string taxJurCodeField;
        
        public string TaxJurCode {
            get {
                return this.taxJurCodeField;
            }
            set {
                this.taxJurCodeField = value;
            }
        }
        
        private string taxAmountField;
        
        public string TaxAmount {
            get {
                return this.taxAmountField;
            }
            set {
                this.taxAmountField = value;
            }
        }
        
        private string taxGLAccountField;
        
        public string TaxGLAccount {
            get {
                return this.taxGLAccountField;
            }
            set {
                this.taxGLAccountField = value;
            }
        }
        
        private string taxExemptFlagField;
        
        public string TaxExemptFlag {
            get {
                return this.taxExemptFlagField;
            }
            set {
                this.taxExemptFlagField = value;
            }
        }
        
        private string remitToAddressField;
        
        public string RemitToAddress {
            get {
                return this.remitToAddressField;
            }
            set {
                this.remitToAddressField = value;
            }
        }
        
        private string processLevelField;
        
        public string ProcessLevel {
            get {
                return this.processLevelField;
            }
            set {
                this.processLevelField = value;
            }
        }
        
        private string vATAmountField;
        
        public string VATAmount {
            get {
                return this.vATAmountField;
            }
            set {
                this.vATAmountField = value;
            }
        }
        
        private string vATRegistrationNoField;
        
        public string VATRegistrationNo {
            get {
                return this.vATRegistrationNoField;
            }
            set {
                this.vATRegistrationNoField = value;
            }
        }
        
        private string handlingCodeField;
        
        public string HandlingCode {
            get {
                return this.handlingCodeField;
            }
            set {
                this.handlingCodeField = value;
            }
        }
        
        private string unplannedDeliveryCostField;
        
        public string UnplannedDeliveryCost {
            get {
                return this.unplannedDeliveryCostField;
            }
            set {
                this.unplannedDeliveryCostField = value;
            }
        }
        
        private string distributionCodeField;
        
        public string DistributionCode {
            get {
                return this.distributionCodeField;
            }
            set {
                this.distributionCodeField = value;
            }
        }
        
        private string batchNumberField;
        
        public string BatchNumber {
            get {
                return this.batchNumberField;
            }
            set {
                this.batchNumberField = value;
            }
        }
        
        private string approvalCodeField;
        
        public string ApprovalCode {
            get {
                return this.approvalCodeField;
            }
            set {
                this.approvalCodeField = value;
            }
        }
        
        private string headerTextField;
        
        public string HeaderText {
            get {
                return this.headerTextField;
            }
            set {
                this.headerTextField = value;
            }
        }
        
        private string itemTextField;
        
        public string ItemText {
            get {
                return this.itemTextField;
            }
            set {
                this.itemTextField = value;
            }
        }
        
        private string alternatePayeeField;
        
        public string AlternatePayee {
            get {
                return this.alternatePayeeField;
            }
            set {
                this.alternatePayeeField = value;
            }
        }
        
        private string paymentMethodField;
        
        public string PaymentMethod {
            get {
                return this.paymentMethodField;
            }
            set {
                this.paymentMethodField = value;
            }
        }
        
        private string paymentMethodSupplementField;
        
        public string PaymentMethodSupplement {
            get {
                return this.paymentMethodSupplementField;
            }
            set {
                this.paymentMethodSupplementField = value;
            }
        }
        
        private string calculateTaxFlagField;
        
        public string CalculateTaxFlag {
            get {
                return this.calculateTaxFlagField;
            }
            set {
                this.calculateTaxFlagField = value;
            }
        }
        
        private string partnerBankTypeField;
        
        public string PartnerBankType {
            get {
                return this.partnerBankTypeField;
            }
            set {
                this.partnerBankTypeField = value;
            }
        }
        
        private string bankCountryField;
        
        public string BankCountry {
            get {
                return this.bankCountryField;
            }
            set {
                this.bankCountryField = value;
            }
        }
        
        private string bankKeyField;
        
        public string BankKey {
            get {
                return this.bankKeyField;
            }
            set {
                this.bankKeyField = value;
            }
        }
        
        private string bankAccountField;
        
        public string BankAccount {
            get {
                return this.bankAccountField;
            }
            set {
                this.bankAccountField = value;
            }
        }
        
        private object extensionNodeField;
        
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
