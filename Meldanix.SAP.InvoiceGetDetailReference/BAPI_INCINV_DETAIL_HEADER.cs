namespace Meldanix.SAP.InvoiceGetDetailReference {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public class BAPI_INCINV_DETAIL_HEADER {
        
        private string iNV_DOC_NOField;
        
        private string fISC_YEARField;
        
        private string iNVOICE_INDField;
        
        private string dOC_TYPEField;
        
        private string dOC_DATEField;
        
        private string pSTNG_DATEField;
        
        private string uSERNAMEField;
        
        private string rEF_DOC_NOField;
        
        private string cOMP_CODEField;
        
        private string dIFF_INVField;
        
        private string cURRENCYField;
        
        private string cURRENCY_ISOField;
        
        private decimal eXCH_RATEField;
        
        private bool eXCH_RATEFieldSpecified;
        
        private decimal eXCH_RATE_VField;
        
        private bool eXCH_RATE_VFieldSpecified;
        
        private decimal gROSS_AMNTField;
        
        private bool gROSS_AMNTFieldSpecified;
        
        private string cALC_TAX_INDField;
        
        private string pMNTTRMSField;
        
        private string bLINE_DATEField;
        
        private decimal dSCT_DAYS1Field;
        
        private bool dSCT_DAYS1FieldSpecified;
        
        private decimal dSCT_DAYS2Field;
        
        private bool dSCT_DAYS2FieldSpecified;
        
        private decimal nETTERMSField;
        
        private bool nETTERMSFieldSpecified;
        
        private decimal dSCT_PCT1Field;
        
        private bool dSCT_PCT1FieldSpecified;
        
        private decimal dSCT_PCT2Field;
        
        private bool dSCT_PCT2FieldSpecified;
        
        private string iV_CATEGORYField;
        
        private string hEADER_TXTField;
        
        private string pMNT_BLOCKField;
        
        private decimal dEL_COSTSField;
        
        private bool dEL_COSTSFieldSpecified;
        
        private string dEL_COSTS_TAXCField;
        
        private string dEL_COSTS_TAXJField;
        
        private string pERSON_EXTField;
        
        private string eNTRY_DATEField;
        
        private string eNTRY_TIMEField;
        
        private decimal dISCNTField;
        
        private bool dISCNTFieldSpecified;
        
        private string sAPRELEASEField;
        
        private string lOG_SYSTEMField;
        
        private string rEVERSAL_DOCField;
        
        private string rEVERSAL_DOC_YEARField;
        
        private decimal aUTINVREDField;
        
        private bool aUTINVREDFieldSpecified;
        
        private decimal tAXINVREDField;
        
        private bool tAXINVREDFieldSpecified;
        
        private decimal vEND_ERRORField;
        
        private bool vEND_ERRORFieldSpecified;
        
        private decimal tAX_ERRORField;
        
        private bool tAX_ERRORFieldSpecified;
        
        private string pYMT_METHField;
        
        private string pMTMTHSUPLField;
        
        private string iNVOICE_STATUSField;
        
        private string sCBANK_INDField;
        
        private string sUPCOUNTRYField;
        
        private string bLLSRV_INDField;
        
        private string rEF_DOC_NO_LONGField;
        
        private decimal dSCT_AMOUNTField;
        
        private bool dSCT_AMOUNTFieldSpecified;
        
        private string pO_SUB_NOField;
        
        private string pO_CHECKDGField;
        
        private string pO_REF_NOField;
        
        private string pAYEE_PAYERField;
        
        private string pARTNER_BKField;
        
        private string hOUSEBANKIDField;
        
        private string aLLOC_NMBRField;
        
        private string pAYMT_REFField;
        
        private string iNV_REF_NOField;
        
        private string iNV_YEARField;
        
        private string iNV_REC_DATEField;
        
        private string pLANNING_LEVELField;
        
        private string pLANNING_DATEField;
        
        private string fIXEDTERMSField;
        
        private string bUS_AREAField;
        
        private string iTEM_TEXTField;
        
        private string j_1BNFTYPEField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string INV_DOC_NO {
            get {
                return this.iNV_DOC_NOField;
            }
            set {
                this.iNV_DOC_NOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FISC_YEAR {
            get {
                return this.fISC_YEARField;
            }
            set {
                this.fISC_YEARField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string INVOICE_IND {
            get {
                return this.iNVOICE_INDField;
            }
            set {
                this.iNVOICE_INDField = value;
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
        public string DOC_DATE {
            get {
                return this.dOC_DATEField;
            }
            set {
                this.dOC_DATEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PSTNG_DATE {
            get {
                return this.pSTNG_DATEField;
            }
            set {
                this.pSTNG_DATEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string USERNAME {
            get {
                return this.uSERNAMEField;
            }
            set {
                this.uSERNAMEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REF_DOC_NO {
            get {
                return this.rEF_DOC_NOField;
            }
            set {
                this.rEF_DOC_NOField = value;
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
        public string DIFF_INV {
            get {
                return this.dIFF_INVField;
            }
            set {
                this.dIFF_INVField = value;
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
        public string CURRENCY_ISO {
            get {
                return this.cURRENCY_ISOField;
            }
            set {
                this.cURRENCY_ISOField = value;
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
        public decimal EXCH_RATE_V {
            get {
                return this.eXCH_RATE_VField;
            }
            set {
                this.eXCH_RATE_VField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EXCH_RATE_VSpecified {
            get {
                return this.eXCH_RATE_VFieldSpecified;
            }
            set {
                this.eXCH_RATE_VFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal GROSS_AMNT {
            get {
                return this.gROSS_AMNTField;
            }
            set {
                this.gROSS_AMNTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GROSS_AMNTSpecified {
            get {
                return this.gROSS_AMNTFieldSpecified;
            }
            set {
                this.gROSS_AMNTFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CALC_TAX_IND {
            get {
                return this.cALC_TAX_INDField;
            }
            set {
                this.cALC_TAX_INDField = value;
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
        public string BLINE_DATE {
            get {
                return this.bLINE_DATEField;
            }
            set {
                this.bLINE_DATEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal DSCT_DAYS1 {
            get {
                return this.dSCT_DAYS1Field;
            }
            set {
                this.dSCT_DAYS1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DSCT_DAYS1Specified {
            get {
                return this.dSCT_DAYS1FieldSpecified;
            }
            set {
                this.dSCT_DAYS1FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal DSCT_DAYS2 {
            get {
                return this.dSCT_DAYS2Field;
            }
            set {
                this.dSCT_DAYS2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DSCT_DAYS2Specified {
            get {
                return this.dSCT_DAYS2FieldSpecified;
            }
            set {
                this.dSCT_DAYS2FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal NETTERMS {
            get {
                return this.nETTERMSField;
            }
            set {
                this.nETTERMSField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NETTERMSSpecified {
            get {
                return this.nETTERMSFieldSpecified;
            }
            set {
                this.nETTERMSFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal DSCT_PCT1 {
            get {
                return this.dSCT_PCT1Field;
            }
            set {
                this.dSCT_PCT1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DSCT_PCT1Specified {
            get {
                return this.dSCT_PCT1FieldSpecified;
            }
            set {
                this.dSCT_PCT1FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal DSCT_PCT2 {
            get {
                return this.dSCT_PCT2Field;
            }
            set {
                this.dSCT_PCT2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DSCT_PCT2Specified {
            get {
                return this.dSCT_PCT2FieldSpecified;
            }
            set {
                this.dSCT_PCT2FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IV_CATEGORY {
            get {
                return this.iV_CATEGORYField;
            }
            set {
                this.iV_CATEGORYField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string HEADER_TXT {
            get {
                return this.hEADER_TXTField;
            }
            set {
                this.hEADER_TXTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PMNT_BLOCK {
            get {
                return this.pMNT_BLOCKField;
            }
            set {
                this.pMNT_BLOCKField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal DEL_COSTS {
            get {
                return this.dEL_COSTSField;
            }
            set {
                this.dEL_COSTSField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DEL_COSTSSpecified {
            get {
                return this.dEL_COSTSFieldSpecified;
            }
            set {
                this.dEL_COSTSFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DEL_COSTS_TAXC {
            get {
                return this.dEL_COSTS_TAXCField;
            }
            set {
                this.dEL_COSTS_TAXCField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DEL_COSTS_TAXJ {
            get {
                return this.dEL_COSTS_TAXJField;
            }
            set {
                this.dEL_COSTS_TAXJField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PERSON_EXT {
            get {
                return this.pERSON_EXTField;
            }
            set {
                this.pERSON_EXTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ENTRY_DATE {
            get {
                return this.eNTRY_DATEField;
            }
            set {
                this.eNTRY_DATEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ENTRY_TIME {
            get {
                return this.eNTRY_TIMEField;
            }
            set {
                this.eNTRY_TIMEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal DISCNT {
            get {
                return this.dISCNTField;
            }
            set {
                this.dISCNTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DISCNTSpecified {
            get {
                return this.dISCNTFieldSpecified;
            }
            set {
                this.dISCNTFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SAPRELEASE {
            get {
                return this.sAPRELEASEField;
            }
            set {
                this.sAPRELEASEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LOG_SYSTEM {
            get {
                return this.lOG_SYSTEMField;
            }
            set {
                this.lOG_SYSTEMField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REVERSAL_DOC {
            get {
                return this.rEVERSAL_DOCField;
            }
            set {
                this.rEVERSAL_DOCField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REVERSAL_DOC_YEAR {
            get {
                return this.rEVERSAL_DOC_YEARField;
            }
            set {
                this.rEVERSAL_DOC_YEARField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal AUTINVRED {
            get {
                return this.aUTINVREDField;
            }
            set {
                this.aUTINVREDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AUTINVREDSpecified {
            get {
                return this.aUTINVREDFieldSpecified;
            }
            set {
                this.aUTINVREDFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal TAXINVRED {
            get {
                return this.tAXINVREDField;
            }
            set {
                this.tAXINVREDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TAXINVREDSpecified {
            get {
                return this.tAXINVREDFieldSpecified;
            }
            set {
                this.tAXINVREDFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal VEND_ERROR {
            get {
                return this.vEND_ERRORField;
            }
            set {
                this.vEND_ERRORField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VEND_ERRORSpecified {
            get {
                return this.vEND_ERRORFieldSpecified;
            }
            set {
                this.vEND_ERRORFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal TAX_ERROR {
            get {
                return this.tAX_ERRORField;
            }
            set {
                this.tAX_ERRORField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TAX_ERRORSpecified {
            get {
                return this.tAX_ERRORFieldSpecified;
            }
            set {
                this.tAX_ERRORFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PYMT_METH {
            get {
                return this.pYMT_METHField;
            }
            set {
                this.pYMT_METHField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PMTMTHSUPL {
            get {
                return this.pMTMTHSUPLField;
            }
            set {
                this.pMTMTHSUPLField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string INVOICE_STATUS {
            get {
                return this.iNVOICE_STATUSField;
            }
            set {
                this.iNVOICE_STATUSField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SCBANK_IND {
            get {
                return this.sCBANK_INDField;
            }
            set {
                this.sCBANK_INDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SUPCOUNTRY {
            get {
                return this.sUPCOUNTRYField;
            }
            set {
                this.sUPCOUNTRYField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BLLSRV_IND {
            get {
                return this.bLLSRV_INDField;
            }
            set {
                this.bLLSRV_INDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REF_DOC_NO_LONG {
            get {
                return this.rEF_DOC_NO_LONGField;
            }
            set {
                this.rEF_DOC_NO_LONGField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal DSCT_AMOUNT {
            get {
                return this.dSCT_AMOUNTField;
            }
            set {
                this.dSCT_AMOUNTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DSCT_AMOUNTSpecified {
            get {
                return this.dSCT_AMOUNTFieldSpecified;
            }
            set {
                this.dSCT_AMOUNTFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PO_SUB_NO {
            get {
                return this.pO_SUB_NOField;
            }
            set {
                this.pO_SUB_NOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PO_CHECKDG {
            get {
                return this.pO_CHECKDGField;
            }
            set {
                this.pO_CHECKDGField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PO_REF_NO {
            get {
                return this.pO_REF_NOField;
            }
            set {
                this.pO_REF_NOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PAYEE_PAYER {
            get {
                return this.pAYEE_PAYERField;
            }
            set {
                this.pAYEE_PAYERField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PARTNER_BK {
            get {
                return this.pARTNER_BKField;
            }
            set {
                this.pARTNER_BKField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string HOUSEBANKID {
            get {
                return this.hOUSEBANKIDField;
            }
            set {
                this.hOUSEBANKIDField = value;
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
        public string PAYMT_REF {
            get {
                return this.pAYMT_REFField;
            }
            set {
                this.pAYMT_REFField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string INV_REF_NO {
            get {
                return this.iNV_REF_NOField;
            }
            set {
                this.iNV_REF_NOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string INV_YEAR {
            get {
                return this.iNV_YEARField;
            }
            set {
                this.iNV_YEARField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string INV_REC_DATE {
            get {
                return this.iNV_REC_DATEField;
            }
            set {
                this.iNV_REC_DATEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PLANNING_LEVEL {
            get {
                return this.pLANNING_LEVELField;
            }
            set {
                this.pLANNING_LEVELField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PLANNING_DATE {
            get {
                return this.pLANNING_DATEField;
            }
            set {
                this.pLANNING_DATEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FIXEDTERMS {
            get {
                return this.fIXEDTERMSField;
            }
            set {
                this.fIXEDTERMSField = value;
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
        public string ITEM_TEXT {
            get {
                return this.iTEM_TEXTField;
            }
            set {
                this.iTEM_TEXTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string J_1BNFTYPE {
            get {
                return this.j_1BNFTYPEField;
            }
            set {
                this.j_1BNFTYPEField = value;
            }
        }
    }
}
