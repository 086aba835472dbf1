namespace Meldanix.SAP.POReference {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public partial class BAPIEKKOL {
        
        private string pO_NUMBERField;
        
        private string cO_CODEField;
        
        private string dOC_CATField;
        
        private string dOC_TYPEField;
        
        private string cNTRL_INDField;
        
        private string dELETE_INDField;
        
        private string sTATUSField;
        
        private string cREATED_ONField;
        
        private string cREATED_BYField;
        
        private string iTEM_INTVLField;
        
        private string lAST_ITEMField;
        
        private string vENDORField;
        
        private string lANGUAGEField;
        
        private string pMNTTRMSField;
        
        private decimal dSCNT1_TOField;
        
        private bool dSCNT1_TOFieldSpecified;
        
        private decimal dSCNT2_TOField;
        
        private bool dSCNT2_TOFieldSpecified;
        
        private decimal dSCNT3_TOField;
        
        private bool dSCNT3_TOFieldSpecified;
        
        private decimal cASH_DISC1Field;
        
        private bool cASH_DISC1FieldSpecified;
        
        private decimal cASH_DISC2Field;
        
        private bool cASH_DISC2FieldSpecified;
        
        private string pURCH_ORGField;
        
        private string pUR_GROUPField;
        
        private string cURRENCYField;
        
        private decimal eXCH_RATEField;
        
        private bool eXCH_RATEFieldSpecified;
        
        private string eX_RATE_FXField;
        
        private string dOC_DATEField;
        
        private string vPER_STARTField;
        
        private string vPER_ENDField;
        
        private string aPPLIC_BYField;
        
        private string qUOT_DEADField;
        
        private string bINDG_PERField;
        
        private string wARRANTYField;
        
        private string bIDINV_NOField;
        
        private string qUOTATIONField;
        
        private string qUOT_DATEField;
        
        private string rEF_1Field;
        
        private string sALES_PERSField;
        
        private string tELEPHONEField;
        
        private string sUPPL_VENDField;
        
        private string cUSTOMERField;
        
        private string aGREEMENTField;
        
        private string rEJ_REASONField;
        
        private string cOMPL_DLVField;
        
        private string gR_MESSAGEField;
        
        private string sUPPL_PLNTField;
        
        private string rCVG_VENDField;
        
        private string iNCOTERMS1Field;
        
        private string iNCOTERMS2Field;
        
        private decimal tARGET_VALField;
        
        private bool tARGET_VALFieldSpecified;
        
        private string cOLL_NOField;
        
        private string dOC_CONDField;
        
        private string pROCEDUREField;
        
        private string uPDATE_GRPField;
        
        private string dIFF_INVField;
        
        private string eXPORT_NOField;
        
        private string oUR_REFField;
        
        private string lOGSYSTEMField;
        
        private string sUBITEMINTField;
        
        private string mAST_CONDField;
        
        private string rEL_GROUPField;
        
        private string rEL_STRATField;
        
        private string rEL_INDField;
        
        private string rEL_STATUSField;
        
        private string sUBJ_TO_RField;
        
        private string tAXR_CNTRYField;
        
        private string sCHED_INDField;
        
        private string vEND_NAMEField;
        
        private string cURRENCY_ISOField;
        
        private decimal eXCH_RATE_CMField;
        
        private bool eXCH_RATE_CMFieldSpecified;
        
        private string hOLDField;
        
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
        public string CO_CODE {
            get {
                return this.cO_CODEField;
            }
            set {
                this.cO_CODEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DOC_CAT {
            get {
                return this.dOC_CATField;
            }
            set {
                this.dOC_CATField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DOC_TYPE {
            get {
                return this.dOC_TYPEField;
            }
            set {
                this.dOC_TYPEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CNTRL_IND {
            get {
                return this.cNTRL_INDField;
            }
            set {
                this.cNTRL_INDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DELETE_IND {
            get {
                return this.dELETE_INDField;
            }
            set {
                this.dELETE_INDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string STATUS {
            get {
                return this.sTATUSField;
            }
            set {
                this.sTATUSField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CREATED_ON {
            get {
                return this.cREATED_ONField;
            }
            set {
                this.cREATED_ONField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CREATED_BY {
            get {
                return this.cREATED_BYField;
            }
            set {
                this.cREATED_BYField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ITEM_INTVL {
            get {
                return this.iTEM_INTVLField;
            }
            set {
                this.iTEM_INTVLField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LAST_ITEM {
            get {
                return this.lAST_ITEMField;
            }
            set {
                this.lAST_ITEMField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VENDOR {
            get {
                return this.vENDORField;
            }
            set {
                this.vENDORField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LANGUAGE {
            get {
                return this.lANGUAGEField;
            }
            set {
                this.lANGUAGEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PMNTTRMS {
            get {
                return this.pMNTTRMSField;
            }
            set {
                this.pMNTTRMSField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal DSCNT1_TO {
            get {
                return this.dSCNT1_TOField;
            }
            set {
                this.dSCNT1_TOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DSCNT1_TOSpecified {
            get {
                return this.dSCNT1_TOFieldSpecified;
            }
            set {
                this.dSCNT1_TOFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal DSCNT2_TO {
            get {
                return this.dSCNT2_TOField;
            }
            set {
                this.dSCNT2_TOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DSCNT2_TOSpecified {
            get {
                return this.dSCNT2_TOFieldSpecified;
            }
            set {
                this.dSCNT2_TOFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal DSCNT3_TO {
            get {
                return this.dSCNT3_TOField;
            }
            set {
                this.dSCNT3_TOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DSCNT3_TOSpecified {
            get {
                return this.dSCNT3_TOFieldSpecified;
            }
            set {
                this.dSCNT3_TOFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal CASH_DISC1 {
            get {
                return this.cASH_DISC1Field;
            }
            set {
                this.cASH_DISC1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CASH_DISC1Specified {
            get {
                return this.cASH_DISC1FieldSpecified;
            }
            set {
                this.cASH_DISC1FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal CASH_DISC2 {
            get {
                return this.cASH_DISC2Field;
            }
            set {
                this.cASH_DISC2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CASH_DISC2Specified {
            get {
                return this.cASH_DISC2FieldSpecified;
            }
            set {
                this.cASH_DISC2FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PURCH_ORG {
            get {
                return this.pURCH_ORGField;
            }
            set {
                this.pURCH_ORGField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PUR_GROUP {
            get {
                return this.pUR_GROUPField;
            }
            set {
                this.pUR_GROUPField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CURRENCY {
            get {
                return this.cURRENCYField;
            }
            set {
                this.cURRENCYField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal EXCH_RATE {
            get {
                return this.eXCH_RATEField;
            }
            set {
                this.eXCH_RATEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EXCH_RATESpecified {
            get {
                return this.eXCH_RATEFieldSpecified;
            }
            set {
                this.eXCH_RATEFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EX_RATE_FX {
            get {
                return this.eX_RATE_FXField;
            }
            set {
                this.eX_RATE_FXField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DOC_DATE {
            get {
                return this.dOC_DATEField;
            }
            set {
                this.dOC_DATEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VPER_START {
            get {
                return this.vPER_STARTField;
            }
            set {
                this.vPER_STARTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VPER_END {
            get {
                return this.vPER_ENDField;
            }
            set {
                this.vPER_ENDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string APPLIC_BY {
            get {
                return this.aPPLIC_BYField;
            }
            set {
                this.aPPLIC_BYField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string QUOT_DEAD {
            get {
                return this.qUOT_DEADField;
            }
            set {
                this.qUOT_DEADField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BINDG_PER {
            get {
                return this.bINDG_PERField;
            }
            set {
                this.bINDG_PERField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string WARRANTY {
            get {
                return this.wARRANTYField;
            }
            set {
                this.wARRANTYField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BIDINV_NO {
            get {
                return this.bIDINV_NOField;
            }
            set {
                this.bIDINV_NOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string QUOTATION {
            get {
                return this.qUOTATIONField;
            }
            set {
                this.qUOTATIONField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string QUOT_DATE {
            get {
                return this.qUOT_DATEField;
            }
            set {
                this.qUOT_DATEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REF_1 {
            get {
                return this.rEF_1Field;
            }
            set {
                this.rEF_1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SALES_PERS {
            get {
                return this.sALES_PERSField;
            }
            set {
                this.sALES_PERSField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TELEPHONE {
            get {
                return this.tELEPHONEField;
            }
            set {
                this.tELEPHONEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SUPPL_VEND {
            get {
                return this.sUPPL_VENDField;
            }
            set {
                this.sUPPL_VENDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CUSTOMER {
            get {
                return this.cUSTOMERField;
            }
            set {
                this.cUSTOMERField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AGREEMENT {
            get {
                return this.aGREEMENTField;
            }
            set {
                this.aGREEMENTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REJ_REASON {
            get {
                return this.rEJ_REASONField;
            }
            set {
                this.rEJ_REASONField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string COMPL_DLV {
            get {
                return this.cOMPL_DLVField;
            }
            set {
                this.cOMPL_DLVField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GR_MESSAGE {
            get {
                return this.gR_MESSAGEField;
            }
            set {
                this.gR_MESSAGEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SUPPL_PLNT {
            get {
                return this.sUPPL_PLNTField;
            }
            set {
                this.sUPPL_PLNTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string RCVG_VEND {
            get {
                return this.rCVG_VENDField;
            }
            set {
                this.rCVG_VENDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string INCOTERMS1 {
            get {
                return this.iNCOTERMS1Field;
            }
            set {
                this.iNCOTERMS1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string INCOTERMS2 {
            get {
                return this.iNCOTERMS2Field;
            }
            set {
                this.iNCOTERMS2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal TARGET_VAL {
            get {
                return this.tARGET_VALField;
            }
            set {
                this.tARGET_VALField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TARGET_VALSpecified {
            get {
                return this.tARGET_VALFieldSpecified;
            }
            set {
                this.tARGET_VALFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string COLL_NO {
            get {
                return this.cOLL_NOField;
            }
            set {
                this.cOLL_NOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DOC_COND {
            get {
                return this.dOC_CONDField;
            }
            set {
                this.dOC_CONDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PROCEDURE {
            get {
                return this.pROCEDUREField;
            }
            set {
                this.pROCEDUREField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string UPDATE_GRP {
            get {
                return this.uPDATE_GRPField;
            }
            set {
                this.uPDATE_GRPField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DIFF_INV {
            get {
                return this.dIFF_INVField;
            }
            set {
                this.dIFF_INVField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EXPORT_NO {
            get {
                return this.eXPORT_NOField;
            }
            set {
                this.eXPORT_NOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string OUR_REF {
            get {
                return this.oUR_REFField;
            }
            set {
                this.oUR_REFField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LOGSYSTEM {
            get {
                return this.lOGSYSTEMField;
            }
            set {
                this.lOGSYSTEMField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SUBITEMINT {
            get {
                return this.sUBITEMINTField;
            }
            set {
                this.sUBITEMINTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MAST_COND {
            get {
                return this.mAST_CONDField;
            }
            set {
                this.mAST_CONDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REL_GROUP {
            get {
                return this.rEL_GROUPField;
            }
            set {
                this.rEL_GROUPField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REL_STRAT {
            get {
                return this.rEL_STRATField;
            }
            set {
                this.rEL_STRATField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REL_IND {
            get {
                return this.rEL_INDField;
            }
            set {
                this.rEL_INDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REL_STATUS {
            get {
                return this.rEL_STATUSField;
            }
            set {
                this.rEL_STATUSField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SUBJ_TO_R {
            get {
                return this.sUBJ_TO_RField;
            }
            set {
                this.sUBJ_TO_RField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TAXR_CNTRY {
            get {
                return this.tAXR_CNTRYField;
            }
            set {
                this.tAXR_CNTRYField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SCHED_IND {
            get {
                return this.sCHED_INDField;
            }
            set {
                this.sCHED_INDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VEND_NAME {
            get {
                return this.vEND_NAMEField;
            }
            set {
                this.vEND_NAMEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CURRENCY_ISO {
            get {
                return this.cURRENCY_ISOField;
            }
            set {
                this.cURRENCY_ISOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal EXCH_RATE_CM {
            get {
                return this.eXCH_RATE_CMField;
            }
            set {
                this.eXCH_RATE_CMField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EXCH_RATE_CMSpecified {
            get {
                return this.eXCH_RATE_CMFieldSpecified;
            }
            set {
                this.eXCH_RATE_CMFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string HOLD {
            get {
                return this.hOLDField;
            }
            set {
                this.hOLDField = value;
            }
        }
    }
}
