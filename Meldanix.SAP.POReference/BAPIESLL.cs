#pragma warning disable 1591

namespace Meldanix.SAP.POReference {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:sap-com:document:sap:rfc:functions")]
    public class BAPIESLL {
        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PCKG_NO {
            get {
                return this.pCKG_NOField;
            }
            set {
                this.pCKG_NOField = value;
            }
        }

        private string pCKG_NOField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LINE_NO {
            get {
                return this.lINE_NOField;
            }
            set {
                this.lINE_NOField = value;
            }
        }

        private string lINE_NOField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EXT_LINE {
            get {
                return this.eXT_LINEField;
            }
            set {
                this.eXT_LINEField = value;
            }
        }

        private string eXT_LINEField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public byte OUTL_LEVEL {
            get {
                return this.oUTL_LEVELField;
            }
            set {
                this.oUTL_LEVELField = value;
            }
        }

        private byte oUTL_LEVELField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OUTL_LEVELSpecified {
            get {
                return this.oUTL_LEVELFieldSpecified;
            }
            set {
                this.oUTL_LEVELFieldSpecified = value;
            }
        }

        private bool oUTL_LEVELFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string OUTL_NO {
            get {
                return this.oUTL_NOField;
            }
            set {
                this.oUTL_NOField = value;
            }
        }

        private string oUTL_NOField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string OUTL_IND {
            get {
                return this.oUTL_INDField;
            }
            set {
                this.oUTL_INDField = value;
            }
        }

        private string oUTL_INDField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SUBPCKG_NO {
            get {
                return this.sUBPCKG_NOField;
            }
            set {
                this.sUBPCKG_NOField = value;
            }
        }

        private string sUBPCKG_NOField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DELETE_IND {
            get {
                return this.dELETE_INDField;
            }
            set {
                this.dELETE_INDField = value;
            }
        }

        private string dELETE_INDField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SERVICE {
            get {
                return this.sERVICEField;
            }
            set {
                this.sERVICEField = value;
            }
        }

        private string sERVICEField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SERV_TYPE {
            get {
                return this.sERV_TYPEField;
            }
            set {
                this.sERV_TYPEField = value;
            }
        }

        private string sERV_TYPEField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EDITION {
            get {
                return this.eDITIONField;
            }
            set {
                this.eDITIONField = value;
            }
        }

        private string eDITIONField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SSC_ITEM {
            get {
                return this.sSC_ITEMField;
            }
            set {
                this.sSC_ITEMField = value;
            }
        }

        private string sSC_ITEMField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EXT_SERV {
            get {
                return this.eXT_SERVField;
            }
            set {
                this.eXT_SERVField = value;
            }
        }

        private string eXT_SERVField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal QUANTITY {
            get {
                return this.qUANTITYField;
            }
            set {
                this.qUANTITYField = value;
            }
        }

        private decimal qUANTITYField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QUANTITYSpecified {
            get {
                return this.qUANTITYFieldSpecified;
            }
            set {
                this.qUANTITYFieldSpecified = value;
            }
        }

        private bool qUANTITYFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BASE_UOM {
            get {
                return this.bASE_UOMField;
            }
            set {
                this.bASE_UOMField = value;
            }
        }

        private string bASE_UOMField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string UOM_ISO {
            get {
                return this.uOM_ISOField;
            }
            set {
                this.uOM_ISOField = value;
            }
        }

        private string uOM_ISOField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal OVF_TOL {
            get {
                return this.oVF_TOLField;
            }
            set {
                this.oVF_TOLField = value;
            }
        }

        private decimal oVF_TOLField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OVF_TOLSpecified {
            get {
                return this.oVF_TOLFieldSpecified;
            }
            set {
                this.oVF_TOLFieldSpecified = value;
            }
        }

        private bool oVF_TOLFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string OVF_UNLIM {
            get {
                return this.oVF_UNLIMField;
            }
            set {
                this.oVF_UNLIMField = value;
            }
        }

        private string oVF_UNLIMField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal PRICE_UNIT {
            get {
                return this.pRICE_UNITField;
            }
            set {
                this.pRICE_UNITField = value;
            }
        }

        private decimal pRICE_UNITField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PRICE_UNITSpecified {
            get {
                return this.pRICE_UNITFieldSpecified;
            }
            set {
                this.pRICE_UNITFieldSpecified = value;
            }
        }

        private bool pRICE_UNITFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal GROSS_VAL {
            get {
                return this.gROSS_VALField;
            }
            set {
                this.gROSS_VALField = value;
            }
        }

