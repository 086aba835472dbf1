using System.Xml.Serialization;

namespace Meldanix.Integrations.LOBBroker
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.3081.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/VendorInvoicesResponse.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://Meldanix.Integrations.LOBBroker/VendorInvoicesResponse.xsd", IsNullable=false)]
    public partial class VendorInvoicesResponse
    {
        private VendorInvoicesResponseVendorInvoice[] vendorInvoiceField;

        private VendorInvoicesResponseExceptionDetails exceptionDetailsField;

        [System.Xml.Serialization.XmlElementAttribute("VendorInvoice")]
        public VendorInvoicesResponseVendorInvoice[] VendorInvoice
        {
            get
            {
                return this.vendorInvoiceField;
            }
            set
            {
                this.vendorInvoiceField = value;
            }
        }

        public VendorInvoicesResponseExceptionDetails ExceptionDetails
        {
            get
            {
                return this.exceptionDetailsField;
            }
            set
            {
                this.exceptionDetailsField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.3081.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/VendorInvoicesResponse.xsd")]
    public partial class VendorInvoicesResponseVendorInvoice
    {
        private VendorInvoicesResponseVendorInvoiceHeader headerField;

        private VendorInvoicesResponseVendorInvoiceLineData[] lineDataField;

        public VendorInvoicesResponseVendorInvoiceHeader Header
        {
            get
            {
                return this.headerField;
            }
            set
            {
                this.headerField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("LineData")]
        public VendorInvoicesResponseVendorInvoiceLineData[] LineData
        {
            get
            {
                return this.lineDataField;
            }
            set
            {
                this.lineDataField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.3081.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/VendorInvoicesResponse.xsd")]
    public partial class VendorInvoicesResponseVendorInvoiceHeader
    {
        private string companyIDField;

        private string voucherIDField;

        private string vendorIDField;

        private string vendorLocationField;

        private string documentTypeField;

        private string invoiceStatusField;

        private string userNameField;

        private string invoiceNoField;

        private string invoiceDateField;

        private string invoiceCurrencyField;

        private string dueDateField;

        private string postingDateField;

        private string transactionAmountField;

        private string discountAmountField;

        private string paymentTermsField;

        private string fiscalYearField;

        private string pONumberField;

        private string pOReleaseNumberField;

        private string pOCodeField;

        private string taxCodeField;

        private string taxAmountField;

        private string taxGLAccountField;

        private string taxExemptFlagField;

        private string remitToAddressField;

        private string processLevelField;

        private string vATAmountField;

        private string vATRegistrationNoField;

        private string handlingCodeField;

        private string unplannedDeliveryCostField;

        private string freightAmountField;

        private string otherChargesField;

        private string supplierReferenceNumberField;

        private object eRPOutputField;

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

        public string DocumentType {
            get {
                return this.documentTypeField;
            }
            set {
                this.documentTypeField = value;
            }
        }

        public string InvoiceStatus {
            get {
                return this.invoiceStatusField;
            }
            set {
                this.invoiceStatusField = value;
            }
        }

        public string UserName {
            get {
                return this.userNameField;
            }
            set {
                this.userNameField = value;
            }
        }

        public string InvoiceNo {
            get {
                return this.invoiceNoField;
            }
            set {
                this.invoiceNoField = value;
            }
        }

        public string InvoiceDate {
            get {
                return this.invoiceDateField;
            }
            set {
                this.invoiceDateField = value;
            }
        }

        public string InvoiceCurrency {
            get {
                return this.invoiceCurrencyField;
            }
            set {
                this.invoiceCurrencyField = value;
            }
        }

        public string DueDate {
            get {
                return this.dueDateField;
            }
            set {
                this.dueDateField = value;
            }
        }

        public string PostingDate {
            get {
                return this.postingDateField;
            }
            set {
                this.postingDateField = value;
            }
        }

        public string TransactionAmount {
            get {
                return this.transactionAmountField;
            }
            set {
                this.transactionAmountField = value;
            }
        }

        public string DiscountAmount {
            get {
                return this.discountAmountField;
            }
            set {
                this.discountAmountField = value;
            }
        }

        public string PaymentTerms {
            get {
                return this.paymentTermsField;
            }
            set {
                this.paymentTermsField = value;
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

        public string PONumber {
            get {
                return this.pONumberField;
            }
            set {
                this.pONumberField = value;
            }
        }

        public string POReleaseNumber {
            get {
                return this.pOReleaseNumberField;
            }
            set {
                this.pOReleaseNumberField = value;
            }
        }

        public string POCode {
            get {
                return this.pOCodeField;
            }
            set {
                this.pOCodeField = value;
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

        public string TaxAmount {
            get {
                return this.taxAmountField;
            }
            set {
                this.taxAmountField = value;
            }
        }

        public string TaxGLAccount {
            get {
                return this.taxGLAccountField;
            }
            set {
                this.taxGLAccountField = value;
            }
        }

        public string TaxExemptFlag {
            get {
                return this.taxExemptFlagField;
            }
            set {
                this.taxExemptFlagField = value;
            }
        }

        public string RemitToAddress {
            get {
                return this.remitToAddressField;
            }
            set {
                this.remitToAddressField = value;
            }
        }

        public string ProcessLevel {
            get {
                return this.processLevelField;
            }
            set {
                this.processLevelField = value;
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

        public string VATRegistrationNo {
            get {
                return this.vATRegistrationNoField;
            }
            set {
                this.vATRegistrationNoField = value;
            }
        }

        public string HandlingCode {
            get {
                return this.handlingCodeField;
            }
            set {
                this.handlingCodeField = value;
            }
        }

        public string UnplannedDeliveryCost {
            get {
                return this.unplannedDeliveryCostField;
            }
            set {
                this.unplannedDeliveryCostField = value;
            }
        }

        public string FreightAmount {
            get {
                return this.freightAmountField;
            }
            set {
                this.freightAmountField = value;
            }
        }

        public string OtherCharges {
            get {
                return this.otherChargesField;
            }
            set {
                this.otherChargesField = value;
            }
        }

        public string SupplierReferenceNumber {
            get {
                return this.supplierReferenceNumberField;
            }
            set {
                this.supplierReferenceNumberField = value;
            }
        }

        public object ERPOutput {
            get {
                return this.eRPOutputField;
            }
            set {
                this.eRPOutputField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.3081.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/VendorInvoicesResponse.xsd")]
    public partial class VendorInvoicesResponseVendorInvoiceLineData
    {
        private string lineNumberField;

        private string supplierInvoiceLineIDField;

        private string itemDescriptionField;

        private string quantityField;

        private string unitCostField;

        private string amountField;

        private string spendCategoryField;

        private string taxApplicabilityField;

        private object eRPOutputField;

        public string LineNumber {
            get {
                return this.lineNumberField;
            }
            set {
                this.lineNumberField = value;
            }
        }

        public string SupplierInvoiceLineID {
            get {
                return this.supplierInvoiceLineIDField;
            }
            set {
                this.supplierInvoiceLineIDField = value;
            }
        }

        public string ItemDescription {
            get {
                return this.itemDescriptionField;
            }
            set {
                this.itemDescriptionField = value;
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

        public string UnitCost {
            get {
                return this.unitCostField;
            }
            set {
                this.unitCostField = value;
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

        public string SpendCategory {
            get {
                return this.spendCategoryField;
            }
            set {
                this.spendCategoryField = value;
            }
        }

        public string TaxApplicability {
            get {
                return this.taxApplicabilityField;
            }
            set {
                this.taxApplicabilityField = value;
            }
        }

        public object ERPOutput {
            get {
                return this.eRPOutputField;
            }
            set {
                this.eRPOutputField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.3081.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/VendorInvoicesResponse.xsd")]
    public partial class VendorInvoicesResponseExceptionDetails
    {
        private VendorInvoicesResponseExceptionDetailsException[] exceptionField;

        private object eRPOutputField;

        [System.Xml.Serialization.XmlElementAttribute("Exception")]
        public VendorInvoicesResponseExceptionDetailsException[] Exception {
            get {
                return this.exceptionField;
            }
            set {
                this.exceptionField = value;
            }
        }

        public object ERPOutput {
            get {
                return this.eRPOutputField;
            }
            set {
                this.eRPOutputField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.3081.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/VendorInvoicesResponse.xsd")]
    public partial class VendorInvoicesResponseExceptionDetailsException
    {
        private string messageField;

        private string fieldField;

        public string Message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }

        public string Field {
            get {
                return this.fieldField;
            }
            set {
                this.fieldField = value;
            }
        }
    }
}
