namespace Meldanix.SAP.InvoiceParkReference {
    using System.Xml.Serialization;
    
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class BAPI_INCINV_CREATE_ITEM {
        
        private string iNVOICE_DOC_ITEMField;
        
        private string pO_NUMBERField;
        
        private string pO_ITEMField;
        
        private string rEF_DOCField;
        
        private string rEF_DOC_YEARField;
        
        private string rEF_DOC_ITField;
        
        private string dE_CRE_INDField;
        
        private string tAX_CODEField;
        
        private string tAXJURCODEField;
        
        private decimal iTEM_AMOUNTField;
        
        private bool iTEM_AMOUNTFieldSpecified;
        
        private decimal qUANTITYField;
        
        private bool qUANTITYFieldSpecified;
        
        private string pO_UNITField;
        
        private string pO_UNIT_ISOField;
        
        private decimal pO_PR_QNTField;
        
        private bool pO_PR_QNTFieldSpecified;
        
        private string pO_PR_UOMField;
        
        private string pO_PR_UOM_ISOField;
        
        private string cOND_TYPEField;
        
        private string cOND_ST_NOField;
        
        private string cOND_COUNTField;
        
        private string sHEET_NOField;
        
        private string iTEM_TEXTField;
        
        private string fINAL_INVField;
        
        private string sHEET_ITEMField;
        
        private string gRIR_CLEAR_SRVField;
        
        private string fREIGHT_VENField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string INVOICE_DOC_ITEM {
            get {
                return this.iNVOICE_DOC_ITEMField;
            }
            set {
                this.iNVOICE_DOC_ITEMField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PO_NUMBER {
            get {
                return this.pO_NUMBERField;
            }
            set {
                this.pO_NUMBERField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PO_ITEM {
            get {
                return this.pO_ITEMField;
            }
            set {
                this.pO_ITEMField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REF_DOC {
            get {
                return this.rEF_DOCField;
            }
            set {
                this.rEF_DOCField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REF_DOC_YEAR {
            get {
                return this.rEF_DOC_YEARField;
            }
            set {
                this.rEF_DOC_YEARField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REF_DOC_IT {
            get {
                return this.rEF_DOC_ITField;
            }
            set {
                this.rEF_DOC_ITField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DE_CRE_IND {
            get {
                return this.dE_CRE_INDField;
            }
            set {
                this.dE_CRE_INDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TAX_CODE {
            get {
                return this.tAX_CODEField;
            }
            set {
                this.tAX_CODEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TAXJURCODE {
            get {
                return this.tAXJURCODEField;
            }
            set {
                this.tAXJURCODEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal ITEM_AMOUNT {
            get {
                return this.iTEM_AMOUNTField;
            }
            set {
                this.iTEM_AMOUNTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ITEM_AMOUNTSpecified {
            get {
                return this.iTEM_AMOUNTFieldSpecified;
            }
            set {
                this.iTEM_AMOUNTFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal QUANTITY {
            get {
                return this.qUANTITYField;
            }
            set {
                this.qUANTITYField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QUANTITYSpecified {
            get {
                return this.qUANTITYFieldSpecified;
            }
            set {
                this.qUANTITYFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PO_UNIT {
            get {
                return this.pO_UNITField;
            }
            set {
                this.pO_UNITField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PO_UNIT_ISO {
            get {
                return this.pO_UNIT_ISOField;
            }
            set {
                this.pO_UNIT_ISOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal PO_PR_QNT {
            get {
                return this.pO_PR_QNTField;
            }
            set {
                this.pO_PR_QNTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PO_PR_QNTSpecified {
            get {
                return this.pO_PR_QNTFieldSpecified;
            }
            set {
                this.pO_PR_QNTFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PO_PR_UOM {
            get {
                return this.pO_PR_UOMField;
            }
            set {
                this.pO_PR_UOMField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PO_PR_UOM_ISO {
            get {
                return this.pO_PR_UOM_ISOField;
            }
            set {
                this.pO_PR_UOM_ISOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string COND_TYPE {
            get {
                return this.cOND_TYPEField;
            }
            set {
                this.cOND_TYPEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string COND_ST_NO {
            get {
                return this.cOND_ST_NOField;
            }
            set {
                this.cOND_ST_NOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string COND_COUNT {
            get {
                return this.cOND_COUNTField;
            }
            set {
                this.cOND_COUNTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SHEET_NO {
            get {
                return this.sHEET_NOField;
            }
            set {
                this.sHEET_NOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ITEM_TEXT {
            get {
                return this.iTEM_TEXTField;
            }
            set {
                this.iTEM_TEXTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FINAL_INV {
            get {
                return this.fINAL_INVField;
            }
            set {
                this.fINAL_INVField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SHEET_ITEM {
            get {
                return this.sHEET_ITEMField;
            }
            set {
                this.sHEET_ITEMField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GRIR_CLEAR_SRV {
            get {
                return this.gRIR_CLEAR_SRVField;
            }
            set {
                this.gRIR_CLEAR_SRVField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FREIGHT_VEN {
            get {
                return this.fREIGHT_VENField;
            }
            set {
                this.fREIGHT_VENField = value;
            }
        }
    }
}