        private decimal gROSS_VALField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GROSS_VALSpecified {
            get {
                return this.gROSS_VALFieldSpecified;
            }
            set {
                this.gROSS_VALFieldSpecified = value;
            }
        }

        private bool gROSS_VALFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal NET_VALUE {
            get {
                return this.nET_VALUEField;
            }
            set {
                this.nET_VALUEField = value;
            }
        }

        private decimal nET_VALUEField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NET_VALUESpecified {
            get {
                return this.nET_VALUEFieldSpecified;
            }
            set {
                this.nET_VALUEFieldSpecified = value;
            }
        }

        private bool nET_VALUEFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FROM_LINE {
            get {
                return this.fROM_LINEField;
            }
            set {
                this.fROM_LINEField = value;
            }
        }

        private string fROM_LINEField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TO_LINE {
            get {
                return this.tO_LINEField;
            }
            set {
                this.tO_LINEField = value;
            }
        }

        private string tO_LINEField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SHORT_TEXT {
            get {
                return this.sHORT_TEXTField;
            }
            set {
                this.sHORT_TEXTField = value;
            }
        }

        private string sHORT_TEXTField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DISTRIB {
            get {
                return this.dISTRIBField;
            }
            set {
                this.dISTRIBField = value;
            }
        }

        private string dISTRIBField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PERS_NO {
            get {
                return this.pERS_NOField;
            }
            set {
                this.pERS_NOField = value;
            }
        }

        private string pERS_NOField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string WAGETYPE {
            get {
                return this.wAGETYPEField;
            }
            set {
                this.wAGETYPEField = value;
            }
        }

        private string wAGETYPEField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PLN_PCKG {
            get {
                return this.pLN_PCKGField;
            }
            set {
                this.pLN_PCKGField = value;
            }
        }

        private string pLN_PCKGField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PLN_LINE {
            get {
                return this.pLN_LINEField;
            }
            set {
                this.pLN_LINEField = value;
            }
        }

        private string pLN_LINEField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CON_PCKG {
            get {
                return this.cON_PCKGField;
            }
            set {
                this.cON_PCKGField = value;
            }
        }

        private string cON_PCKGField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CON_LINE {
            get {
                return this.cON_LINEField;
            }
            set {
                this.cON_LINEField = value;
            }
        }

        private string cON_LINEField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TMP_PCKG {
            get {
                return this.tMP_PCKGField;
            }
            set {
                this.tMP_PCKGField = value;
            }
        }

        private string tMP_PCKGField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TMP_LINE {
            get {
                return this.tMP_LINEField;
            }
            set {
                this.tMP_LINEField = value;
            }
        }

        private string tMP_LINEField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SSC_LIM {
            get {
                return this.sSC_LIMField;
            }
            set {
                this.sSC_LIMField = value;
            }
        }

        private string sSC_LIMField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LIMIT_LINE {
            get {
                return this.lIMIT_LINEField;
            }
            set {
                this.lIMIT_LINEField = value;
            }
        }

        private string lIMIT_LINEField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal ACTUAL_QTY {
            get {
                return this.aCTUAL_QTYField;
            }
            set {
                this.aCTUAL_QTYField = value;
            }
        }

        private decimal aCTUAL_QTYField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ACTUAL_QTYSpecified {
            get {
                return this.aCTUAL_QTYFieldSpecified;
            }
            set {
                this.aCTUAL_QTYFieldSpecified = value;
            }
        }

        private bool aCTUAL_QTYFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal ACTUAL_VAL {
            get {
                return this.aCTUAL_VALField;
            }
            set {
                this.aCTUAL_VALField = value;
            }
        }

        private decimal aCTUAL_VALField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ACTUAL_VALSpecified {
            get {
                return this.aCTUAL_VALFieldSpecified;
            }
            set {
                this.aCTUAL_VALFieldSpecified = value;
            }
        }

        private bool aCTUAL_VALFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal CON_VALUE {
            get {
                return this.cON_VALUEField;
            }
            set {
                this.cON_VALUEField = value;
            }
        }

        private decimal cON_VALUEField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CON_VALUESpecified {
            get {
                return this.cON_VALUEFieldSpecified;
            }
            set {
                this.cON_VALUEFieldSpecified = value;
            }
        }

        private bool cON_VALUEFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal CON_QTY {
            get {
                return this.cON_QTYField;
            }
            set {
                this.cON_QTYField = value;
            }
        }

