namespace Meldanix.SAP.InvoiceParkReference {
    using System.Xml.Serialization;
    
    
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class BAPI_INCINV_CREATE_GL_ACCOUNT {
        
        private string iNVOICE_DOC_ITEMField;
        
        private string gL_ACCOUNTField;
        
        private decimal iTEM_AMOUNTField;
        
        private bool iTEM_AMOUNTFieldSpecified;
        
        private string dB_CR_INDField;
        
        private string nEG_POSTNGField;
        
        private string cOMP_CODEField;
        
        private string tAX_CODEField;
        
        private string tAXJURCODEField;
        
        private string iTEM_TEXTField;
        
        private string cOSTCENTERField;
        
        private string sD_DOCField;
        
        private string sDOC_ITEMField;
        
        private string oRDERIDField;
        
        private string rEF_DATEField;
        
        private string cMMT_ITEMField;
        
        private string fUNDS_CTRField;
        
        private string fUNC_AREAField;
        
        private string pROFIT_CTRField;
        
        private string fUNDField;
        
        private string bUS_AREAField;
        
        private string tR_PART_BAField;
        
        private string cOSTOBJECTField;
        
        private string nETWORKField;
        
        private string aCTIVITYField;
        
        private string wBS_ELEMField;
        
        private string aCTTYPEField;
        
        private string rL_EST_KEYField;
        
        private string pERSON_NOField;
        
        private string cO_BUSPROCField;
        
        private string gRANT_NBRField;
        
        private string cMMT_ITEM_LONGField;
        
        private string fUNC_AREA_LONGField;
        
        private decimal qUANTITYField;
        
        private bool qUANTITYFieldSpecified;
        
        private string bASE_UOMField;
        
        private string aLLOC_NMBRField;
        
        private string cSHDIS_INDField;
        
        private decimal tAX_BASE_AMOUNTField;
        
        private bool tAX_BASE_AMOUNTFieldSpecified;
        
        private string pROFIT_SEGM_NOField;
        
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
        public string GL_ACCOUNT {
            get {
                return this.gL_ACCOUNTField;
            }
            set {
                this.gL_ACCOUNTField = value;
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
        public string DB_CR_IND {
            get {
                return this.dB_CR_INDField;
            }
            set {
                this.dB_CR_INDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string NEG_POSTNG {
            get {
                return this.nEG_POSTNGField;
            }
            set {
                this.nEG_POSTNGField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string COMP_CODE {
            get {
                return this.cOMP_CODEField;
            }
            set {
                this.cOMP_CODEField = value;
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
        public string ITEM_TEXT {
            get {
                return this.iTEM_TEXTField;
            }
            set {
                this.iTEM_TEXTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string COSTCENTER {
            get {
                return this.cOSTCENTERField;
            }
            set {
                this.cOSTCENTERField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SD_DOC {
            get {
                return this.sD_DOCField;
            }
            set {
                this.sD_DOCField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SDOC_ITEM {
            get {
                return this.sDOC_ITEMField;
            }
            set {
                this.sDOC_ITEMField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ORDERID {
            get {
                return this.oRDERIDField;
            }
            set {
                this.oRDERIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REF_DATE {
            get {
                return this.rEF_DATEField;
            }
            set {
                this.rEF_DATEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CMMT_ITEM {
            get {
                return this.cMMT_ITEMField;
            }
            set {
                this.cMMT_ITEMField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FUNDS_CTR {
            get {
                return this.fUNDS_CTRField;
            }
            set {
                this.fUNDS_CTRField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FUNC_AREA {
            get {
                return this.fUNC_AREAField;
            }
            set {
                this.fUNC_AREAField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PROFIT_CTR {
            get {
                return this.pROFIT_CTRField;
            }
            set {
                this.pROFIT_CTRField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FUND {
            get {
                return this.fUNDField;
            }
            set {
                this.fUNDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BUS_AREA {
            get {
                return this.bUS_AREAField;
            }
            set {
                this.bUS_AREAField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TR_PART_BA {
            get {
                return this.tR_PART_BAField;
            }
            set {
                this.tR_PART_BAField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string COSTOBJECT {
            get {
                return this.cOSTOBJECTField;
            }
            set {
                this.cOSTOBJECTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string NETWORK {
            get {
                return this.nETWORKField;
            }
            set {
                this.nETWORKField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ACTIVITY {
            get {
                return this.aCTIVITYField;
            }
            set {
                this.aCTIVITYField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string WBS_ELEM {
            get {
                return this.wBS_ELEMField;
            }
            set {
                this.wBS_ELEMField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ACTTYPE {
            get {
                return this.aCTTYPEField;
            }
            set {
                this.aCTTYPEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string RL_EST_KEY {
            get {
                return this.rL_EST_KEYField;
            }
            set {
                this.rL_EST_KEYField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PERSON_NO {
            get {
                return this.pERSON_NOField;
            }
            set {
                this.pERSON_NOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CO_BUSPROC {
            get {
                return this.cO_BUSPROCField;
            }
            set {
                this.cO_BUSPROCField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GRANT_NBR {
            get {
                return this.gRANT_NBRField;
            }
            set {
                this.gRANT_NBRField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CMMT_ITEM_LONG {
            get {
                return this.cMMT_ITEM_LONGField;
            }
            set {
                this.cMMT_ITEM_LONGField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FUNC_AREA_LONG {
            get {
                return this.fUNC_AREA_LONGField;
            }
            set {
                this.fUNC_AREA_LONGField = value;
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
        public string BASE_UOM {
            get {
                return this.bASE_UOMField;
            }
            set {
                this.bASE_UOMField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ALLOC_NMBR {
            get {
                return this.aLLOC_NMBRField;
            }
            set {
                this.aLLOC_NMBRField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CSHDIS_IND {
            get {
                return this.cSHDIS_INDField;
            }
            set {
                this.cSHDIS_INDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal TAX_BASE_AMOUNT {
            get {
                return this.tAX_BASE_AMOUNTField;
            }
            set {
                this.tAX_BASE_AMOUNTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TAX_BASE_AMOUNTSpecified {
            get {
                return this.tAX_BASE_AMOUNTFieldSpecified;
            }
            set {
                this.tAX_BASE_AMOUNTFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PROFIT_SEGM_NO {
            get {
                return this.pROFIT_SEGM_NOField;
            }
            set {
                this.pROFIT_SEGM_NOField = value;
            }
        }
    }
}
