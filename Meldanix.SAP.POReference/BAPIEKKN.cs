namespace Meldanix.SAP.POReference {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public class BAPIEKKN {
        
        private string pO_ITEMField;
        
        private string sERIAL_NOField;
        
        private decimal qUANTITYField;
        
        private bool qUANTITYFieldSpecified;
        
        private decimal dISTR_PERCField;
        
        private bool dISTR_PERCFieldSpecified;
        
        private string g_L_ACCTField;
        
        private string bUS_AREAField;
        
        private string cOST_CTRField;
        
        private string pROJ_EXTField;
        
        private string sD_DOCField;
        
        private string sDOC_ITEMField;
        
        private string sCHED_LINEField;
        
        private string aSSET_NOField;
        
        private string sUB_NUMBERField;
        
        private string oRDER_NOField;
        
        private string gR_RCPTField;
        
        private string uNLOAD_PTField;
        
        private string cO_AREAField;
        
        private string tO_COSTCTRField;
        
        private string tO_ORDERField;
        
        private string tO_PROJECTField;
        
        private string cOST_OBJField;
        
        private string pROF_SEGMField;
        
        private string pROFIT_CTRField;
        
        private string wBS_ELEM_EField;
        
        private string nETWORKField;
        
        private string rOUTING_NOField;
        
        private string rL_EST_KEYField;
        
        private string cOUNTERField;
        
        private string pART_ACCTField;
        
        private string cMMT_ITEMField;
        
        private string rEC_INDField;
        
        private string fUNDS_CTRField;
        
        private string fUNDField;
        
        private string fUNC_AREAField;
        
        private string rEF_DATEField;
        
        private string aCTIVITYField;
        
        private string gRANT_NBRField;
        
        private string cMMT_ITEM_LONGField;
        
        private string fUNC_AREA_LONGField;
        
        private string fUNDS_RESField;
        
        private string rES_ITEMField;
        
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
        public string SERIAL_NO {
            get {
                return this.sERIAL_NOField;
            }
            set {
                this.sERIAL_NOField = value;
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
        public decimal DISTR_PERC {
            get {
                return this.dISTR_PERCField;
            }
            set {
                this.dISTR_PERCField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DISTR_PERCSpecified {
            get {
                return this.dISTR_PERCFieldSpecified;
            }
            set {
                this.dISTR_PERCFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string G_L_ACCT {
            get {
                return this.g_L_ACCTField;
            }
            set {
                this.g_L_ACCTField = value;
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
        public string COST_CTR {
            get {
                return this.cOST_CTRField;
            }
            set {
                this.cOST_CTRField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PROJ_EXT {
            get {
                return this.pROJ_EXTField;
            }
            set {
                this.pROJ_EXTField = value;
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
        public string SCHED_LINE {
            get {
                return this.sCHED_LINEField;
            }
            set {
                this.sCHED_LINEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ASSET_NO {
            get {
                return this.aSSET_NOField;
            }
            set {
                this.aSSET_NOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SUB_NUMBER {
            get {
                return this.sUB_NUMBERField;
            }
            set {
                this.sUB_NUMBERField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ORDER_NO {
            get {
                return this.oRDER_NOField;
            }
            set {
                this.oRDER_NOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GR_RCPT {
            get {
                return this.gR_RCPTField;
            }
            set {
                this.gR_RCPTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string UNLOAD_PT {
            get {
                return this.uNLOAD_PTField;
            }
            set {
                this.uNLOAD_PTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CO_AREA {
            get {
                return this.cO_AREAField;
            }
            set {
                this.cO_AREAField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TO_COSTCTR {
            get {
                return this.tO_COSTCTRField;
            }
            set {
                this.tO_COSTCTRField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TO_ORDER {
            get {
                return this.tO_ORDERField;
            }
            set {
                this.tO_ORDERField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TO_PROJECT {
            get {
                return this.tO_PROJECTField;
            }
            set {
                this.tO_PROJECTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string COST_OBJ {
            get {
                return this.cOST_OBJField;
            }
            set {
                this.cOST_OBJField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PROF_SEGM {
            get {
                return this.pROF_SEGMField;
            }
            set {
                this.pROF_SEGMField = value;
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
        public string WBS_ELEM_E {
            get {
                return this.wBS_ELEM_EField;
            }
            set {
                this.wBS_ELEM_EField = value;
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
        public string ROUTING_NO {
            get {
                return this.rOUTING_NOField;
            }
            set {
                this.rOUTING_NOField = value;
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
        public string COUNTER {
            get {
                return this.cOUNTERField;
            }
            set {
                this.cOUNTERField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PART_ACCT {
            get {
                return this.pART_ACCTField;
            }
            set {
                this.pART_ACCTField = value;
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
        public string REC_IND {
            get {
                return this.rEC_INDField;
            }
            set {
                this.rEC_INDField = value;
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
        public string FUND {
            get {
                return this.fUNDField;
            }
            set {
                this.fUNDField = value;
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
        public string REF_DATE {
            get {
                return this.rEF_DATEField;
            }
            set {
                this.rEF_DATEField = value;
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
        public string FUNDS_RES {
            get {
                return this.fUNDS_RESField;
            }
            set {
                this.fUNDS_RESField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string RES_ITEM {
            get {
                return this.rES_ITEMField;
            }
            set {
                this.rES_ITEMField = value;
            }
        }
    }
}
