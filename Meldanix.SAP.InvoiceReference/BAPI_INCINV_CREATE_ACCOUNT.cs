namespace Meldanix.SAP.InvoiceReference
{
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public class BAPI_INCINV_CREATE_ACCOUNT {
        
        private string iNVOICE_DOC_ITEMField;
        
        private string xUNPLField;
        
        private string sERIAL_NOField;
        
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
        
        private string gL_ACCOUNTField;
        
        private string cOSTCENTERField;
        
        private string sD_DOCField;
        
        private string sDOC_ITEMField;
        
        private string aSSET_NOField;
        
        private string sUB_NUMBERField;
        
        private string oRDERIDField;
        
        private string rEF_DATEField;
        
        private string cMMT_ITEMField;

        private string fUNDS_CTRField;

        private string fUNC_AREAField;

        private string fUNDField;

        private string bUS_AREAField;

        private string rL_EST_KEYField;

        private string cO_AREAField;

        private string cOSTOBJECTField;

        private string nETWORKField;

        private string aCTIVITYField;

        private string pROFIT_SEGM_NOField;

        private string pROFIT_CTRField;

        private string wBS_ELEMField;

        private string gRANT_NBRField;

        private string cMMT_ITEM_LONGField;

        private string fUNC_AREA_LONGField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string INVOICE_DOC_ITEM {
            get {
                return this.iNVOICE_DOC_ITEMField;
            }
            set {
                this.iNVOICE_DOC_ITEMField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string XUNPL {
            get {
                return this.xUNPLField;
            }
            set {
                this.xUNPLField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SERIAL_NO {
            get {
                return this.sERIAL_NOField;
            }
            set {
                this.sERIAL_NOField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TAX_CODE {
            get {
                return this.tAX_CODEField;
            }
            set {
                this.tAX_CODEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TAXJURCODE {
            get {
                return this.tAXJURCODEField;
            }
            set {
                this.tAXJURCODEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal ITEM_AMOUNT {
            get {
                return this.iTEM_AMOUNTField;
            }
            set {
                this.iTEM_AMOUNTField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ITEM_AMOUNTSpecified {
            get {
                return this.iTEM_AMOUNTFieldSpecified;
            }
            set {
                this.iTEM_AMOUNTFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal QUANTITY {
            get {
                return this.qUANTITYField;
            }
            set {
                this.qUANTITYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QUANTITYSpecified {
            get {
                return this.qUANTITYFieldSpecified;
            }
            set {
                this.qUANTITYFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PO_UNIT {
            get {
                return this.pO_UNITField;
            }
            set {
                this.pO_UNITField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PO_UNIT_ISO {
            get {
                return this.pO_UNIT_ISOField;
            }
            set {
                this.pO_UNIT_ISOField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal PO_PR_QNT {
            get {
                return this.pO_PR_QNTField;
            }
            set {
                this.pO_PR_QNTField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PO_PR_QNTSpecified {
            get {
                return this.pO_PR_QNTFieldSpecified;
            }
            set {
                this.pO_PR_QNTFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PO_PR_UOM {
            get {
                return this.pO_PR_UOMField;
            }
            set {
                this.pO_PR_UOMField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PO_PR_UOM_ISO {
            get {
                return this.pO_PR_UOM_ISOField;
            }
            set {
                this.pO_PR_UOM_ISOField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GL_ACCOUNT {
            get {
                return this.gL_ACCOUNTField;
            }
            set {
                this.gL_ACCOUNTField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string COSTCENTER {
            get {
                return this.cOSTCENTERField;
            }
            set {
                this.cOSTCENTERField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SD_DOC {
            get {
                return this.sD_DOCField;
            }
            set {
                this.sD_DOCField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SDOC_ITEM {
            get {
                return this.sDOC_ITEMField;
            }
            set {
                this.sDOC_ITEMField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ASSET_NO {
            get {
                return this.aSSET_NOField;
            }
            set {
                this.aSSET_NOField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SUB_NUMBER {
            get {
                return this.sUB_NUMBERField;
            }
            set {
                this.sUB_NUMBERField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ORDERID {
            get {
                return this.oRDERIDField;
            }
            set {
                this.oRDERIDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REF_DATE {
            get {
                return this.rEF_DATEField;
            }
            set {
                this.rEF_DATEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CMMT_ITEM {
            get {
                return this.cMMT_ITEMField;
            }
            set {
                this.cMMT_ITEMField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FUNDS_CTR {
            get {
                return this.fUNDS_CTRField;
            }
            set {
                this.fUNDS_CTRField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FUNC_AREA {
            get {
                return this.fUNC_AREAField;
            }
            set {
                this.fUNC_AREAField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FUND {
            get {
                return this.fUNDField;
            }
            set {
                this.fUNDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BUS_AREA {
            get {
                return this.bUS_AREAField;
            }
            set {
                this.bUS_AREAField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string RL_EST_KEY {
            get {
                return this.rL_EST_KEYField;
            }
            set {
                this.rL_EST_KEYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CO_AREA {
            get {
                return this.cO_AREAField;
            }
            set {
                this.cO_AREAField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string COSTOBJECT {
            get {
                return this.cOSTOBJECTField;
            }
            set {
                this.cOSTOBJECTField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string NETWORK {
            get {
                return this.nETWORKField;
            }
            set {
                this.nETWORKField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ACTIVITY {
            get {
                return this.aCTIVITYField;
            }
            set {
                this.aCTIVITYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PROFIT_SEGM_NO {
            get {
                return this.pROFIT_SEGM_NOField;
            }
            set {
                this.pROFIT_SEGM_NOField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PROFIT_CTR {
            get {
                return this.pROFIT_CTRField;
            }
            set {
                this.pROFIT_CTRField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string WBS_ELEM {
            get {
                return this.wBS_ELEMField;
            }
            set {
                this.wBS_ELEMField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GRANT_NBR {
            get {
                return this.gRANT_NBRField;
            }
            set {
                this.gRANT_NBRField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CMMT_ITEM_LONG {
            get {
                return this.cMMT_ITEM_LONGField;
            }
            set {
                this.cMMT_ITEM_LONGField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FUNC_AREA_LONG {
            get {
                return this.fUNC_AREA_LONGField;
            }
            set {
                this.fUNC_AREA_LONGField = value;
            }
        }
    }
}
