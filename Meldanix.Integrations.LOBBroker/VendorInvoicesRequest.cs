using System.Xml.Serialization;

namespace Meldanix.Integrations.LOBBroker
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.3081.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/VendorInvoicesRequest.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://Meldanix.Integrations.LOBBroker/VendorInvoicesRequest.xsd", IsNullable=false)]
    public partial class VendorInvoicesRequest
    {
        private VendorInvoicesRequestVendorInvoice[] vendorInvoiceField;

        private object extensionNodeField;

        [System.Xml.Serialization.XmlElementAttribute("VendorInvoice")]
        public VendorInvoicesRequestVendorInvoice[] VendorInvoice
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

        public object ExtensionNode
        {
            get
            {
                return this.extensionNodeField;
            }
            set
            {
                this.extensionNodeField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.7.3081.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/VendorInvoicesRequest.xsd")]
    public partial class VendorInvoicesRequestVendorInvoice
    {
        private string companyIDField;

        private string invoiceNumberField;

        private string voucherIDField;

        private string vendorIDField;

        private string invoiceDateOnOrAfterField;

        private string invoiceDateOnOrBeforeField;

        private string pONumberField;

        private string vendorInvoiceNumberField;

        private string invoiceTypeField;

        private object extensionNodeField;

        public string CompanyID
        {
            get
            {
                return this.companyIDField;
            }
            set
            {
                this.companyIDField = value;
            }
        }

        public string InvoiceNumber
        {
            get
            {
                return this.invoiceNumberField;
            }
            set
            {
                this.invoiceNumberField = value;
            }
        }

        public string VoucherID
        {
            get
            {
                return this.voucherIDField;
            }
            set
            {
                this.voucherIDField = value;
            }
        }

        public string VendorID
        {
            get
            {
                return this.vendorIDField;
            }
            set
            {
                this.vendorIDField = value;
            }
        }

        public string InvoiceDateOnOrAfter
        {
            get
            {
                return this.invoiceDateOnOrAfterField;
            }
            set
            {
                this.invoiceDateOnOrAfterField = value;
            }
        }

        public string InvoiceDateOnOrBefore
        {
            get
            {
                return this.invoiceDateOnOrBeforeField;
            }
            set
            {
                this.invoiceDateOnOrBeforeField = value;
            }
        }

        public string PONumber
        {
            get
            {
                return this.pONumberField;
            }
            set
            {
                this.pONumberField = value;
            }
        }

        public string VendorInvoiceNumber
        {
            get
            {
                return this.vendorInvoiceNumberField;
            }
            set
            {
                this.vendorInvoiceNumberField = value;
            }
        }

        public string InvoiceType
        {
            get
            {
                return this.invoiceTypeField;
            }
            set
            {
                this.invoiceTypeField = value;
            }
        }

        public object ExtensionNode
        {
            get
            {
                return this.extensionNodeField;
            }
            set
            {
                this.extensionNodeField = value;
            }
        }
    }
}
