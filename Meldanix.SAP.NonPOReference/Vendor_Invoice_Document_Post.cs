namespace Meldanix.SAP.NonPOReference {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public class BAPIACCR01 {
        
        private string iTEMNO_ACCField;
        
        private string cURR_TYPEField;
        
        private string cURRENCYField;

        private string cURRENCY_ISOField;

        private decimal aMT_DOCCURField;

        private bool aMT_DOCCURFieldSpecified;
        
        private decimal eXCH_RATEField;
        
        private bool eXCH_RATEFieldSpecified;
        
        private decimal aMT_BASEField;
        
        private bool aMT_BASEFieldSpecified;
        
        private decimal dISC_BASEField;
        
        private bool dISC_BASEFieldSpecified;
        
        private decimal eXCH_RATE_VField;
        
        private bool eXCH_RATE_VFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ITEMNO_ACC {
            get {
                return this.iTEMNO_ACCField;
            }
            set {
                this.iTEMNO_ACCField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CURR_TYPE {
            get {
                return this.cURR_TYPEField;
            }
            set {
                this.cURR_TYPEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CURRENCY {
            get {
                return this.cURRENCYField;
            }
            set {
                this.cURRENCYField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CURRENCY_ISO {
            get {
                return this.cURRENCY_ISOField;
            }
            set {
                this.cURRENCY_ISOField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal AMT_DOCCUR {
            get {
                return this.aMT_DOCCURField;
            }
            set {
                this.aMT_DOCCURField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AMT_DOCCURSpecified {
            get {
                return this.aMT_DOCCURFieldSpecified;
            }
            set {
                this.aMT_DOCCURFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal EXCH_RATE {
            get {
                return this.eXCH_RATEField;
            }
            set {
                this.eXCH_RATEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EXCH_RATESpecified {
            get {
                return this.eXCH_RATEFieldSpecified;
            }
            set {
                this.eXCH_RATEFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal AMT_BASE {
            get {
                return this.aMT_BASEField;
            }
            set {
                this.aMT_BASEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AMT_BASESpecified {
            get {
                return this.aMT_BASEFieldSpecified;
            }
            set {
                this.aMT_BASEFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal DISC_BASE {
            get {
                return this.dISC_BASEField;
            }
            set {
                this.dISC_BASEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DISC_BASESpecified {
            get {
                return this.dISC_BASEFieldSpecified;
            }
            set {
                this.dISC_BASEFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal EXCH_RATE_V {
            get {
                return this.eXCH_RATE_VField;
            }
            set {
                this.eXCH_RATE_VField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EXCH_RATE_VSpecified {
            get {
                return this.eXCH_RATE_VFieldSpecified;
            }
            set {
                this.eXCH_RATE_VFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public class BAPIACKECR {
        
        private string iTEMNO_ACCField;
        
        private string fIELDNAMEField;
        
        private string cHARACTERField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ITEMNO_ACC {
            get {
                return this.iTEMNO_ACCField;
            }
            set {
                this.iTEMNO_ACCField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FIELDNAME {
            get {
                return this.fIELDNAMEField;
            }
            set {
                this.fIELDNAMEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CHARACTER {
            get {
                return this.cHARACTERField;
            }
            set {
                this.cHARACTERField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public class BAPIACTX01 {
        
        private string iTEMNO_ACCField;
        
        private string gL_ACCOUNTField;
        
        private string tAX_CODEField;
        
        private string aCCT_KEYField;
        
        private string tAXJURCODEField;
        
        private string cOND_KEYField;
        
        private decimal tAX_RATEField;
        
        private bool tAX_RATEFieldSpecified;
        
        private string tAX_DATEField;
        
        private string sTAT_CONField;
        
        private string tAXJURCODE_DEEPField;
        
        private string tAXJURCODE_LEVELField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ITEMNO_ACC {
            get {
                return this.iTEMNO_ACCField;
            }
            set {
                this.iTEMNO_ACCField = value;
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
        public string ACCT_KEY {
            get {
                return this.aCCT_KEYField;
            }
            set {
                this.aCCT_KEYField = value;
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
        public string COND_KEY {
            get {
                return this.cOND_KEYField;
            }
            set {
                this.cOND_KEYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal TAX_RATE {
            get {
                return this.tAX_RATEField;
            }
            set {
                this.tAX_RATEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TAX_RATESpecified {
            get {
                return this.tAX_RATEFieldSpecified;
            }
            set {
                this.tAX_RATEFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TAX_DATE {
            get {
                return this.tAX_DATEField;
            }
            set {
                this.tAX_DATEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string STAT_CON {
            get {
                return this.sTAT_CONField;
            }
            set {
                this.sTAT_CONField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TAXJURCODE_DEEP {
            get {
                return this.tAXJURCODE_DEEPField;
            }
            set {
                this.tAXJURCODE_DEEPField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TAXJURCODE_LEVEL {
            get {
                return this.tAXJURCODE_LEVELField;
            }
            set {
                this.tAXJURCODE_LEVELField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public class BAPIACAP03 {
        
        private string iTEMNO_ACCField;
        
        private string vENDOR_NOField;
        
        private string rEF_KEY_1Field;
        
        private string rEF_KEY_2Field;
        
        private string rEF_KEY_3Field;
        
        private string gL_ACCOUNTField;
        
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
        
        private string pMTMTHSUPLField;
        
        private string pYMT_METHField;
        
        private string pMNT_BLOCKField;
        
        private string sCBANK_INDField;
        
        private string sUPCOUNTRYField;

        private string sUPCOUNTRY_ISOField;

        private string bLLSRV_INDField;
        
        private string aLLOC_NMBRField;
        
        private string iTEM_TEXTField;
        
        private string pO_SUB_NOField;
        
        private string pO_CHECKDGField;
        
        private string pO_REF_NOField;
        
        private string w_TAX_CODEField;
        
        private string bUSINESSPLACEField;
        
        private string sECTIONCODEField;
        
        private string iNSTR1Field;
        
        private string iNSTR2Field;
        
        private string iNSTR3Field;
        
        private string iNSTR4Field;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ITEMNO_ACC {
            get {
                return this.iTEMNO_ACCField;
            }
            set {
                this.iTEMNO_ACCField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VENDOR_NO {
            get {
                return this.vENDOR_NOField;
            }
            set {
                this.vENDOR_NOField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REF_KEY_1 {
            get {
                return this.rEF_KEY_1Field;
            }
            set {
                this.rEF_KEY_1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REF_KEY_2 {
            get {
                return this.rEF_KEY_2Field;
            }
            set {
                this.rEF_KEY_2Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REF_KEY_3 {
            get {
                return this.rEF_KEY_3Field;
            }
            set {
                this.rEF_KEY_3Field = value;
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
        public string PMNTTRMS {
            get {
                return this.pMNTTRMSField;
            }
            set {
                this.pMNTTRMSField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BLINE_DATE {
            get {
                return this.bLINE_DATEField;
            }
            set {
                this.bLINE_DATEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal DSCT_DAYS1 {
            get {
                return this.dSCT_DAYS1Field;
            }
            set {
                this.dSCT_DAYS1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DSCT_DAYS1Specified {
            get {
                return this.dSCT_DAYS1FieldSpecified;
            }
            set {
                this.dSCT_DAYS1FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal DSCT_DAYS2 {
            get {
                return this.dSCT_DAYS2Field;
            }
            set {
                this.dSCT_DAYS2Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DSCT_DAYS2Specified {
            get {
                return this.dSCT_DAYS2FieldSpecified;
            }
            set {
                this.dSCT_DAYS2FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal NETTERMS {
            get {
                return this.nETTERMSField;
            }
            set {
                this.nETTERMSField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NETTERMSSpecified {
            get {
                return this.nETTERMSFieldSpecified;
            }
            set {
                this.nETTERMSFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal DSCT_PCT1 {
            get {
                return this.dSCT_PCT1Field;
            }
            set {
                this.dSCT_PCT1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DSCT_PCT1Specified {
            get {
                return this.dSCT_PCT1FieldSpecified;
            }
            set {
                this.dSCT_PCT1FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal DSCT_PCT2 {
            get {
                return this.dSCT_PCT2Field;
            }
            set {
                this.dSCT_PCT2Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DSCT_PCT2Specified {
            get {
                return this.dSCT_PCT2FieldSpecified;
            }
            set {
                this.dSCT_PCT2FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PMTMTHSUPL {
            get {
                return this.pMTMTHSUPLField;
            }
            set {
                this.pMTMTHSUPLField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PYMT_METH {
            get {
                return this.pYMT_METHField;
            }
            set {
                this.pYMT_METHField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PMNT_BLOCK {
            get {
                return this.pMNT_BLOCKField;
            }
            set {
                this.pMNT_BLOCKField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SCBANK_IND {
            get {
                return this.sCBANK_INDField;
            }
            set {
                this.sCBANK_INDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SUPCOUNTRY {
            get {
                return this.sUPCOUNTRYField;
            }
            set {
                this.sUPCOUNTRYField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SUPCOUNTRY_ISO {
            get {
                return this.sUPCOUNTRY_ISOField;
            }
            set {
                this.sUPCOUNTRY_ISOField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BLLSRV_IND {
            get {
                return this.bLLSRV_INDField;
            }
            set {
                this.bLLSRV_INDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ALLOC_NMBR {
            get {
                return this.aLLOC_NMBRField;
            }
            set {
                this.aLLOC_NMBRField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ITEM_TEXT {
            get {
                return this.iTEM_TEXTField;
            }
            set {
                this.iTEM_TEXTField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PO_SUB_NO {
            get {
                return this.pO_SUB_NOField;
            }
            set {
                this.pO_SUB_NOField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PO_CHECKDG {
            get {
                return this.pO_CHECKDGField;
            }
            set {
                this.pO_CHECKDGField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PO_REF_NO {
            get {
                return this.pO_REF_NOField;
            }
            set {
                this.pO_REF_NOField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string W_TAX_CODE {
            get {
                return this.w_TAX_CODEField;
            }
            set {
                this.w_TAX_CODEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BUSINESSPLACE {
            get {
                return this.bUSINESSPLACEField;
            }
            set {
                this.bUSINESSPLACEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SECTIONCODE {
            get {
                return this.sECTIONCODEField;
            }
            set {
                this.sECTIONCODEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string INSTR1 {
            get {
                return this.iNSTR1Field;
            }
            set {
                this.iNSTR1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string INSTR2 {
            get {
                return this.iNSTR2Field;
            }
            set {
                this.iNSTR2Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string INSTR3 {
            get {
                return this.iNSTR3Field;
            }
            set {
                this.iNSTR3Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string INSTR4 {
            get {
                return this.iNSTR4Field;
            }
            set {
                this.iNSTR4Field = value;
            }
        }
    }
}
