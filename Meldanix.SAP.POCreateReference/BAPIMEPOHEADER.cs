namespace Meldanix.SAP.POCreateReference {
    using System;
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public class BAPIMEPOHEADER {
        
        private string pO_NUMBERField;
        
        private string cOMP_CODEField;
        
        private string dOC_TYPEField;
        
        private string dELETE_INDField;
        
        private string sTATUSField;
        
        private string cREAT_DATEField;
        
        private string cREATED_BYField;
        
        private string iTEM_INTVLField;
        
        private string vENDORField;
        
        private string lANGUField;
        
        private string lANGU_ISOField;
        
        private string pMNTTRMSField;
        
        private decimal dSCNT1_TOField;
        
        private bool dSCNT1_TOFieldSpecified;
        
        private decimal dSCNT2_TOField;
        
        private bool dSCNT2_TOFieldSpecified;
        
        private decimal dSCNT3_TOField;
        
        private bool dSCNT3_TOFieldSpecified;
        
        private decimal dSCT_PCT1Field;
        
        private bool dSCT_PCT1FieldSpecified;
        
        private decimal dSCT_PCT2Field;
        
        private bool dSCT_PCT2FieldSpecified;
        
        private string pURCH_ORGField;
        
        private string pUR_GROUPField;
        
        private string cURRENCYField;
        
        private string cURRENCY_ISOField;
        
        private decimal eXCH_RATEField;
        
        private bool eXCH_RATEFieldSpecified;
        
        private string eX_RATE_FXField;
        
        private string dOC_DATEField;
        
        private string vPER_STARTField;
        
        private string vPER_ENDField;
        
        private string wARRANTYField;
        
        private string qUOTATIONField;
        
        private string qUOT_DATEField;
        
        private string rEF_1Field;
        
        private string sALES_PERSField;
        
        private string tELEPHONEField;
        
        private string sUPPL_VENDField;
        
        private string cUSTOMERField;
        
        private string aGREEMENTField;
        
        private string gR_MESSAGEField;
        
        private string sUPPL_PLNTField;
        
        private string iNCOTERMS1Field;
        
        private string iNCOTERMS2Field;
        
        private string cOLLECT_NOField;
        
        private string dIFF_INVField;
        
        private string oUR_REFField;
        
        private string lOGSYSTEMField;
        
        private string sUBITEMINTField;
        
        private string pO_REL_INDField;
        
        private string rEL_STATUSField;
        
        private string vAT_CNTRYField;
        
        private string vAT_CNTRY_ISOField;
        
        private string rEASON_CANCELField;
        
        private string rEASON_CODEField;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PO_NUMBER {
            get {
                return this.pO_NUMBERField;
            }
            set {
                this.pO_NUMBERField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string COMP_CODE {
            get {
                return this.cOMP_CODEField;
            }
            set {
                this.cOMP_CODEField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DOC_TYPE {
            get {
                return this.dOC_TYPEField;
            }
            set {
                this.dOC_TYPEField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DELETE_IND {
            get {
                return this.dELETE_INDField;
            }
            set {
                this.dELETE_INDField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string STATUS {
            get {
                return this.sTATUSField;
            }
            set {
                this.sTATUSField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CREAT_DATE {
            get {
                return this.cREAT_DATEField;
            }
            set {
                this.cREAT_DATEField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CREATED_BY {
            get {
                return this.cREATED_BYField;
            }
            set {
                this.cREATED_BYField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ITEM_INTVL {
            get {
                return this.iTEM_INTVLField;
            }
            set {
                this.iTEM_INTVLField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VENDOR {
            get {
                return this.vENDORField;
            }
            set {
                this.vENDORField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LANGU {
            get {
                return this.lANGUField;
            }
            set {
                this.lANGUField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LANGU_ISO {
            get {
                return this.lANGU_ISOField;
            }
            set {
                this.lANGU_ISOField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PMNTTRMS {
            get {
                return this.pMNTTRMSField;
            }
            set {
                this.pMNTTRMSField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal DSCNT1_TO {
            get {
                return this.dSCNT1_TOField;
            }
            set {
                this.dSCNT1_TOField = value;
            }
        }
        
        [XmlIgnore()]
        public bool DSCNT1_TOSpecified {
            get {
                return this.dSCNT1_TOFieldSpecified;
            }
            set {
                this.dSCNT1_TOFieldSpecified = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal DSCNT2_TO {
            get {
                return this.dSCNT2_TOField;
            }
            set {
                this.dSCNT2_TOField = value;
            }
        }
        
        [XmlIgnore()]
        public bool DSCNT2_TOSpecified {
            get {
                return this.dSCNT2_TOFieldSpecified;
            }
            set {
                this.dSCNT2_TOFieldSpecified = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal DSCNT3_TO {
            get {
                return this.dSCNT3_TOField;
            }
            set {
                this.dSCNT3_TOField = value;
            }
        }
        
        [XmlIgnore()]
        public bool DSCNT3_TOSpecified {
            get {
                return this.dSCNT3_TOFieldSpecified;
            }
            set {
                this.dSCNT3_TOFieldSpecified = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal DSCT_PCT1 {
            get {
                return this.dSCT_PCT1Field;
            }
            set {
                this.dSCT_PCT1Field = value;
            }
        }
        
        [XmlIgnore()]
        public bool DSCT_PCT1Specified {
            get {
                return this.dSCT_PCT1FieldSpecified;
            }
            set {
                this.dSCT_PCT1FieldSpecified = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal DSCT_PCT2 {
            get {
                return this.dSCT_PCT2Field;
            }
            set {
                this.dSCT_PCT2Field = value;
            }
        }
        
        [XmlIgnore()]
        public bool DSCT_PCT2Specified {
            get {
                return this.dSCT_PCT2FieldSpecified;
            }
            set {
                this.dSCT_PCT2FieldSpecified = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PURCH_ORG {
            get {
                return this.pURCH_ORGField;
            }
            set {
                this.pURCH_ORGField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PUR_GROUP {
            get {
                return this.pUR_GROUPField;
            }
            set {
                this.pUR_GROUPField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CURRENCY {
            get {
                return this.cURRENCYField;
            }
            set {
                this.cURRENCYField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CURRENCY_ISO {
            get {
                return this.cURRENCY_ISOField;
            }
            set {
                this.cURRENCY_ISOField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal EXCH_RATE {
            get {
                return this.eXCH_RATEField;
            }
            set {
                this.eXCH_RATEField = value;
            }
        }
        
        [XmlIgnore()]
        public bool EXCH_RATESpecified {
            get {
                return this.eXCH_RATEFieldSpecified;
            }
            set {
                this.eXCH_RATEFieldSpecified = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EX_RATE_FX {
            get {
                return this.eX_RATE_FXField;
            }
            set {
                this.eX_RATE_FXField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DOC_DATE {
            get {
                return this.dOC_DATEField;
            }
            set {
                this.dOC_DATEField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VPER_START {
            get {
                return this.vPER_STARTField;
            }
            set {
                this.vPER_STARTField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VPER_END {
            get {
                return this.vPER_ENDField;
            }
            set {
                this.vPER_ENDField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string WARRANTY {
            get {
                return this.wARRANTYField;
            }
            set {
                this.wARRANTYField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string QUOTATION {
            get {
                return this.qUOTATIONField;
            }
            set {
                this.qUOTATIONField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string QUOT_DATE {
            get {
                return this.qUOT_DATEField;
            }
            set {
                this.qUOT_DATEField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REF_1 {
            get {
                return this.rEF_1Field;
            }
            set {
                this.rEF_1Field = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SALES_PERS {
            get {
                return this.sALES_PERSField;
            }
            set {
                this.sALES_PERSField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TELEPHONE {
            get {
                return this.tELEPHONEField;
            }
            set {
                this.tELEPHONEField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SUPPL_VEND {
            get {
                return this.sUPPL_VENDField;
            }
            set {
                this.sUPPL_VENDField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CUSTOMER {
            get {
                return this.cUSTOMERField;
            }
            set {
                this.cUSTOMERField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AGREEMENT {
            get {
                return this.aGREEMENTField;
            }
            set {
                this.aGREEMENTField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GR_MESSAGE {
            get {
                return this.gR_MESSAGEField;
            }
            set {
                this.gR_MESSAGEField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SUPPL_PLNT {
            get {
                return this.sUPPL_PLNTField;
            }
            set {
                this.sUPPL_PLNTField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string INCOTERMS1 {
            get {
                return this.iNCOTERMS1Field;
            }
            set {
                this.iNCOTERMS1Field = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string INCOTERMS2 {
            get {
                return this.iNCOTERMS2Field;
            }
            set {
                this.iNCOTERMS2Field = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string COLLECT_NO {
            get {
                return this.cOLLECT_NOField;
            }
            set {
                this.cOLLECT_NOField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DIFF_INV {
            get {
                return this.dIFF_INVField;
            }
            set {
                this.dIFF_INVField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string OUR_REF {
            get {
                return this.oUR_REFField;
            }
            set {
                this.oUR_REFField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LOGSYSTEM {
            get {
                return this.lOGSYSTEMField;
            }
            set {
                this.lOGSYSTEMField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SUBITEMINT {
            get {
                return this.sUBITEMINTField;
            }
            set {
                this.sUBITEMINTField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PO_REL_IND {
            get {
                return this.pO_REL_INDField;
            }
            set {
                this.pO_REL_INDField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REL_STATUS {
            get {
                return this.rEL_STATUSField;
            }
            set {
                this.rEL_STATUSField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VAT_CNTRY {
            get {
                return this.vAT_CNTRYField;
            }
            set {
                this.vAT_CNTRYField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VAT_CNTRY_ISO {
            get {
                return this.vAT_CNTRY_ISOField;
            }
            set {
                this.vAT_CNTRY_ISOField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REASON_CANCEL {
            get {
                return this.rEASON_CANCELField;
            }
            set {
                this.rEASON_CANCELField = value;
            }
        }
        
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REASON_CODE {
            get {
                return this.rEASON_CODEField;
            }
            set {
                this.rEASON_CODEField = value;
            }
        }
    }
}
