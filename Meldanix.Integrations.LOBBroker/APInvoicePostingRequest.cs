using System.Xml.Serialization;

namespace Meldanix.Integrations.LOBBroker
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/APInvoicePostingRequest.xsd")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://Meldanix.Integrations.LOBBroker/APInvoicePostingRequest.xsd", IsNullable=false)]
    public partial class OBAPInvoicePosting {
        
        private OBAPInvoicePostingOBProperties oBPropertiesField;
        
        private OBAPInvoicePostingHeader headerField;
        
        private OBAPInvoicePostingLineItem[] lineItemsField;
        
        private OBAPInvoicePostingAdditionalGL[] additionalGLsField;
        
        private object extensionNodeField;
        
        private OBAPInvoicePostingHeaderSplit[] headerSplitsField;
        
        private OBAPInvoicePostingWithholdingTax[] withholdingTaxesField;
        
        public OBAPInvoicePostingOBProperties OBProperties {
            get {
                return this.oBPropertiesField;
            }
            set {
                this.oBPropertiesField = value;
            }
        }
        
        public OBAPInvoicePostingHeader Header {
            get {
                return this.headerField;
            }
            set {
                this.headerField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("LineItem", IsNullable=false)]
        public OBAPInvoicePostingLineItem[] LineItems {
            get {
                return this.lineItemsField;
            }
            set {
                this.lineItemsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("AdditionalGL", IsNullable=false)]
        public OBAPInvoicePostingAdditionalGL[] AdditionalGLs {
            get {
                return this.additionalGLsField;
            }
            set {
                this.additionalGLsField = value;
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
        
        [System.Xml.Serialization.XmlArrayItemAttribute("HeaderSplit", IsNullable=false)]
        public OBAPInvoicePostingHeaderSplit[] HeaderSplits {
            get {
                return this.headerSplitsField;
            }
            set {
                this.headerSplitsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayItemAttribute("WithholdingTax", IsNullable=false)]
        public OBAPInvoicePostingWithholdingTax[] WithholdingTaxes {
            get {
                return this.withholdingTaxesField;
            }
            set {
                this.withholdingTaxesField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.3038")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://Meldanix.Integrations.LOBBroker/APInvoicePostingRequest.xsd")]
    public partial class OBAPInvoicePostingOBProperties {
        
        private string oBDocHandleField;
        
        private string oBUserField;
        
        private string oBDocDateField;
        
        private string oBDocNameField;
        
        private string oBURLField;
        
        private string pOStatusFlagField;
        
        private string lOBDocTypeField;
        
        private string lOBArchivGUIDField;
        
        private string lOBDocStoreDateField;
        
        private string lOBRepositoryNameField;
        
        private string lOBDocContentTypeField;
        
        private string lOBProductLineField;
        
        private object extensionNodeField;
        
        public string OBDocHandle {
            get {
                return this.oBDocHandleField;
            }
            set {
                this.oBDocHandleField = value;
            }
        }
        
        public string OBUser {
            get {
                return this.oBUserField;
            }
            set {
                this.oBUserField = value;
            }
        }
        
        public string OBDocDate {
            get {
                return this.oBDocDateField;
            }
            set {
                this.oBDocDateField = value;
            }
        }
        
        public string OBDocName {
            get {
                return this.oBDocNameField;
            }
            set {
                this.oBDocNameField = value;
            }
        }
        
        public string OBURL {
            get {
                return this.oBURLField;
            }
            set {
                this.oBURLField = value;
            }
        }
        
        public string POStatusFlag {
            get {
                return this.pOStatusFlagField;
            }
            set {
                this.pOStatusFlagField = value;
            }
        }
        
        public string LOBDocType {
            get {
                return this.lOBDocTypeField;
            }
            set {
                this.lOBDocTypeField = value;
            }
        }
        
        public string LOBArchivGUID {
            get {
                return this.lOBArchivGUIDField;
            }
            set {
                this.lOBArchivGUIDField = value;
            }
        }
        
        public string LOBDocStoreDate {
            get {
                return this.lOBDocStoreDateField;
            }
            set {
                this.lOBDocStoreDateField = value;
            }
        }
        
        public string LOBRepositoryName {
            get {
                return this.lOBRepositoryNameField;
            }
            set {
                this.lOBRepositoryNameField = value;
            }
        }
        
        public string LOBDocContentType {
            get {
                return this.lOBDocContentTypeField;
            }
            set {
                this.lOBDocContentTypeField = value;
            }
        }
        
        public string LOBProductLine {
            get {
                return this.lOBProductLineField;
            }
            set {
                this.lOBProductLineField = value;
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
