namespace Meldanix.SAP.InvoiceReference {
    using System.Diagnostics;
    using System.Xml.Serialization;
    using System;
    using System.Web.Services.Protocols;
    using System.Xml.Schema;
    using System.ComponentModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public class BAPI_INCINV_CREATE_HEADER {
        
        private string iNVOICE_INDField;
        
        private string dOC_TYPEField;
        
        private string dOC_DATEField;
        
        private string pSTNG_DATEField;
        
        private string rEF_DOC_NOField;
        
        private string cOMP_CODEField;
        
        private string dIFF_INVField;
        
        private string cURRENCYField;
        
        private string cURRENCY_ISOField;
        
        private decimal eXCH_RATEField;
        
        private bool eXCH_RATEFieldSpecified;
        
        private decimal eXCH_RATE_VField;
        
        private bool eXCH_RATE_VFieldSpecified;
        
        private decimal gROSS_AMOUNTField;
        
        private bool gROSS_AMOUNTFieldSpecified;
        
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
        
        private string pYMT_METHField;
        
        private string pMTMTHSUPLField;
        
        private string iNV_DOC_NOField;
        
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
        
        private string lOT_NUMBERField;
        
        private string iTEM_TEXTField;
        
        private string j_1BNFTYPEField;
        
        private string eU_TRIANG_DEALField;
        
        private string rEPCOUNTRYField;
        
        private string vAT_REG_NOField;
        
        private string bUSINESS_PLACEField;
        
        private decimal tAX_EXCH_RATEField;
        
        private bool tAX_EXCH_RATEFieldSpecified;
        
        private string gOODS_AFFECTEDField;
        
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
        public decimal GROSS_AMOUNT {
            get {
                return this.gROSS_AMOUNTField;
            }
            set {
                this.gROSS_AMOUNTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GROSS_AMOUNTSpecified {
            get {
                return this.gROSS_AMOUNTFieldSpecified;
            }
            set {
                this.gROSS_AMOUNTFieldSpecified = value;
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
        public string INV_DOC_NO {
            get {
                return this.iNV_DOC_NOField;
            }
            set {
                this.iNV_DOC_NOField = value;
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
        public string LOT_NUMBER {
            get {
                return this.lOT_NUMBERField;
            }
            set {
                this.lOT_NUMBERField = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EU_TRIANG_DEAL {
            get {
                return this.eU_TRIANG_DEALField;
            }
            set {
                this.eU_TRIANG_DEALField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REPCOUNTRY {
            get {
                return this.rEPCOUNTRYField;
            }
            set {
                this.rEPCOUNTRYField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VAT_REG_NO {
            get {
                return this.vAT_REG_NOField;
            }
            set {
                this.vAT_REG_NOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BUSINESS_PLACE {
            get {
                return this.bUSINESS_PLACEField;
            }
            set {
                this.bUSINESS_PLACEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal TAX_EXCH_RATE {
            get {
                return this.tAX_EXCH_RATEField;
            }
            set {
                this.tAX_EXCH_RATEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TAX_EXCH_RATESpecified {
            get {
                return this.tAX_EXCH_RATEFieldSpecified;
            }
            set {
                this.tAX_EXCH_RATEFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GOODS_AFFECTED {
            get {
                return this.gOODS_AFFECTEDField;
            }
            set {
                this.gOODS_AFFECTEDField = value;
            }
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class MI_POInvoice_osCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        internal MI_POInvoice_osCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
        
        public BAPI_INCINV_CREATE_ACCOUNT[] ACCOUNTINGDATA {
            get {
                this.RaiseExceptionIfNecessary();
                return ((BAPI_INCINV_CREATE_ACCOUNT[])(this.results[1]));
            }
        }
        
        public BAPIPAREX[] EXTENSIONIN {
            get {
                this.RaiseExceptionIfNecessary();
                return ((BAPIPAREX[])(this.results[2]));
            }
        }
        
        public BAPI_INCINV_CREATE_GL_ACCOUNT[] GLACCOUNTDATA {
            get {
                this.RaiseExceptionIfNecessary();
                return ((BAPI_INCINV_CREATE_GL_ACCOUNT[])(this.results[3]));
            }
        }
        
        public BAPI_INCINV_CREATE_ITEM[] ITEMDATA {
            get {
                this.RaiseExceptionIfNecessary();
                return ((BAPI_INCINV_CREATE_ITEM[])(this.results[4]));
            }
        }
        
        public BAPI_INCINV_CREATE_MATERIAL[] MATERIALDATA {
            get {
                this.RaiseExceptionIfNecessary();
                return ((BAPI_INCINV_CREATE_MATERIAL[])(this.results[5]));
            }
        }
        
        public BAPIRET2[] RETURN {
            get {
                this.RaiseExceptionIfNecessary();
                return ((BAPIRET2[])(this.results[6]));
            }
        }
        
        public BAPI_INCINV_CREATE_TAX[] TAXDATA {
            get {
                this.RaiseExceptionIfNecessary();
                return ((BAPI_INCINV_CREATE_TAX[])(this.results[7]));
            }
        }
        
        public BAPI_INCINV_CREATE_VENDORSPLIT[] VENDORITEMSPLITDATA {
            get {
                this.RaiseExceptionIfNecessary();
                return ((BAPI_INCINV_CREATE_VENDORSPLIT[])(this.results[8]));
            }
        }
        
        public BAPI_INCINV_CREATE_WITHTAX[] WITHTAXDATA {
            get {
                this.RaiseExceptionIfNecessary();
                return ((BAPI_INCINV_CREATE_WITHTAX[])(this.results[9]));
            }
        }
        
        public string INVOICEDOCNUMBER {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[10]));
            }
        }
    }
}