        private decimal cON_QTYField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CON_QTYSpecified {
            get {
                return this.cON_QTYFieldSpecified;
            }
            set {
                this.cON_QTYFieldSpecified = value;
            }
        }

        private bool cON_QTYFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal TARGET_VAL {
            get {
                return this.tARGET_VALField;
            }
            set {
                this.tARGET_VALField = value;
            }
        }

        private decimal tARGET_VALField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TARGET_VALSpecified {
            get {
                return this.tARGET_VALFieldSpecified;
            }
            set {
                this.tARGET_VALFieldSpecified = value;
            }
        }

        private bool tARGET_VALFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal UNPL_VAL {
            get {
                return this.uNPL_VALField;
            }
            set {
                this.uNPL_VALField = value;
            }
        }

        private decimal uNPL_VALField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UNPL_VALSpecified {
            get {
                return this.uNPL_VALFieldSpecified;
            }
            set {
                this.uNPL_VALFieldSpecified = value;
            }
        }

        private bool uNPL_VALFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal UNPL_QTY {
            get {
                return this.uNPL_QTYField;
            }
            set {
                this.uNPL_QTYField = value;
            }
        }

        private decimal uNPL_QTYField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UNPL_QTYSpecified {
            get {
                return this.uNPL_QTYFieldSpecified;
            }
            set {
                this.uNPL_QTYFieldSpecified = value;
            }
        }

        private bool uNPL_QTYFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BASLINE_NO {
            get {
                return this.bASLINE_NOField;
            }
            set {
                this.bASLINE_NOField = value;
            }
        }

        private string bASLINE_NOField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BASIC_LINE {
            get {
                return this.bASIC_LINEField;
            }
            set {
                this.bASIC_LINEField = value;
            }
        }

        private string bASIC_LINEField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ALTERNAT {
            get {
                return this.aLTERNATField;
            }
            set {
                this.aLTERNATField = value;
            }
        }

        private string aLTERNATField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BIDDER {
            get {
                return this.bIDDERField;
            }
            set {
                this.bIDDERField = value;
            }
        }

        private string bIDDERField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SUPP_LINE {
            get {
                return this.sUPP_LINEField;
            }
            set {
                this.sUPP_LINEField = value;
            }
        }

        private string sUPP_LINEField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string OPEN_QTY {
            get {
                return this.oPEN_QTYField;
            }
            set {
                this.oPEN_QTYField = value;
            }
        }

        private string oPEN_QTYField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string INFORM {
            get {
                return this.iNFORMField;
            }
            set {
                this.iNFORMField = value;
            }
        }

        private string iNFORMField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BLANKET {
            get {
                return this.bLANKETField;
            }
            set {
                this.bLANKETField = value;
            }
        }

        private string bLANKETField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EVENTUAL {
            get {
                return this.eVENTUALField;
            }
            set {
                this.eVENTUALField = value;
            }
        }

        private string eVENTUALField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TAX_CODE {
            get {
                return this.tAX_CODEField;
            }
            set {
                this.tAX_CODEField = value;
            }
        }

        private string tAX_CODEField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TAXJURCODE {
            get {
                return this.tAXJURCODEField;
            }
            set {
                this.tAXJURCODEField = value;
            }
        }

        private string tAXJURCODEField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PRICE_CHG {
            get {
                return this.pRICE_CHGField;
            }
            set {
                this.pRICE_CHGField = value;
            }
        }

        private string pRICE_CHGField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MATL_GROUP {
            get {
                return this.mATL_GROUPField;
            }
            set {
                this.mATL_GROUPField = value;
            }
        }

        private string mATL_GROUPField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal NOND_ITAX {
            get {
                return this.nOND_ITAXField;
            }
            set {
                this.nOND_ITAXField = value;
            }
        }

        private decimal nOND_ITAXField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NOND_ITAXSpecified {
            get {
                return this.nOND_ITAXFieldSpecified;
            }
            set {
                this.nOND_ITAXFieldSpecified = value;
            }
        }

        private bool nOND_ITAXFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DATE {
            get {
                return this.dATEField;
            }
            set {
                this.dATEField = value;
            }
        }

        private string dATEField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BEGINTIME {
            get {
                return this.bEGINTIMEField;
            }
            set {
                this.bEGINTIMEField = value;
            }
        }

        private string bEGINTIMEField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ENDTIME {
            get {
                return this.eNDTIMEField;
            }
            set {
                this.eNDTIMEField = value;
            }
        }

        private string eNDTIMEField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EXTPERS_NO {
            get {
                return this.eXTPERS_NOField;
            }
            set {
                this.eXTPERS_NOField = value;
            }
        }

