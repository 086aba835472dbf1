namespace Meldanix.SAP.POCreateReference {
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public class BAPIMEPOITEM {
        
        private string pO_ITEMField;
        
        private string dELETE_INDField;
        
        private string sHORT_TEXTField;
        
        private string mATERIALField;
        
        private string mATERIAL_EXTERNALField;
        
        private string mATERIAL_GUIDField;
        
        private string mATERIAL_VERSIONField;
        
        private string eMATERIALField;
        
        private string eMATERIAL_EXTERNALField;
        
        private string eMATERIAL_GUIDField;
        
        private string eMATERIAL_VERSIONField;
        
        private string pLANTField;
        
        private string sTGE_LOCField;
        
        private string tRACKINGNOField;
        
        private string mATL_GROUPField;
        
        private string iNFO_RECField;
        
        private string vEND_MATField;
        
        private decimal qUANTITYField;
        
        private bool qUANTITYFieldSpecified;
        
        private string pO_UNITField;
        
        private string pO_UNIT_ISOField;
        
        private string oRDERPR_UNField;
        
        private string oRDERPR_UN_ISOField;
        
        private decimal cONV_NUM1Field;
        
        private bool cONV_NUM1FieldSpecified;
        
        private decimal cONV_DEN1Field;
        
        private bool cONV_DEN1FieldSpecified;
        
        private decimal nET_PRICEField;
        
        private bool nET_PRICEFieldSpecified;
        
        private decimal pRICE_UNITField;
        
        private bool pRICE_UNITFieldSpecified;
        
        private decimal gR_PR_TIMEField;
        
        private bool gR_PR_TIMEFieldSpecified;
        
        private string tAX_CODEField;
        
        private string bON_GRP1Field;
        
        private string qUAL_INSPField;
        
        private string iNFO_UPDField;
        
        private string pRNT_PRICEField;
        
        private string eST_PRICEField;
        
        private decimal rEMINDER1Field;
        
        private bool rEMINDER1FieldSpecified;
        
        private decimal rEMINDER2Field;
        
        private bool rEMINDER2FieldSpecified;
        
        private decimal rEMINDER3Field;
        
        private bool rEMINDER3FieldSpecified;
        
        private decimal oVER_DLV_TOLField;
        
        private bool oVER_DLV_TOLFieldSpecified;
        
        private string uNLIMITED_DLVField;
        
        private decimal uNDER_DLV_TOLField;
        
        private bool uNDER_DLV_TOLFieldSpecified;
        
        private string vAL_TYPEField;
        
        private string nO_MORE_GRField;
        
        private string fINAL_INVField;
        
        private string iTEM_CATField;
        
        private string aCCTASSCATField;
        
        private string dISTRIBField;
        
        private string pART_INVField;
        
        private string gR_INDField;
        
        private string gR_NON_VALField;
        
        private string iR_INDField;
        
        private string fREE_ITEMField;
        
        private string gR_BASEDIVField;
        
        private string aCKN_REQDField;
        
        private string aCKNOWL_NOField;
        
        private string aGREEMENTField;
        
        private string aGMT_ITEMField;
        
        private string sHIPPINGField;
        
        private string cUSTOMERField;
        
        private string cOND_GROUPField;
        
        private string nO_DISCTField;
        
        private decimal pLAN_DELField;
        
        private bool pLAN_DELFieldSpecified;
        
        private decimal nET_WEIGHTField;
        
        private bool nET_WEIGHTFieldSpecified;
        
        private string wEIGHTUNITField;
        
        private string WEIGHTUNIT_ISOField;
        
        private string tAXJURCODEField;
        
        private string cTRL_KEYField;
        
        private string cONF_CTRLField;
        
        private string rEV_LEVField;
        
        private string fUNDField;
        
        private string fUNDS_CTRField;
        
        private string cMMT_ITEMField;
        
        private string pRICEDATEField;
        
        private string pRICE_DATEField;
        
        private decimal gROSS_WTField;
        
        private bool gROSS_WTFieldSpecified;
        
        private decimal vOLUMEField;
        
        private bool vOLUMEFieldSpecified;
        
        private string vOLUMEUNITField;
        
        private string vOLUMEUNIT_ISOField;
        
        private string iNCOTERMS1Field;
        
        private string iNCOTERMS2Field;
        
        private string pRE_VENDORField;
        
        private string vEND_PARTField;
        
        private string hL_ITEMField;
        
        private string gR_TO_DATEField;
        
        private string sUPP_VENDORField;
        
        private string sC_VENDORField;
        
        private string kANBAN_INDField;
        
        private string eRSField;
        
        private string r_PROMOField;
        
        private decimal pOINTSField;
        
        private bool pOINTSFieldSpecified;
        
        private string pOINT_UNITField;
        
        private string pOINT_UNIT_ISOField;
        
        private string sEASONField;
        
        private string sEASON_YRField;
        
        private string bON_GRP2Field;
        
        private string bON_GRP3Field;
        
        private string sETT_ITEMField;
        
        private decimal mINREMLIFEField;
        
        private bool mINREMLIFEFieldSpecified;
        
        private string rFQ_NOField;
        
        private string rFQ_ITEMField;
        
        private string pREQ_NOField;
        
        private string pREQ_ITEMField;
        
        private string rEF_DOCField;
        
        private string rEF_ITEMField;
        
        private string sI_CATField;
        
        private string rET_ITEMField;
        
        private string aT_RELEVField;
        
        private string oRDER_REASONField;
        
        private string bRAS_NBMField;
        
        private string mATL_USAGEField;
        
        private string mAT_ORIGINField;
        
        private string iN_HOUSEField;
        
        private string iNDUS3Field;
        
        private string iNF_INDEXField;
        
        private string uNTIL_DATEField;
        
        private string dELIV_COMPLField;
        
        private string pART_DELIVField;
        
        private string sHIP_BLOCKEDField;
        
        private string pREQ_NAMEField;
        
        private string pERIOD_IND_EXPIRATION_DATEField;
        
        private string iNT_OBJ_NOField;
        
        private string pCKG_NOField;
        
        private string bATCHField;
        
        private string vENDRBATCHField;
        
        private string cALCTYPEField;
        
        private string gRANT_NBRField;
        
        private string cMMT_ITEM_LONGField;
        
        private string fUNC_AREA_LONGField;
        
        private string nO_ROUNDINGField;
        
        private string pO_PRICEField;
        
        private string sUPPL_STLOCField;
        
        private string sRV_BASED_IVField;
        
        private string fUNDS_RESField;
        
        private string rES_ITEMField;
        
        private string oRIG_ACCEPTField;
        
        private string aLLOC_TBLField;
        
        private string aLLOC_TBL_ITEMField;
        
        private string sRC_STOCK_TYPEField;
        
        private string rEASON_REJField;
        
        private string cRM_SALES_ORDER_NOField;
        
        private string cRM_SALES_ORDER_ITEM_NOField;
        
        private string cRM_REF_SALES_ORDER_NOField;
        
        private string cRM_REF_SO_ITEM_NOField;
        
        private string pRIO_URGENCYField;
        
        private string pRIO_REQUIREMENTField;
        
        private string rEASON_CODEField;
        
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
        public string DELETE_IND {
            get {
                return this.dELETE_INDField;
            }
            set {
                this.dELETE_INDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SHORT_TEXT {
            get {
                return this.sHORT_TEXTField;
            }
            set {
                this.sHORT_TEXTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MATERIAL {
            get {
                return this.mATERIALField;
            }
            set {
                this.mATERIALField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MATERIAL_EXTERNAL {
            get {
                return this.mATERIAL_EXTERNALField;
            }
            set {
                this.mATERIAL_EXTERNALField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MATERIAL_GUID {
            get {
                return this.mATERIAL_GUIDField;
            }
            set {
                this.mATERIAL_GUIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MATERIAL_VERSION {
            get {
                return this.mATERIAL_VERSIONField;
            }
            set {
                this.mATERIAL_VERSIONField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EMATERIAL {
            get {
                return this.eMATERIALField;
            }
            set {
                this.eMATERIALField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EMATERIAL_EXTERNAL {
            get {
                return this.eMATERIAL_EXTERNALField;
            }
            set {
                this.eMATERIAL_EXTERNALField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EMATERIAL_GUID {
            get {
                return this.eMATERIAL_GUIDField;
            }
            set {
                this.eMATERIAL_GUIDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EMATERIAL_VERSION {
            get {
                return this.eMATERIAL_VERSIONField;
            }
            set {
                this.eMATERIAL_VERSIONField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PLANT {
            get {
                return this.pLANTField;
            }
            set {
                this.pLANTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string STGE_LOC {
            get {
                return this.sTGE_LOCField;
            }
            set {
                this.sTGE_LOCField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TRACKINGNO {
            get {
                return this.tRACKINGNOField;
            }
            set {
                this.tRACKINGNOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MATL_GROUP {
            get {
                return this.mATL_GROUPField;
            }
            set {
                this.mATL_GROUPField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string INFO_REC {
            get {
                return this.iNFO_RECField;
            }
            set {
                this.iNFO_RECField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VEND_MAT {
            get {
                return this.vEND_MATField;
            }
            set {
                this.vEND_MATField = value;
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
        public string PO_UNIT {
            get {
                return this.pO_UNITField;
            }
            set {
                this.pO_UNITField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PO_UNIT_ISO {
            get {
                return this.pO_UNIT_ISOField;
            }
            set {
                this.pO_UNIT_ISOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ORDERPR_UN {
            get {
                return this.oRDERPR_UNField;
            }
            set {
                this.oRDERPR_UNField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ORDERPR_UN_ISO {
            get {
                return this.oRDERPR_UN_ISOField;
            }
            set {
                this.oRDERPR_UN_ISOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal CONV_NUM1 {
            get {
                return this.cONV_NUM1Field;
            }
            set {
                this.cONV_NUM1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CONV_NUM1Specified {
            get {
                return this.cONV_NUM1FieldSpecified;
            }
            set {
                this.cONV_NUM1FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal CONV_DEN1 {
            get {
                return this.cONV_DEN1Field;
            }
            set {
                this.cONV_DEN1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CONV_DEN1Specified {
            get {
                return this.cONV_DEN1FieldSpecified;
            }
            set {
                this.cONV_DEN1FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal NET_PRICE {
            get {
                return this.nET_PRICEField;
            }
            set {
                this.nET_PRICEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NET_PRICESpecified {
            get {
                return this.nET_PRICEFieldSpecified;
            }
            set {
                this.nET_PRICEFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal PRICE_UNIT {
            get {
                return this.pRICE_UNITField;
            }
            set {
                this.pRICE_UNITField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PRICE_UNITSpecified {
            get {
                return this.pRICE_UNITFieldSpecified;
            }
            set {
                this.pRICE_UNITFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal GR_PR_TIME {
            get {
                return this.gR_PR_TIMEField;
            }
            set {
                this.gR_PR_TIMEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GR_PR_TIMESpecified {
            get {
                return this.gR_PR_TIMEFieldSpecified;
            }
            set {
                this.gR_PR_TIMEFieldSpecified = value;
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
        public string BON_GRP1 {
            get {
                return this.bON_GRP1Field;
            }
            set {
                this.bON_GRP1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string QUAL_INSP {
            get {
                return this.qUAL_INSPField;
            }
            set {
                this.qUAL_INSPField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string INFO_UPD {
            get {
                return this.iNFO_UPDField;
            }
            set {
                this.iNFO_UPDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PRNT_PRICE {
            get {
                return this.pRNT_PRICEField;
            }
            set {
                this.pRNT_PRICEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EST_PRICE {
            get {
                return this.eST_PRICEField;
            }
            set {
                this.eST_PRICEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal REMINDER1 {
            get {
                return this.rEMINDER1Field;
            }
            set {
                this.rEMINDER1Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool REMINDER1Specified {
            get {
                return this.rEMINDER1FieldSpecified;
            }
            set {
                this.rEMINDER1FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal REMINDER2 {
            get {
                return this.rEMINDER2Field;
            }
            set {
                this.rEMINDER2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool REMINDER2Specified {
            get {
                return this.rEMINDER2FieldSpecified;
            }
            set {
                this.rEMINDER2FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal REMINDER3 {
            get {
                return this.rEMINDER3Field;
            }
            set {
                this.rEMINDER3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool REMINDER3Specified {
            get {
                return this.rEMINDER3FieldSpecified;
            }
            set {
                this.rEMINDER3FieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal OVER_DLV_TOL {
            get {
                return this.oVER_DLV_TOLField;
            }
            set {
                this.oVER_DLV_TOLField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OVER_DLV_TOLSpecified {
            get {
                return this.oVER_DLV_TOLFieldSpecified;
            }
            set {
                this.oVER_DLV_TOLFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string UNLIMITED_DLV {
            get {
                return this.uNLIMITED_DLVField;
            }
            set {
                this.uNLIMITED_DLVField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal UNDER_DLV_TOL {
            get {
                return this.uNDER_DLV_TOLField;
            }
            set {
                this.uNDER_DLV_TOLField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UNDER_DLV_TOLSpecified {
            get {
                return this.uNDER_DLV_TOLFieldSpecified;
            }
            set {
                this.uNDER_DLV_TOLFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VAL_TYPE {
            get {
                return this.vAL_TYPEField;
            }
            set {
                this.vAL_TYPEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string NO_MORE_GR {
            get {
                return this.nO_MORE_GRField;
            }
            set {
                this.nO_MORE_GRField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FINAL_INV {
            get {
                return this.fINAL_INVField;
            }
            set {
                this.fINAL_INVField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ITEM_CAT {
            get {
                return this.iTEM_CATField;
            }
            set {
                this.iTEM_CATField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ACCTASSCAT {
            get {
                return this.aCCTASSCATField;
            }
            set {
                this.aCCTASSCATField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DISTRIB {
            get {
                return this.dISTRIBField;
            }
            set {
                this.dISTRIBField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PART_INV {
            get {
                return this.pART_INVField;
            }
            set {
                this.pART_INVField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GR_IND {
            get {
                return this.gR_INDField;
            }
            set {
                this.gR_INDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GR_NON_VAL {
            get {
                return this.gR_NON_VALField;
            }
            set {
                this.gR_NON_VALField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IR_IND {
            get {
                return this.iR_INDField;
            }
            set {
                this.iR_INDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FREE_ITEM {
            get {
                return this.fREE_ITEMField;
            }
            set {
                this.fREE_ITEMField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GR_BASEDIV {
            get {
                return this.gR_BASEDIVField;
            }
            set {
                this.gR_BASEDIVField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ACKN_REQD {
            get {
                return this.aCKN_REQDField;
            }
            set {
                this.aCKN_REQDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ACKNOWL_NO {
            get {
                return this.aCKNOWL_NOField;
            }
            set {
                this.aCKNOWL_NOField = value;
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
        public string AGMT_ITEM {
            get {
                return this.aGMT_ITEMField;
            }
            set {
                this.aGMT_ITEMField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SHIPPING {
            get {
                return this.sHIPPINGField;
            }
            set {
                this.sHIPPINGField = value;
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
        public string COND_GROUP {
            get {
                return this.cOND_GROUPField;
            }
            set {
                this.cOND_GROUPField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string NO_DISCT {
            get {
                return this.nO_DISCTField;
            }
            set {
                this.nO_DISCTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal PLAN_DEL {
            get {
                return this.pLAN_DELField;
            }
            set {
                this.pLAN_DELField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PLAN_DELSpecified {
            get {
                return this.pLAN_DELFieldSpecified;
            }
            set {
                this.pLAN_DELFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal NET_WEIGHT {
            get {
                return this.nET_WEIGHTField;
            }
            set {
                this.nET_WEIGHTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NET_WEIGHTSpecified {
            get {
                return this.nET_WEIGHTFieldSpecified;
            }
            set {
                this.nET_WEIGHTFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string WEIGHTUNIT {
            get {
                return this.wEIGHTUNITField;
            }
            set {
                this.wEIGHTUNITField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string WEIGHTUNIT_ISO {
            get {
                return this.WEIGHTUNIT_ISOField;
            }
            set {
                this.WEIGHTUNIT_ISOField = value;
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
        public string CTRL_KEY {
            get {
                return this.cTRL_KEYField;
            }
            set {
                this.cTRL_KEYField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CONF_CTRL {
            get {
                return this.cONF_CTRLField;
            }
            set {
                this.cONF_CTRLField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REV_LEV {
            get {
                return this.rEV_LEVField;
            }
            set {
                this.rEV_LEVField = value;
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
        public string FUNDS_CTR {
            get {
                return this.fUNDS_CTRField;
            }
            set {
                this.fUNDS_CTRField = value;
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
        public string PRICEDATE {
            get {
                return this.pRICEDATEField;
            }
            set {
                this.pRICEDATEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PRICE_DATE {
            get {
                return this.pRICE_DATEField;
            }
            set {
                this.pRICE_DATEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal GROSS_WT {
            get {
                return this.gROSS_WTField;
            }
            set {
                this.gROSS_WTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GROSS_WTSpecified {
            get {
                return this.gROSS_WTFieldSpecified;
            }
            set {
                this.gROSS_WTFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal VOLUME {
            get {
                return this.vOLUMEField;
            }
            set {
                this.vOLUMEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VOLUMESpecified {
            get {
                return this.vOLUMEFieldSpecified;
            }
            set {
                this.vOLUMEFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VOLUMEUNIT {
            get {
                return this.vOLUMEUNITField;
            }
            set {
                this.vOLUMEUNITField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VOLUMEUNIT_ISO {
            get {
                return this.vOLUMEUNIT_ISOField;
            }
            set {
                this.vOLUMEUNIT_ISOField = value;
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
        public string PRE_VENDOR {
            get {
                return this.pRE_VENDORField;
            }
            set {
                this.pRE_VENDORField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VEND_PART {
            get {
                return this.vEND_PARTField;
            }
            set {
                this.vEND_PARTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string HL_ITEM {
            get {
                return this.hL_ITEMField;
            }
            set {
                this.hL_ITEMField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GR_TO_DATE {
            get {
                return this.gR_TO_DATEField;
            }
            set {
                this.gR_TO_DATEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SUPP_VENDOR {
            get {
                return this.sUPP_VENDORField;
            }
            set {
                this.sUPP_VENDORField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SC_VENDOR {
            get {
                return this.sC_VENDORField;
            }
            set {
                this.sC_VENDORField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string KANBAN_IND {
            get {
                return this.kANBAN_INDField;
            }
            set {
                this.kANBAN_INDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ERS {
            get {
                return this.eRSField;
            }
            set {
                this.eRSField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string R_PROMO {
            get {
                return this.r_PROMOField;
            }
            set {
                this.r_PROMOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal POINTS {
            get {
                return this.pOINTSField;
            }
            set {
                this.pOINTSField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool POINTSSpecified {
            get {
                return this.pOINTSFieldSpecified;
            }
            set {
                this.pOINTSFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string POINT_UNIT {
            get {
                return this.pOINT_UNITField;
            }
            set {
                this.pOINT_UNITField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string POINT_UNIT_ISO {
            get {
                return this.pOINT_UNIT_ISOField;
            }
            set {
                this.pOINT_UNIT_ISOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SEASON {
            get {
                return this.sEASONField;
            }
            set {
                this.sEASONField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SEASON_YR {
            get {
                return this.sEASON_YRField;
            }
            set {
                this.sEASON_YRField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BON_GRP2 {
            get {
                return this.bON_GRP2Field;
            }
            set {
                this.bON_GRP2Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BON_GRP3 {
            get {
                return this.bON_GRP3Field;
            }
            set {
                this.bON_GRP3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SETT_ITEM {
            get {
                return this.sETT_ITEMField;
            }
            set {
                this.sETT_ITEMField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal MINREMLIFE {
            get {
                return this.mINREMLIFEField;
            }
            set {
                this.mINREMLIFEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MINREMLIFESpecified {
            get {
                return this.mINREMLIFEFieldSpecified;
            }
            set {
                this.mINREMLIFEFieldSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string RFQ_NO {
            get {
                return this.rFQ_NOField;
            }
            set {
                this.rFQ_NOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string RFQ_ITEM {
            get {
                return this.rFQ_ITEMField;
            }
            set {
                this.rFQ_ITEMField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PREQ_NO {
            get {
                return this.pREQ_NOField;
            }
            set {
                this.pREQ_NOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PREQ_ITEM {
            get {
                return this.pREQ_ITEMField;
            }
            set {
                this.pREQ_ITEMField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REF_DOC {
            get {
                return this.rEF_DOCField;
            }
            set {
                this.rEF_DOCField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REF_ITEM {
            get {
                return this.rEF_ITEMField;
            }
            set {
                this.rEF_ITEMField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SI_CAT {
            get {
                return this.sI_CATField;
            }
            set {
                this.sI_CATField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string RET_ITEM {
            get {
                return this.rET_ITEMField;
            }
            set {
                this.rET_ITEMField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AT_RELEV {
            get {
                return this.aT_RELEVField;
            }
            set {
                this.aT_RELEVField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ORDER_REASON {
            get {
                return this.oRDER_REASONField;
            }
            set {
                this.oRDER_REASONField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BRAS_NBM {
            get {
                return this.bRAS_NBMField;
            }
            set {
                this.bRAS_NBMField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MATL_USAGE {
            get {
                return this.mATL_USAGEField;
            }
            set {
                this.mATL_USAGEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MAT_ORIGIN {
            get {
                return this.mAT_ORIGINField;
            }
            set {
                this.mAT_ORIGINField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IN_HOUSE {
            get {
                return this.iN_HOUSEField;
            }
            set {
                this.iN_HOUSEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string INDUS3 {
            get {
                return this.iNDUS3Field;
            }
            set {
                this.iNDUS3Field = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string INF_INDEX {
            get {
                return this.iNF_INDEXField;
            }
            set {
                this.iNF_INDEXField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string UNTIL_DATE {
            get {
                return this.uNTIL_DATEField;
            }
            set {
                this.uNTIL_DATEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DELIV_COMPL {
            get {
                return this.dELIV_COMPLField;
            }
            set {
                this.dELIV_COMPLField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PART_DELIV {
            get {
                return this.pART_DELIVField;
            }
            set {
                this.pART_DELIVField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SHIP_BLOCKED {
            get {
                return this.sHIP_BLOCKEDField;
            }
            set {
                this.sHIP_BLOCKEDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PREQ_NAME {
            get {
                return this.pREQ_NAMEField;
            }
            set {
                this.pREQ_NAMEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PERIOD_IND_EXPIRATION_DATE {
            get {
                return this.pERIOD_IND_EXPIRATION_DATEField;
            }
            set {
                this.pERIOD_IND_EXPIRATION_DATEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string INT_OBJ_NO {
            get {
                return this.iNT_OBJ_NOField;
            }
            set {
                this.iNT_OBJ_NOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PCKG_NO {
            get {
                return this.pCKG_NOField;
            }
            set {
                this.pCKG_NOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BATCH {
            get {
                return this.bATCHField;
            }
            set {
                this.bATCHField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VENDRBATCH {
            get {
                return this.vENDRBATCHField;
            }
            set {
                this.vENDRBATCHField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CALCTYPE {
            get {
                return this.cALCTYPEField;
            }
            set {
                this.cALCTYPEField = value;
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
        public string NO_ROUNDING {
            get {
                return this.nO_ROUNDINGField;
            }
            set {
                this.nO_ROUNDINGField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PO_PRICE {
            get {
                return this.pO_PRICEField;
            }
            set {
                this.pO_PRICEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SUPPL_STLOC {
            get {
                return this.sUPPL_STLOCField;
            }
            set {
                this.sUPPL_STLOCField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SRV_BASED_IV {
            get {
                return this.sRV_BASED_IVField;
            }
            set {
                this.sRV_BASED_IVField = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ORIG_ACCEPT {
            get {
                return this.oRIG_ACCEPTField;
            }
            set {
                this.oRIG_ACCEPTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ALLOC_TBL {
            get {
                return this.aLLOC_TBLField;
            }
            set {
                this.aLLOC_TBLField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ALLOC_TBL_ITEM {
            get {
                return this.aLLOC_TBL_ITEMField;
            }
            set {
                this.aLLOC_TBL_ITEMField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SRC_STOCK_TYPE {
            get {
                return this.sRC_STOCK_TYPEField;
            }
            set {
                this.sRC_STOCK_TYPEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REASON_REJ {
            get {
                return this.rEASON_REJField;
            }
            set {
                this.rEASON_REJField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CRM_SALES_ORDER_NO {
            get {
                return this.cRM_SALES_ORDER_NOField;
            }
            set {
                this.cRM_SALES_ORDER_NOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CRM_SALES_ORDER_ITEM_NO {
            get {
                return this.cRM_SALES_ORDER_ITEM_NOField;
            }
            set {
                this.cRM_SALES_ORDER_ITEM_NOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CRM_REF_SALES_ORDER_NO {
            get {
                return this.cRM_REF_SALES_ORDER_NOField;
            }
            set {
                this.cRM_REF_SALES_ORDER_NOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CRM_REF_SO_ITEM_NO {
            get {
                return this.cRM_REF_SO_ITEM_NOField;
            }
            set {
                this.cRM_REF_SO_ITEM_NOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PRIO_URGENCY {
            get {
                return this.pRIO_URGENCYField;
            }
            set {
                this.pRIO_URGENCYField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PRIO_REQUIREMENT {
            get {
                return this.pRIO_REQUIREMENTField;
            }
            set {
                this.pRIO_REQUIREMENTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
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
