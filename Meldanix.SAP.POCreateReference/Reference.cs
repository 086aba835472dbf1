namespace Meldanix.SAP.POCreateReference {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public partial class BAPIESLLC {
        
        private string pCKG_NOField;
        
        private string lINE_NOField;
        
        private string eXT_LINEField;
        
        private byte oUTL_LEVELField;
        
        private bool oUTL_LEVELFieldSpecified;
        
        private string oUTL_NOField;
        
        private string oUTL_INDField;
        
        private string sUBPCKG_NOField;
        
        private string sERVICEField;
        
        private string sERV_TYPEField;
        
        private string eDITIONField;
        
        private string sSC_ITEMField;
        
        private string eXT_SERVField;
        
        private decimal qUANTITYField;
        
        private bool qUANTITYFieldSpecified;
        
        private string bASE_UOMField;
        
        private string uOM_ISOField;
        
        private decimal oVF_TOLField;
        
        private bool oVF_TOLFieldSpecified;
        
        private string oVF_UNLIMField;
        
        private decimal pRICE_UNITField;
        
        private bool pRICE_UNITFieldSpecified;
        
        private decimal gR_PRICEField;
        
        private bool gR_PRICEFieldSpecified;
        
        private string fROM_LINEField;
        
        private string tO_LINEField;
        
        private string sHORT_TEXTField;
        
        private string dISTRIBField;
        
        private string pERS_NOField;
        
        private string wAGETYPEField;
        
        private string pLN_PCKGField;
        
        private string pLN_LINEField;
        
        private string cON_PCKGField;
        
        private string cON_LINEField;
        
        private string tMP_PCKGField;
        
        private string tMP_LINEField;
        
        private string sSC_LIMField;
        
        private string lIMIT_LINEField;
        
        private decimal tARGET_VALField;
        
        private bool tARGET_VALFieldSpecified;
        
        private string bASLINE_NOField;
        
        private string bASIC_LINEField;
        
        private string aLTERNATField;
        
        private string bIDDERField;
        
        private string sUPP_LINEField;
        
        private string oPEN_QTYField;
        
        private string iNFORMField;
        
        private string bLANKETField;
        
        private string eVENTUALField;
        
        private string tAX_CODEField;
        
        private string tAXJURCODEField;
        
        private string pRICE_CHGField;
        
        private string mATL_GROUPField;
        
        private string dATEField;
        
        private string bEGINTIMEField;
        
        private string eNDTIMEField;
        
        private string eXTPERS_NOField;
        
        private string fORMULAField;
        
        private decimal fORM_VAL1Field;
        
        private bool fORM_VAL1FieldSpecified;
        
        private decimal fORM_VAL2Field;
        
        private bool fORM_VAL2FieldSpecified;
        
        private decimal fORM_VAL3Field;
        
        private bool fORM_VAL3FieldSpecified;
        
        private decimal fORM_VAL4Field;
        
        private bool fORM_VAL4FieldSpecified;
        
        private decimal fORM_VAL5Field;
        
        private bool fORM_VAL5FieldSpecified;
        
        private string uSERF1_NUMField;
        
        private decimal uSERF2_NUMField;
        
        private bool uSERF2_NUMFieldSpecified;
        
        private string uSERF1_TXTField;
        
        private string uSERF2_TXTField;
        
        private string hI_LINE_NOField;
        
        private string eXTREFKEYField;
        
        private string dELETE_INDField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PCKG_NO {
            get {
                return this.pCKG_NOField;
            }
            set {
                this.pCKG_NOField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LINE_NO {
            get {
                return this.lINE_NOField;
            }
            set {
                this.lINE_NOField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EXT_LINE {
            get {
                return this.eXT_LINEField;
            }
            set {
                this.eXT_LINEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public byte OUTL_LEVEL {
            get {
                return this.oUTL_LEVELField;
            }
            set {
                this.oUTL_LEVELField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OUTL_LEVELSpecified {
            get {
                return this.oUTL_LEVELFieldSpecified;
            }
            set {
                this.oUTL_LEVELFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string OUTL_NO {
            get {
                return this.oUTL_NOField;
            }
            set {
                this.oUTL_NOField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string OUTL_IND {
            get {
                return this.oUTL_INDField;
            }
            set {
                this.oUTL_INDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SUBPCKG_NO {
            get {
                return this.sUBPCKG_NOField;
            }
            set {
                this.sUBPCKG_NOField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SERVICE {
            get {
                return this.sERVICEField;
            }
            set {
                this.sERVICEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SERV_TYPE {
            get {
                return this.sERV_TYPEField;
            }
            set {
                this.sERV_TYPEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EDITION {
            get {
                return this.eDITIONField;
            }
            set {
                this.eDITIONField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SSC_ITEM {
            get {
                return this.sSC_ITEMField;
            }
            set {
                this.sSC_ITEMField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EXT_SERV {
            get {
                return this.eXT_SERVField;
            }
            set {
                this.eXT_SERVField = value;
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
        public string BASE_UOM {
            get {
                return this.bASE_UOMField;
            }
            set {
                this.bASE_UOMField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string UOM_ISO {
            get {
                return this.uOM_ISOField;
            }
            set {
                this.uOM_ISOField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal OVF_TOL {
            get {
                return this.oVF_TOLField;
            }
            set {
                this.oVF_TOLField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OVF_TOLSpecified {
            get {
                return this.oVF_TOLFieldSpecified;
            }
            set {
                this.oVF_TOLFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string OVF_UNLIM {
            get {
                return this.oVF_UNLIMField;
            }
            set {
                this.oVF_UNLIMField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal PRICE_UNIT {
            get {
                return this.pRICE_UNITField;
            }
            set {
                this.pRICE_UNITField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PRICE_UNITSpecified {
            get {
                return this.pRICE_UNITFieldSpecified;
            }
            set {
                this.pRICE_UNITFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal GR_PRICE {
            get {
                return this.gR_PRICEField;
            }
            set {
                this.gR_PRICEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GR_PRICESpecified {
            get {
                return this.gR_PRICEFieldSpecified;
            }
            set {
                this.gR_PRICEFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FROM_LINE {
            get {
                return this.fROM_LINEField;
            }
            set {
                this.fROM_LINEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TO_LINE {
            get {
                return this.tO_LINEField;
            }
            set {
                this.tO_LINEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SHORT_TEXT {
            get {
                return this.sHORT_TEXTField;
            }
            set {
                this.sHORT_TEXTField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DISTRIB {
            get {
                return this.dISTRIBField;
            }
            set {
                this.dISTRIBField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PERS_NO {
            get {
                return this.pERS_NOField;
            }
            set {
                this.pERS_NOField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string WAGETYPE {
            get {
                return this.wAGETYPEField;
            }
            set {
                this.wAGETYPEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PLN_PCKG {
            get {
                return this.pLN_PCKGField;
            }
            set {
                this.pLN_PCKGField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PLN_LINE {
            get {
                return this.pLN_LINEField;
            }
            set {
                this.pLN_LINEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CON_PCKG {
            get {
                return this.cON_PCKGField;
            }
            set {
                this.cON_PCKGField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CON_LINE {
            get {
                return this.cON_LINEField;
            }
            set {
                this.cON_LINEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TMP_PCKG {
            get {
                return this.tMP_PCKGField;
            }
            set {
                this.tMP_PCKGField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TMP_LINE {
            get {
                return this.tMP_LINEField;
            }
            set {
                this.tMP_LINEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SSC_LIM {
            get {
                return this.sSC_LIMField;
            }
            set {
                this.sSC_LIMField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LIMIT_LINE {
            get {
                return this.lIMIT_LINEField;
            }
            set {
                this.lIMIT_LINEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal TARGET_VAL {
            get {
                return this.tARGET_VALField;
            }
            set {
                this.tARGET_VALField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TARGET_VALSpecified {
            get {
                return this.tARGET_VALFieldSpecified;
            }
            set {
                this.tARGET_VALFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BASLINE_NO {
            get {
                return this.bASLINE_NOField;
            }
            set {
                this.bASLINE_NOField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BASIC_LINE {
            get {
                return this.bASIC_LINEField;
            }
            set {
                this.bASIC_LINEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ALTERNAT {
            get {
                return this.aLTERNATField;
            }
            set {
                this.aLTERNATField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BIDDER {
            get {
                return this.bIDDERField;
            }
            set {
                this.bIDDERField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SUPP_LINE {
            get {
                return this.sUPP_LINEField;
            }
            set {
                this.sUPP_LINEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string OPEN_QTY {
            get {
                return this.oPEN_QTYField;
            }
            set {
                this.oPEN_QTYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string INFORM {
            get {
                return this.iNFORMField;
            }
            set {
                this.iNFORMField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BLANKET {
            get {
                return this.bLANKETField;
            }
            set {
                this.bLANKETField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EVENTUAL {
            get {
                return this.eVENTUALField;
            }
            set {
                this.eVENTUALField = value;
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
        public string PRICE_CHG {
            get {
                return this.pRICE_CHGField;
            }
            set {
                this.pRICE_CHGField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MATL_GROUP {
            get {
                return this.mATL_GROUPField;
            }
            set {
                this.mATL_GROUPField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DATE {
            get {
                return this.dATEField;
            }
            set {
                this.dATEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BEGINTIME {
            get {
                return this.bEGINTIMEField;
            }
            set {
                this.bEGINTIMEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ENDTIME {
            get {
                return this.eNDTIMEField;
            }
            set {
                this.eNDTIMEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EXTPERS_NO {
            get {
                return this.eXTPERS_NOField;
            }
            set {
                this.eXTPERS_NOField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FORMULA {
            get {
                return this.fORMULAField;
            }
            set {
                this.fORMULAField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal FORM_VAL1 {
            get {
                return this.fORM_VAL1Field;
            }
            set {
                this.fORM_VAL1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FORM_VAL1Specified {
            get {
                return this.fORM_VAL1FieldSpecified;
            }
            set {
                this.fORM_VAL1FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal FORM_VAL2 {
            get {
                return this.fORM_VAL2Field;
            }
            set {
                this.fORM_VAL2Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FORM_VAL2Specified {
            get {
                return this.fORM_VAL2FieldSpecified;
            }
            set {
                this.fORM_VAL2FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal FORM_VAL3 {
            get {
                return this.fORM_VAL3Field;
            }
            set {
                this.fORM_VAL3Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FORM_VAL3Specified {
            get {
                return this.fORM_VAL3FieldSpecified;
            }
            set {
                this.fORM_VAL3FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal FORM_VAL4 {
            get {
                return this.fORM_VAL4Field;
            }
            set {
                this.fORM_VAL4Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FORM_VAL4Specified {
            get {
                return this.fORM_VAL4FieldSpecified;
            }
            set {
                this.fORM_VAL4FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal FORM_VAL5 {
            get {
                return this.fORM_VAL5Field;
            }
            set {
                this.fORM_VAL5Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FORM_VAL5Specified {
            get {
                return this.fORM_VAL5FieldSpecified;
            }
            set {
                this.fORM_VAL5FieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string USERF1_NUM {
            get {
                return this.uSERF1_NUMField;
            }
            set {
                this.uSERF1_NUMField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal USERF2_NUM {
            get {
                return this.uSERF2_NUMField;
            }
            set {
                this.uSERF2_NUMField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool USERF2_NUMSpecified {
            get {
                return this.uSERF2_NUMFieldSpecified;
            }
            set {
                this.uSERF2_NUMFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string USERF1_TXT {
            get {
                return this.uSERF1_TXTField;
            }
            set {
                this.uSERF1_TXTField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string USERF2_TXT {
            get {
                return this.uSERF2_TXTField;
            }
            set {
                this.uSERF2_TXTField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string HI_LINE_NO {
            get {
                return this.hI_LINE_NOField;
            }
            set {
                this.hI_LINE_NOField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EXTREFKEY {
            get {
                return this.eXTREFKEYField;
            }
            set {
                this.eXTREFKEYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DELETE_IND {
            get {
                return this.dELETE_INDField;
            }
            set {
                this.dELETE_INDField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public partial class BAPIMEPOSCHEDULX {
        
        private string pO_ITEMField;
        
        private string sCHED_LINEField;
        
        private string pO_ITEMXField;
        
        private string sCHED_LINEXField;
        
        private string dEL_DATCAT_EXTField;
        
        private string dELIVERY_DATEField;
        
        private string qUANTITYField;
        
        private string dELIV_TIMEField;
        
        private string sTAT_DATEField;
        
        private string pREQ_NOField;
        
        private string pREQ_ITEMField;
        
        private string pO_DATEField;
        
        private string rOUTESCHEDField;
        
        private string mS_DATEField;
        
        private string mS_TIMEField;
        
        private string lOAD_DATEField;
        
        private string lOAD_TIMEField;
        
        private string tP_DATEField;
        
        private string tP_TIMEField;
        
        private string gI_DATEField;
        
        private string gI_TIMEField;
        
        private string dELETE_INDField;
        
        private string rEQ_CLOSEDField;
        
        private string gR_END_DATEField;
        
        private string gR_END_TIMEField;
        
        private string cOM_QTYField;
        
        private string cOM_DATEField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PO_ITEM {
            get {
                return this.pO_ITEMField;
            }
            set {
                this.pO_ITEMField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SCHED_LINE {
            get {
                return this.sCHED_LINEField;
            }
            set {
                this.sCHED_LINEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PO_ITEMX {
            get {
                return this.pO_ITEMXField;
            }
            set {
                this.pO_ITEMXField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SCHED_LINEX {
            get {
                return this.sCHED_LINEXField;
            }
            set {
                this.sCHED_LINEXField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DEL_DATCAT_EXT {
            get {
                return this.dEL_DATCAT_EXTField;
            }
            set {
                this.dEL_DATCAT_EXTField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DELIVERY_DATE {
            get {
                return this.dELIVERY_DATEField;
            }
            set {
                this.dELIVERY_DATEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string QUANTITY {
            get {
                return this.qUANTITYField;
            }
            set {
                this.qUANTITYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DELIV_TIME {
            get {
                return this.dELIV_TIMEField;
            }
            set {
                this.dELIV_TIMEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string STAT_DATE {
            get {
                return this.sTAT_DATEField;
            }
            set {
                this.sTAT_DATEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PREQ_NO {
            get {
                return this.pREQ_NOField;
            }
            set {
                this.pREQ_NOField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PREQ_ITEM {
            get {
                return this.pREQ_ITEMField;
            }
            set {
                this.pREQ_ITEMField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PO_DATE {
            get {
                return this.pO_DATEField;
            }
            set {
                this.pO_DATEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ROUTESCHED {
            get {
                return this.rOUTESCHEDField;
            }
            set {
                this.rOUTESCHEDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MS_DATE {
            get {
                return this.mS_DATEField;
            }
            set {
                this.mS_DATEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MS_TIME {
            get {
                return this.mS_TIMEField;
            }
            set {
                this.mS_TIMEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LOAD_DATE {
            get {
                return this.lOAD_DATEField;
            }
            set {
                this.lOAD_DATEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LOAD_TIME {
            get {
                return this.lOAD_TIMEField;
            }
            set {
                this.lOAD_TIMEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TP_DATE {
            get {
                return this.tP_DATEField;
            }
            set {
                this.tP_DATEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TP_TIME {
            get {
                return this.tP_TIMEField;
            }
            set {
                this.tP_TIMEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GI_DATE {
            get {
                return this.gI_DATEField;
            }
            set {
                this.gI_DATEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GI_TIME {
            get {
                return this.gI_TIMEField;
            }
            set {
                this.gI_TIMEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DELETE_IND {
            get {
                return this.dELETE_INDField;
            }
            set {
                this.dELETE_INDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REQ_CLOSED {
            get {
                return this.rEQ_CLOSEDField;
            }
            set {
                this.rEQ_CLOSEDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GR_END_DATE {
            get {
                return this.gR_END_DATEField;
            }
            set {
                this.gR_END_DATEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GR_END_TIME {
            get {
                return this.gR_END_TIMEField;
            }
            set {
                this.gR_END_TIMEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string COM_QTY {
            get {
                return this.cOM_QTYField;
            }
            set {
                this.cOM_QTYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string COM_DATE {
            get {
                return this.cOM_DATEField;
            }
            set {
                this.cOM_DATEField = value;
            }
        }
    }
}