        private string eXTPERS_NOField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FORMULA {
            get {
                return this.fORMULAField;
            }
            set {
                this.fORMULAField = value;
            }
        }

        private string fORMULAField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal FORM_VAL1 {
            get {
                return this.fORM_VAL1Field;
            }
            set {
                this.fORM_VAL1Field = value;
            }
        }

        private decimal fORM_VAL1Field;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FORM_VAL1Specified {
            get {
                return this.fORM_VAL1FieldSpecified;
            }
            set {
                this.fORM_VAL1FieldSpecified = value;
            }
        }

        private bool fORM_VAL1FieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal FORM_VAL2 {
            get {
                return this.fORM_VAL2Field;
            }
            set {
                this.fORM_VAL2Field = value;
            }
        }

        private decimal fORM_VAL2Field;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FORM_VAL2Specified {
            get {
                return this.fORM_VAL2FieldSpecified;
            }
            set {
                this.fORM_VAL2FieldSpecified = value;
            }
        }

        private bool fORM_VAL2FieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal FORM_VAL3 {
            get {
                return this.fORM_VAL3Field;
            }
            set {
                this.fORM_VAL3Field = value;
            }
        }

        private decimal fORM_VAL3Field;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FORM_VAL3Specified {
            get {
                return this.fORM_VAL3FieldSpecified;
            }
            set {
                this.fORM_VAL3FieldSpecified = value;
            }
        }

        private bool fORM_VAL3FieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal FORM_VAL4 {
            get {
                return this.fORM_VAL4Field;
            }
            set {
                this.fORM_VAL4Field = value;
            }
        }

        private decimal fORM_VAL4Field;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FORM_VAL4Specified {
            get {
                return this.fORM_VAL4FieldSpecified;
            }
            set {
                this.fORM_VAL4FieldSpecified = value;
            }
        }

        private bool fORM_VAL4FieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal FORM_VAL5 {
            get {
                return this.fORM_VAL5Field;
            }
            set {
                this.fORM_VAL5Field = value;
            }
        }

        private decimal fORM_VAL5Field;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FORM_VAL5Specified {
            get {
                return this.fORM_VAL5FieldSpecified;
            }
            set {
                this.fORM_VAL5FieldSpecified = value;
            }
        }

        private bool fORM_VAL5FieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string USERF1_NUM {
            get {
                return this.uSERF1_NUMField;
            }
            set {
                this.uSERF1_NUMField = value;
            }
        }

        private string uSERF1_NUMField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal USERF2_NUM {
            get {
                return this.uSERF2_NUMField;
            }
            set {
                this.uSERF2_NUMField = value;
            }
        }

        private decimal uSERF2_NUMField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool USERF2_NUMSpecified {
            get {
                return this.uSERF2_NUMFieldSpecified;
            }
            set {
                this.uSERF2_NUMFieldSpecified = value;
            }
        }

        private bool uSERF2_NUMFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string USERF1_TXT {
            get {
                return this.uSERF1_TXTField;
            }
            set {
                this.uSERF1_TXTField = value;
            }
        }

        private string uSERF1_TXTField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string USERF2_TXT {
            get {
                return this.uSERF2_TXTField;
            }
            set {
                this.uSERF2_TXTField = value;
            }
        }

        private string uSERF2_TXTField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal GR_PRICE {
            get {
                return this.gR_PRICEField;
            }
            set {
                this.gR_PRICEField = value;
            }
        }

        private decimal gR_PRICEField;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GR_PRICESpecified {
            get {
                return this.gR_PRICEFieldSpecified;
            }
            set {
                this.gR_PRICEFieldSpecified = value;
            }
        }

        private bool gR_PRICEFieldSpecified;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string HI_LINE_NO {
            get {
                return this.hI_LINE_NOField;
            }
            set {
                this.hI_LINE_NOField = value;
            }
        }

        private string hI_LINE_NOField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EXTREFKEY {
            get {
                return this.eXTREFKEYField;
            }
            set {
                this.eXTREFKEYField = value;
            }
        }

        private string eXTREFKEYField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PER_SDATE {
            get {
                return this.pER_SDATEField;
            }
            set {
                this.pER_SDATEField = value;
            }
        }

        private string pER_SDATEField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PER_EDATE {
            get {
                return this.pER_EDATEField;
            }
            set {
                this.pER_EDATEField = value;
            }
        }

        private string pER_EDATEField;
    }
}

#pragma warning restore 1591
