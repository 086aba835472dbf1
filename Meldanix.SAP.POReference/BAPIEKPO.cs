using System;

namespace Meldanix.SAP.POReference
{
    [Serializable]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace = "urn:sap-com:document:sap:rfc:functions")]
    public class BAPIEKPO
    {
        private string pO_NUMBERField;

        private string pO_ITEMField;

        private string dELETE_INDField;

        private string sTATUSField;

        private string cHANGED_ONField;

        private string sHORT_TEXTField;

        private string mATERIALField;

        private string pUR_MATField;

        private string cO_CODEField;

        private string pLANTField;

        private string sTORE_LOCField;

        private string tRACKINGNOField;

        private string mAT_GRPField;

        private string iNFO_RECField;

        private string vEND_MATField;

        private decimal tARGET_QTYField;

        private bool tARGET_QTYFieldSpecified;

        private decimal qUANTITYField;

        private bool qUANTITYFieldSpecified;

        private string uNITField;

        private string oRDERPR_UNField;

        private decimal cONV_NUM1Field;

        private bool cONV_NUM1FieldSpecified;

        private decimal cONV_DEN1Field;

        private bool cONV_DEN1FieldSpecified;

        private decimal cONV_NUM2Field;

        private bool cONV_NUM2FieldSpecified;

        private decimal cONV_DEN2Field;

        private bool cONV_DEN2FieldSpecified;

        private decimal nET_PRICEField;

        private bool nET_PRICEFieldSpecified;

        private decimal pRICE_UNITField;

        private bool pRICE_UNITFieldSpecified;

        private decimal nET_VALUEField;

        private bool nET_VALUEFieldSpecified;

        private decimal gROS_VALUEField;

        private bool gROS_VALUEFieldSpecified;

        private string qUOT_DEADField;

        private decimal gR_PR_TIMEField;

        private bool gR_PR_TIMEFieldSpecified;

        private string tAX_CODEField;

        private string sETT_GRP1Field;

        private string qUAL_INSPField;

        private string iNFO_UPDField;

        private string pRNT_PRICEField;

        private string eST_PRICEField;

        private decimal nUM_REMINDField;

        private bool nUM_REMINDFieldSpecified;

        private decimal rEMINDER1Field;

        private bool rEMINDER1FieldSpecified;

        private decimal rEMINDER2Field;

        private bool rEMINDER2FieldSpecified;

        private decimal rEMINDER3Field;

        private bool rEMINDER3FieldSpecified;

        private decimal oVERDELTOLField;

        private bool oVERDELTOLFieldSpecified;

        private string uNLIMITEDField;

        private decimal uNDER_TOLField;

        private bool uNDER_TOLFieldSpecified;

        private string vAL_TYPEField;

        private string vAL_CATField;

        private string rEJ_INDField;

        private string cOMMENTField;

        private string dEL_COMPLField;

        private string fINAL_INVField;

        private string iTEM_CATField;

        private string aCCTASSCATField;

        private string cONSUMPTField;

        private string dISTRIBField;

        private string pART_INVField;

        private string gR_INDField;

        private string gR_NON_VALField;

        private string iR_INDField;

        private string gR_BASEDIVField;

        private string aCKN_REQDField;

        private string aCKNOWL_NOField;

        private string aGREEMENTField;

        private string aGMT_ITEMField;

        private string rECON_DATEField;

        private decimal aGRCUMQTYField;

        private bool aGRCUMQTYFieldSpecified;

        private decimal fIRM_ZONEField;

        private bool fIRM_ZONEFieldSpecified;

        private decimal tRADE_OFFField;

        private bool tRADE_OFFFieldSpecified;

        private string bOM_EXPLField;

        private string eXCLUSIONField;

        private string bASE_UNITField;

        private string sHIPPINGField;

        private decimal oUTL_TARGVField;

        private bool oUTL_TARGVFieldSpecified;

        private decimal nOND_ITAXField;

        private bool nOND_ITAXFieldSpecified;

        private decimal rELORD_QTYField;

        private bool rELORD_QTYFieldSpecified;

        private string pRICE_DATEField;

        private string dOC_CATField;

        private decimal eFF_VALUEField;

        private bool eFF_VALUEFieldSpecified;

        private string cOMMITMENTField;

        private string cUSTOMERField;

        private string aDDRESSField;

        private string cOND_GROUPField;

        private string nO_C_DISCField;

        private string uPDATE_GRPField;

        private decimal pLAN_DELField;

        private bool pLAN_DELFieldSpecified;

        private decimal nET_WEIGHTField;

        private bool nET_WEIGHTFieldSpecified;

        private string wEIGHTUNITField;

        private string tAX_JUR_CDField;

        private string pRINT_RELField;

        private string sPEC_STOCKField;

        private string sETRESERNOField;

        private string sETTLITMNOField;

        private string nOT_CHGBLField;

        private string cTR_KEY_QMField;

        private string cERT_TYPEField;

        private string eAN_UPCField;

        private string cONF_CTRLField;

        private string rEV_LEVField;

        private string fUNDField;

        private string fUNDS_CTRField;

        private string cMMT_ITEMField;

        private string bA_PARTNERField;

        private string pTR_ASS_BAField;

        private string pROFIT_CTRField;

        private string pARTNER_PCField;

        private string pRICE_CTRField;

        private decimal gROSS_WGHTField;

        private bool gROSS_WGHTFieldSpecified;

        private decimal vOLUMEField;

        private bool vOLUMEFieldSpecified;

        private string vOLUMEUNITField;

        private string iNCOTERMS1Field;

        private string iNCOTERMS2Field;

        private string aDVANCEField;

        private string pRIOR_VENDField;

        private string sUB_RANGEField;

        private string pCKG_NOField;

        private string sTATISTICField;

        private string hL_ITEMField;

        private string gR_TO_DATEField;

        private string sUPPL_VENDField;

        private string sC_VENDORField;

        private string cONF_MATLField;

        private string mAT_CATField;

        private string kANBAN_INDField;

        private string aDDRESS2Field;

        private string iNT_OBJ_NOField;

        private string eRSField;

        private string gRSETTFROMField;

        private string lAST_TRANSField;

        private string tRANS_TIMEField;

        private string sER_NOField;

        private string pROMOTIONField;

        private string aLLOC_TBLField;

        private string aT_ITEMField;

        private decimal pOINTSField;

        private bool pOINTSFieldSpecified;

        private string pOINTS_UNField;

        private string sEASON_TYField;

        private string sEASON_YRField;

        private string sETT_GRP_2Field;

        private string sETT_GRP_3Field;

        private string sETT_ITEMField;

        private string mL_AKTField;

        private decimal rEMSHLIFEField;

        private bool rEMSHLIFEFieldSpecified;

        private string rFQField;

        private string rFQ_ITEMField;

        private string cONFIG_ORGField;

        private string qUOTAUSAGEField;

        private string sPSTCK_PHYField;

        private string pREQ_NOField;

        private string pREQ_ITEMField;

        private string mAT_TYPEField;

        private string sI_CATField;

        private string sUB_ITEMSField;

        private decimal sUBTOTAL_1Field;

        private bool sUBTOTAL_1FieldSpecified;

        private decimal sUBTOTAL_2Field;

        private bool sUBTOTAL_2FieldSpecified;

        private decimal sUBTOTAL_3Field;

        private bool sUBTOTAL_3FieldSpecified;

        private decimal sUBTOTAL_4Field;

        private bool sUBTOTAL_4FieldSpecified;

        private decimal sUBTOTAL_5Field;

        private bool sUBTOTAL_5FieldSpecified;

        private decimal sUBTOTAL_6Field;

        private bool sUBTOTAL_6FieldSpecified;

        private string sUBITM_KEYField;

        private decimal mAX_CMGField;

        private bool mAX_CMGFieldSpecified;

        private decimal mAX_CPGOField;

        private bool mAX_CPGOFieldSpecified;

        private string rET_ITEMField;

        private string aT_RELEVField;

        private string oRD_REASField;

        private string dEL_TYP_RTField;

        private string pRDTE_CTRLField;

        private string mANUF_PROFField;

        private string mANU_MATField;

        private string mFR_NOField;

        private string mFR_NO_EXTField;

        private string iTEM_CAT_EXTField;

        private string pO_UNIT_ISOField;

        private string oRDERPR_UN_ISOField;

        private string bASE_UOM_ISOField;

        private string wEIGHTUNIT_ISOField;

        private string vOLUMEUNIT_ISOField;

        private string pOINTS_UN_ISOField;

        private string cONF_MATL_EXTERNALField;

        private string cONF_MATL_GUIDField;

        private string cONF_MATL_VERSIONField;

        private string mATERIAL_EXTERNALField;

        private string mATERIAL_GUIDField;

        private string mATERIAL_VERSIONField;

        private string pUR_MAT_EXTERNALField;

        private string pUR_MAT_GUIDField;

        private string pUR_MAT_VERSIONField;

        private string gRANT_NBRField;

        private string cMMT_ITEM_LONGField;

        private string fUNC_AREA_LONGField;

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PO_NUMBER
        {
            get
            {
                return this.pO_NUMBERField;
            }
            set
            {
                this.pO_NUMBERField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PO_ITEM
        {
            get
            {
                return this.pO_ITEMField;
            }
            set
            {
                this.pO_ITEMField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DELETE_IND
        {
            get
            {
                return this.dELETE_INDField;
            }
            set
            {
                this.dELETE_INDField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string STATUS
        {
            get
            {
                return this.sTATUSField;
            }
            set
            {
                this.sTATUSField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CHANGED_ON
        {
            get
            {
                return this.cHANGED_ONField;
            }
            set
            {
                this.cHANGED_ONField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SHORT_TEXT
        {
            get
            {
                return this.sHORT_TEXTField;
            }
            set
            {
                this.sHORT_TEXTField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MATERIAL
        {
            get
            {
                return this.mATERIALField;
            }
            set
            {
                this.mATERIALField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PUR_MAT
        {
            get
            {
                return this.pUR_MATField;
            }
            set
            {
                this.pUR_MATField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CO_CODE
        {
            get
            {
                return this.cO_CODEField;
            }
            set
            {
                this.cO_CODEField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PLANT
        {
            get
            {
                return this.pLANTField;
            }
            set
            {
                this.pLANTField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string STORE_LOC
        {
            get
            {
                return this.sTORE_LOCField;
            }
            set
            {
                this.sTORE_LOCField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TRACKINGNO
        {
            get
            {
                return this.tRACKINGNOField;
            }
            set
            {
                this.tRACKINGNOField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MAT_GRP
        {
            get
            {
                return this.mAT_GRPField;
            }
            set
            {
                this.mAT_GRPField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string INFO_REC
        {
            get
            {
                return this.iNFO_RECField;
            }
            set
            {
                this.iNFO_RECField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VEND_MAT
        {
            get
            {
                return this.vEND_MATField;
            }
            set
            {
                this.vEND_MATField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal TARGET_QTY
        {
            get
            {
                return this.tARGET_QTYField;
            }
            set
            {
                this.tARGET_QTYField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TARGET_QTYSpecified
        {
            get
            {
                return this.tARGET_QTYFieldSpecified;
            }
            set
            {
                this.tARGET_QTYFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal QUANTITY
        {
            get
            {
                return this.qUANTITYField;
            }
            set
            {
                this.qUANTITYField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool QUANTITYSpecified
        {
            get
            {
                return this.qUANTITYFieldSpecified;
            }
            set
            {
                this.qUANTITYFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string UNIT
        {
            get
            {
                return this.uNITField;
            }
            set
            {
                this.uNITField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ORDERPR_UN
        {
            get
            {
                return this.oRDERPR_UNField;
            }
            set
            {
                this.oRDERPR_UNField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal CONV_NUM1
        {
            get
            {
                return this.cONV_NUM1Field;
            }
            set
            {
                this.cONV_NUM1Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CONV_NUM1Specified
        {
            get
            {
                return this.cONV_NUM1FieldSpecified;
            }
            set
            {
                this.cONV_NUM1FieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal CONV_DEN1
        {
            get
            {
                return this.cONV_DEN1Field;
            }
            set
            {
                this.cONV_DEN1Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CONV_DEN1Specified
        {
            get
            {
                return this.cONV_DEN1FieldSpecified;
            }
            set
            {
                this.cONV_DEN1FieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal CONV_NUM2
        {
            get
            {
                return this.cONV_NUM2Field;
            }
            set
            {
                this.cONV_NUM2Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CONV_NUM2Specified
        {
            get
            {
                return this.cONV_NUM2FieldSpecified;
            }
            set
            {
                this.cONV_NUM2FieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal CONV_DEN2
        {
            get
            {
                return this.cONV_DEN2Field;
            }
            set
            {
                this.cONV_DEN2Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CONV_DEN2Specified
        {
            get
            {
                return this.cONV_DEN2FieldSpecified;
            }
            set
            {
                this.cONV_DEN2FieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal NET_PRICE
        {
            get
            {
                return this.nET_PRICEField;
            }
            set
            {
                this.nET_PRICEField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NET_PRICESpecified
        {
            get
            {
                return this.nET_PRICEFieldSpecified;
            }
            set
            {
                this.nET_PRICEFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal PRICE_UNIT
        {
            get
            {
                return this.pRICE_UNITField;
            }
            set
            {
                this.pRICE_UNITField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PRICE_UNITSpecified
        {
            get
            {
                return this.pRICE_UNITFieldSpecified;
            }
            set
            {
                this.pRICE_UNITFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal NET_VALUE
        {
            get
            {
                return this.nET_VALUEField;
            }
            set
            {
                this.nET_VALUEField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NET_VALUESpecified
        {
            get
            {
                return this.nET_VALUEFieldSpecified;
            }
            set
            {
                this.nET_VALUEFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal GROS_VALUE
        {
            get
            {
                return this.gROS_VALUEField;
            }
            set
            {
                this.gROS_VALUEField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GROS_VALUESpecified
        {
            get
            {
                return this.gROS_VALUEFieldSpecified;
            }
            set
            {
                this.gROS_VALUEFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string QUOT_DEAD
        {
            get
            {
                return this.qUOT_DEADField;
            }
            set
            {
                this.qUOT_DEADField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal GR_PR_TIME
        {
            get
            {
                return this.gR_PR_TIMEField;
            }
            set
            {
                this.gR_PR_TIMEField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GR_PR_TIMESpecified
        {
            get
            {
                return this.gR_PR_TIMEFieldSpecified;
            }
            set
            {
                this.gR_PR_TIMEFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TAX_CODE
        {
            get
            {
                return this.tAX_CODEField;
            }
            set
            {
                this.tAX_CODEField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SETT_GRP1
        {
            get
            {
                return this.sETT_GRP1Field;
            }
            set
            {
                this.sETT_GRP1Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string QUAL_INSP
        {
            get
            {
                return this.qUAL_INSPField;
            }
            set
            {
                this.qUAL_INSPField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string INFO_UPD
        {
            get
            {
                return this.iNFO_UPDField;
            }
            set
            {
                this.iNFO_UPDField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PRNT_PRICE
        {
            get
            {
                return this.pRNT_PRICEField;
            }
            set
            {
                this.pRNT_PRICEField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EST_PRICE
        {
            get
            {
                return this.eST_PRICEField;
            }
            set
            {
                this.eST_PRICEField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal NUM_REMIND
        {
            get
            {
                return this.nUM_REMINDField;
            }
            set
            {
                this.nUM_REMINDField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NUM_REMINDSpecified
        {
            get
            {
                return this.nUM_REMINDFieldSpecified;
            }
            set
            {
                this.nUM_REMINDFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal REMINDER1
        {
            get
            {
                return this.rEMINDER1Field;
            }
            set
            {
                this.rEMINDER1Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool REMINDER1Specified
        {
            get
            {
                return this.rEMINDER1FieldSpecified;
            }
            set
            {
                this.rEMINDER1FieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal REMINDER2
        {
            get
            {
                return this.rEMINDER2Field;
            }
            set
            {
                this.rEMINDER2Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool REMINDER2Specified
        {
            get
            {
                return this.rEMINDER2FieldSpecified;
            }
            set
            {
                this.rEMINDER2FieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal REMINDER3
        {
            get
            {
                return this.rEMINDER3Field;
            }
            set
            {
                this.rEMINDER3Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool REMINDER3Specified
        {
            get
            {
                return this.rEMINDER3FieldSpecified;
            }
            set
            {
                this.rEMINDER3FieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal OVERDELTOL
        {
            get
            {
                return this.oVERDELTOLField;
            }
            set
            {
                this.oVERDELTOLField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OVERDELTOLSpecified
        {
            get
            {
                return this.oVERDELTOLFieldSpecified;
            }
            set
            {
                this.oVERDELTOLFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string UNLIMITED
        {
            get
            {
                return this.uNLIMITEDField;
            }
            set
            {
                this.uNLIMITEDField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal UNDER_TOL
        {
            get
            {
                return this.uNDER_TOLField;
            }
            set
            {
                this.uNDER_TOLField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool UNDER_TOLSpecified
        {
            get
            {
                return this.uNDER_TOLFieldSpecified;
            }
            set
            {
                this.uNDER_TOLFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VAL_TYPE
        {
            get
            {
                return this.vAL_TYPEField;
            }
            set
            {
                this.vAL_TYPEField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VAL_CAT
        {
            get
            {
                return this.vAL_CATField;
            }
            set
            {
                this.vAL_CATField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REJ_IND
        {
            get
            {
                return this.rEJ_INDField;
            }
            set
            {
                this.rEJ_INDField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string COMMENT
        {
            get
            {
                return this.cOMMENTField;
            }
            set
            {
                this.cOMMENTField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DEL_COMPL
        {
            get
            {
                return this.dEL_COMPLField;
            }
            set
            {
                this.dEL_COMPLField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FINAL_INV
        {
            get
            {
                return this.fINAL_INVField;
            }
            set
            {
                this.fINAL_INVField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ITEM_CAT
        {
            get
            {
                return this.iTEM_CATField;
            }
            set
            {
                this.iTEM_CATField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ACCTASSCAT
        {
            get
            {
                return this.aCCTASSCATField;
            }
            set
            {
                this.aCCTASSCATField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CONSUMPT
        {
            get
            {
                return this.cONSUMPTField;
            }
            set
            {
                this.cONSUMPTField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DISTRIB
        {
            get
            {
                return this.dISTRIBField;
            }
            set
            {
                this.dISTRIBField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PART_INV
        {
            get
            {
                return this.pART_INVField;
            }
            set
            {
                this.pART_INVField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GR_IND
        {
            get
            {
                return this.gR_INDField;
            }
            set
            {
                this.gR_INDField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GR_NON_VAL
        {
            get
            {
                return this.gR_NON_VALField;
            }
            set
            {
                this.gR_NON_VALField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IR_IND
        {
            get
            {
                return this.iR_INDField;
            }
            set
            {
                this.iR_INDField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GR_BASEDIV
        {
            get
            {
                return this.gR_BASEDIVField;
            }
            set
            {
                this.gR_BASEDIVField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ACKN_REQD
        {
            get
            {
                return this.aCKN_REQDField;
            }
            set
            {
                this.aCKN_REQDField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ACKNOWL_NO
        {
            get
            {
                return this.aCKNOWL_NOField;
            }
            set
            {
                this.aCKNOWL_NOField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AGREEMENT
        {
            get
            {
                return this.aGREEMENTField;
            }
            set
            {
                this.aGREEMENTField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AGMT_ITEM
        {
            get
            {
                return this.aGMT_ITEMField;
            }
            set
            {
                this.aGMT_ITEMField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string RECON_DATE
        {
            get
            {
                return this.rECON_DATEField;
            }
            set
            {
                this.rECON_DATEField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal AGRCUMQTY
        {
            get
            {
                return this.aGRCUMQTYField;
            }
            set
            {
                this.aGRCUMQTYField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AGRCUMQTYSpecified
        {
            get
            {
                return this.aGRCUMQTYFieldSpecified;
            }
            set
            {
                this.aGRCUMQTYFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal FIRM_ZONE
        {
            get
            {
                return this.fIRM_ZONEField;
            }
            set
            {
                this.fIRM_ZONEField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FIRM_ZONESpecified
        {
            get
            {
                return this.fIRM_ZONEFieldSpecified;
            }
            set
            {
                this.fIRM_ZONEFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal TRADE_OFF
        {
            get
            {
                return this.tRADE_OFFField;
            }
            set
            {
                this.tRADE_OFFField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool TRADE_OFFSpecified
        {
            get
            {
                return this.tRADE_OFFFieldSpecified;
            }
            set
            {
                this.tRADE_OFFFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BOM_EXPL
        {
            get
            {
                return this.bOM_EXPLField;
            }
            set
            {
                this.bOM_EXPLField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EXCLUSION
        {
            get
            {
                return this.eXCLUSIONField;
            }
            set
            {
                this.eXCLUSIONField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BASE_UNIT
        {
            get
            {
                return this.bASE_UNITField;
            }
            set
            {
                this.bASE_UNITField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SHIPPING
        {
            get
            {
                return this.sHIPPINGField;
            }
            set
            {
                this.sHIPPINGField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal OUTL_TARGV
        {
            get
            {
                return this.oUTL_TARGVField;
            }
            set
            {
                this.oUTL_TARGVField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OUTL_TARGVSpecified
        {
            get
            {
                return this.oUTL_TARGVFieldSpecified;
            }
            set
            {
                this.oUTL_TARGVFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal NOND_ITAX
        {
            get
            {
                return this.nOND_ITAXField;
            }
            set
            {
                this.nOND_ITAXField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NOND_ITAXSpecified
        {
            get
            {
                return this.nOND_ITAXFieldSpecified;
            }
            set
            {
                this.nOND_ITAXFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal RELORD_QTY
        {
            get
            {
                return this.rELORD_QTYField;
            }
            set
            {
                this.rELORD_QTYField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool RELORD_QTYSpecified
        {
            get
            {
                return this.rELORD_QTYFieldSpecified;
            }
            set
            {
                this.rELORD_QTYFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PRICE_DATE
        {
            get
            {
                return this.pRICE_DATEField;
            }
            set
            {
                this.pRICE_DATEField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DOC_CAT
        {
            get
            {
                return this.dOC_CATField;
            }
            set
            {
                this.dOC_CATField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal EFF_VALUE
        {
            get
            {
                return this.eFF_VALUEField;
            }
            set
            {
                this.eFF_VALUEField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EFF_VALUESpecified
        {
            get
            {
                return this.eFF_VALUEFieldSpecified;
            }
            set
            {
                this.eFF_VALUEFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string COMMITMENT
        {
            get
            {
                return this.cOMMITMENTField;
            }
            set
            {
                this.cOMMITMENTField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CUSTOMER
        {
            get
            {
                return this.cUSTOMERField;
            }
            set
            {
                this.cUSTOMERField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ADDRESS
        {
            get
            {
                return this.aDDRESSField;
            }
            set
            {
                this.aDDRESSField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string COND_GROUP
        {
            get
            {
                return this.cOND_GROUPField;
            }
            set
            {
                this.cOND_GROUPField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string NO_C_DISC
        {
            get
            {
                return this.nO_C_DISCField;
            }
            set
            {
                this.nO_C_DISCField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string UPDATE_GRP
        {
            get
            {
                return this.uPDATE_GRPField;
            }
            set
            {
                this.uPDATE_GRPField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal PLAN_DEL
        {
            get
            {
                return this.pLAN_DELField;
            }
            set
            {
                this.pLAN_DELField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PLAN_DELSpecified
        {
            get
            {
                return this.pLAN_DELFieldSpecified;
            }
            set
            {
                this.pLAN_DELFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal NET_WEIGHT
        {
            get
            {
                return this.nET_WEIGHTField;
            }
            set
            {
                this.nET_WEIGHTField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NET_WEIGHTSpecified
        {
            get
            {
                return this.nET_WEIGHTFieldSpecified;
            }
            set
            {
                this.nET_WEIGHTFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string WEIGHTUNIT
        {
            get
            {
                return this.wEIGHTUNITField;
            }
            set
            {
                this.wEIGHTUNITField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TAX_JUR_CD
        {
            get
            {
                return this.tAX_JUR_CDField;
            }
            set
            {
                this.tAX_JUR_CDField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PRINT_REL
        {
            get
            {
                return this.pRINT_RELField;
            }
            set
            {
                this.pRINT_RELField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SPEC_STOCK
        {
            get
            {
                return this.sPEC_STOCKField;
            }
            set
            {
                this.sPEC_STOCKField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SETRESERNO
        {
            get
            {
                return this.sETRESERNOField;
            }
            set
            {
                this.sETRESERNOField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SETTLITMNO
        {
            get
            {
                return this.sETTLITMNOField;
            }
            set
            {
                this.sETTLITMNOField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string NOT_CHGBL
        {
            get
            {
                return this.nOT_CHGBLField;
            }
            set
            {
                this.nOT_CHGBLField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CTR_KEY_QM
        {
            get
            {
                return this.cTR_KEY_QMField;
            }
            set
            {
                this.cTR_KEY_QMField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CERT_TYPE
        {
            get
            {
                return this.cERT_TYPEField;
            }
            set
            {
                this.cERT_TYPEField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EAN_UPC
        {
            get
            {
                return this.eAN_UPCField;
            }
            set
            {
                this.eAN_UPCField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CONF_CTRL
        {
            get
            {
                return this.cONF_CTRLField;
            }
            set
            {
                this.cONF_CTRLField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REV_LEV
        {
            get
            {
                return this.rEV_LEVField;
            }
            set
            {
                this.rEV_LEVField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FUND
        {
            get
            {
                return this.fUNDField;
            }
            set
            {
                this.fUNDField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FUNDS_CTR
        {
            get
            {
                return this.fUNDS_CTRField;
            }
            set
            {
                this.fUNDS_CTRField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CMMT_ITEM
        {
            get
            {
                return this.cMMT_ITEMField;
            }
            set
            {
                this.cMMT_ITEMField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BA_PARTNER
        {
            get
            {
                return this.bA_PARTNERField;
            }
            set
            {
                this.bA_PARTNERField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PTR_ASS_BA
        {
            get
            {
                return this.pTR_ASS_BAField;
            }
            set
            {
                this.pTR_ASS_BAField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PROFIT_CTR
        {
            get
            {
                return this.pROFIT_CTRField;
            }
            set
            {
                this.pROFIT_CTRField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PARTNER_PC
        {
            get
            {
                return this.pARTNER_PCField;
            }
            set
            {
                this.pARTNER_PCField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PRICE_CTR
        {
            get
            {
                return this.pRICE_CTRField;
            }
            set
            {
                this.pRICE_CTRField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal GROSS_WGHT
        {
            get
            {
                return this.gROSS_WGHTField;
            }
            set
            {
                this.gROSS_WGHTField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool GROSS_WGHTSpecified
        {
            get
            {
                return this.gROSS_WGHTFieldSpecified;
            }
            set
            {
                this.gROSS_WGHTFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal VOLUME
        {
            get
            {
                return this.vOLUMEField;
            }
            set
            {
                this.vOLUMEField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VOLUMESpecified
        {
            get
            {
                return this.vOLUMEFieldSpecified;
            }
            set
            {
                this.vOLUMEFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VOLUMEUNIT
        {
            get
            {
                return this.vOLUMEUNITField;
            }
            set
            {
                this.vOLUMEUNITField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string INCOTERMS1
        {
            get
            {
                return this.iNCOTERMS1Field;
            }
            set
            {
                this.iNCOTERMS1Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string INCOTERMS2
        {
            get
            {
                return this.iNCOTERMS2Field;
            }
            set
            {
                this.iNCOTERMS2Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ADVANCE
        {
            get
            {
                return this.aDVANCEField;
            }
            set
            {
                this.aDVANCEField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PRIOR_VEND
        {
            get
            {
                return this.pRIOR_VENDField;
            }
            set
            {
                this.pRIOR_VENDField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SUB_RANGE
        {
            get
            {
                return this.sUB_RANGEField;
            }
            set
            {
                this.sUB_RANGEField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PCKG_NO
        {
            get
            {
                return this.pCKG_NOField;
            }
            set
            {
                this.pCKG_NOField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string STATISTIC
        {
            get
            {
                return this.sTATISTICField;
            }
            set
            {
                this.sTATISTICField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string HL_ITEM
        {
            get
            {
                return this.hL_ITEMField;
            }
            set
            {
                this.hL_ITEMField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GR_TO_DATE
        {
            get
            {
                return this.gR_TO_DATEField;
            }
            set
            {
                this.gR_TO_DATEField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SUPPL_VEND
        {
            get
            {
                return this.sUPPL_VENDField;
            }
            set
            {
                this.sUPPL_VENDField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SC_VENDOR
        {
            get
            {
                return this.sC_VENDORField;
            }
            set
            {
                this.sC_VENDORField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CONF_MATL
        {
            get
            {
                return this.cONF_MATLField;
            }
            set
            {
                this.cONF_MATLField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MAT_CAT
        {
            get
            {
                return this.mAT_CATField;
            }
            set
            {
                this.mAT_CATField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string KANBAN_IND
        {
            get
            {
                return this.kANBAN_INDField;
            }
            set
            {
                this.kANBAN_INDField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ADDRESS2
        {
            get
            {
                return this.aDDRESS2Field;
            }
            set
            {
                this.aDDRESS2Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string INT_OBJ_NO
        {
            get
            {
                return this.iNT_OBJ_NOField;
            }
            set
            {
                this.iNT_OBJ_NOField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ERS
        {
            get
            {
                return this.eRSField;
            }
            set
            {
                this.eRSField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GRSETTFROM
        {
            get
            {
                return this.gRSETTFROMField;
            }
            set
            {
                this.gRSETTFROMField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LAST_TRANS
        {
            get
            {
                return this.lAST_TRANSField;
            }
            set
            {
                this.lAST_TRANSField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TRANS_TIME
        {
            get
            {
                return this.tRANS_TIMEField;
            }
            set
            {
                this.tRANS_TIMEField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SER_NO
        {
            get
            {
                return this.sER_NOField;
            }
            set
            {
                this.sER_NOField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PROMOTION
        {
            get
            {
                return this.pROMOTIONField;
            }
            set
            {
                this.pROMOTIONField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ALLOC_TBL
        {
            get
            {
                return this.aLLOC_TBLField;
            }
            set
            {
                this.aLLOC_TBLField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AT_ITEM
        {
            get
            {
                return this.aT_ITEMField;
            }
            set
            {
                this.aT_ITEMField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal POINTS
        {
            get
            {
                return this.pOINTSField;
            }
            set
            {
                this.pOINTSField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool POINTSSpecified
        {
            get
            {
                return this.pOINTSFieldSpecified;
            }
            set
            {
                this.pOINTSFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string POINTS_UN
        {
            get
            {
                return this.pOINTS_UNField;
            }
            set
            {
                this.pOINTS_UNField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SEASON_TY
        {
            get
            {
                return this.sEASON_TYField;
            }
            set
            {
                this.sEASON_TYField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SEASON_YR
        {
            get
            {
                return this.sEASON_YRField;
            }
            set
            {
                this.sEASON_YRField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SETT_GRP_2
        {
            get
            {
                return this.sETT_GRP_2Field;
            }
            set
            {
                this.sETT_GRP_2Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SETT_GRP_3
        {
            get
            {
                return this.sETT_GRP_3Field;
            }
            set
            {
                this.sETT_GRP_3Field = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SETT_ITEM
        {
            get
            {
                return this.sETT_ITEMField;
            }
            set
            {
                this.sETT_ITEMField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ML_AKT
        {
            get
            {
                return this.mL_AKTField;
            }
            set
            {
                this.mL_AKTField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal REMSHLIFE
        {
            get
            {
                return this.rEMSHLIFEField;
            }
            set
            {
                this.rEMSHLIFEField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool REMSHLIFESpecified
        {
            get
            {
                return this.rEMSHLIFEFieldSpecified;
            }
            set
            {
                this.rEMSHLIFEFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string RFQ
        {
            get
            {
                return this.rFQField;
            }
            set
            {
                this.rFQField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string RFQ_ITEM
        {
            get
            {
                return this.rFQ_ITEMField;
            }
            set
            {
                this.rFQ_ITEMField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CONFIG_ORG
        {
            get
            {
                return this.cONFIG_ORGField;
            }
            set
            {
                this.cONFIG_ORGField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string QUOTAUSAGE
        {
            get
            {
                return this.qUOTAUSAGEField;
            }
            set
            {
                this.qUOTAUSAGEField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SPSTCK_PHY
        {
            get
            {
                return this.sPSTCK_PHYField;
            }
            set
            {
                this.sPSTCK_PHYField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PREQ_NO
        {
            get
            {
                return this.pREQ_NOField;
            }
            set
            {
                this.pREQ_NOField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PREQ_ITEM
        {
            get
            {
                return this.pREQ_ITEMField;
            }
            set
            {
                this.pREQ_ITEMField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MAT_TYPE
        {
            get
            {
                return this.mAT_TYPEField;
            }
            set
            {
                this.mAT_TYPEField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SI_CAT
        {
            get
            {
                return this.sI_CATField;
            }
            set
            {
                this.sI_CATField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SUB_ITEMS
        {
            get
            {
                return this.sUB_ITEMSField;
            }
            set
            {
                this.sUB_ITEMSField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal SUBTOTAL_1
        {
            get
            {
                return this.sUBTOTAL_1Field;
            }
            set
            {
                this.sUBTOTAL_1Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SUBTOTAL_1Specified
        {
            get
            {
                return this.sUBTOTAL_1FieldSpecified;
            }
            set
            {
                this.sUBTOTAL_1FieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal SUBTOTAL_2
        {
            get
            {
                return this.sUBTOTAL_2Field;
            }
            set
            {
                this.sUBTOTAL_2Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SUBTOTAL_2Specified
        {
            get
            {
                return this.sUBTOTAL_2FieldSpecified;
            }
            set
            {
                this.sUBTOTAL_2FieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal SUBTOTAL_3
        {
            get
            {
                return this.sUBTOTAL_3Field;
            }
            set
            {
                this.sUBTOTAL_3Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SUBTOTAL_3Specified
        {
            get
            {
                return this.sUBTOTAL_3FieldSpecified;
            }
            set
            {
                this.sUBTOTAL_3FieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal SUBTOTAL_4
        {
            get
            {
                return this.sUBTOTAL_4Field;
            }
            set
            {
                this.sUBTOTAL_4Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SUBTOTAL_4Specified
        {
            get
            {
                return this.sUBTOTAL_4FieldSpecified;
            }
            set
            {
                this.sUBTOTAL_4FieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal SUBTOTAL_5
        {
            get
            {
                return this.sUBTOTAL_5Field;
            }
            set
            {
                this.sUBTOTAL_5Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SUBTOTAL_5Specified
        {
            get
            {
                return this.sUBTOTAL_5FieldSpecified;
            }
            set
            {
                this.sUBTOTAL_5FieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal SUBTOTAL_6
        {
            get
            {
                return this.sUBTOTAL_6Field;
            }
            set
            {
                this.sUBTOTAL_6Field = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SUBTOTAL_6Specified
        {
            get
            {
                return this.sUBTOTAL_6FieldSpecified;
            }
            set
            {
                this.sUBTOTAL_6FieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SUBITM_KEY
        {
            get
            {
                return this.sUBITM_KEYField;
            }
            set
            {
                this.sUBITM_KEYField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal MAX_CMG
        {
            get
            {
                return this.mAX_CMGField;
            }
            set
            {
                this.mAX_CMGField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MAX_CMGSpecified
        {
            get
            {
                return this.mAX_CMGFieldSpecified;
            }
            set
            {
                this.mAX_CMGFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal MAX_CPGO
        {
            get
            {
                return this.mAX_CPGOField;
            }
            set
            {
                this.mAX_CPGOField = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MAX_CPGOSpecified
        {
            get
            {
                return this.mAX_CPGOFieldSpecified;
            }
            set
            {
                this.mAX_CPGOFieldSpecified = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string RET_ITEM
        {
            get
            {
                return this.rET_ITEMField;
            }
            set
            {
                this.rET_ITEMField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string AT_RELEV
        {
            get
            {
                return this.aT_RELEVField;
            }
            set
            {
                this.aT_RELEVField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ORD_REAS
        {
            get
            {
                return this.oRD_REASField;
            }
            set
            {
                this.oRD_REASField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DEL_TYP_RT
        {
            get
            {
                return this.dEL_TYP_RTField;
            }
            set
            {
                this.dEL_TYP_RTField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PRDTE_CTRL
        {
            get
            {
                return this.pRDTE_CTRLField;
            }
            set
            {
                this.pRDTE_CTRLField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MANUF_PROF
        {
            get
            {
                return this.mANUF_PROFField;
            }
            set
            {
                this.mANUF_PROFField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MANU_MAT
        {
            get
            {
                return this.mANU_MATField;
            }
            set
            {
                this.mANU_MATField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MFR_NO
        {
            get
            {
                return this.mFR_NOField;
            }
            set
            {
                this.mFR_NOField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MFR_NO_EXT
        {
            get
            {
                return this.mFR_NO_EXTField;
            }
            set
            {
                this.mFR_NO_EXTField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ITEM_CAT_EXT
        {
            get
            {
                return this.iTEM_CAT_EXTField;
            }
            set
            {
                this.iTEM_CAT_EXTField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PO_UNIT_ISO
        {
            get
            {
                return this.pO_UNIT_ISOField;
            }
            set
            {
                this.pO_UNIT_ISOField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ORDERPR_UN_ISO
        {
            get
            {
                return this.oRDERPR_UN_ISOField;
            }
            set
            {
                this.oRDERPR_UN_ISOField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BASE_UOM_ISO
        {
            get
            {
                return this.bASE_UOM_ISOField;
            }
            set
            {
                this.bASE_UOM_ISOField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string WEIGHTUNIT_ISO
        {
            get
            {
                return this.wEIGHTUNIT_ISOField;
            }
            set
            {
                this.wEIGHTUNIT_ISOField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VOLUMEUNIT_ISO
        {
            get
            {
                return this.vOLUMEUNIT_ISOField;
            }
            set
            {
                this.vOLUMEUNIT_ISOField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string POINTS_UN_ISO
        {
            get
            {
                return this.pOINTS_UN_ISOField;
            }
            set
            {
                this.pOINTS_UN_ISOField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CONF_MATL_EXTERNAL
        {
            get
            {
                return this.cONF_MATL_EXTERNALField;
            }
            set
            {
                this.cONF_MATL_EXTERNALField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CONF_MATL_GUID
        {
            get
            {
                return this.cONF_MATL_GUIDField;
            }
            set
            {
                this.cONF_MATL_GUIDField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CONF_MATL_VERSION
        {
            get
            {
                return this.cONF_MATL_VERSIONField;
            }
            set
            {
                this.cONF_MATL_VERSIONField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MATERIAL_EXTERNAL
        {
            get
            {
                return this.mATERIAL_EXTERNALField;
            }
            set
            {
                this.mATERIAL_EXTERNALField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MATERIAL_GUID
        {
            get
            {
                return this.mATERIAL_GUIDField;
            }
            set
            {
                this.mATERIAL_GUIDField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string MATERIAL_VERSION
        {
            get
            {
                return this.mATERIAL_VERSIONField;
            }
            set
            {
                this.mATERIAL_VERSIONField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PUR_MAT_EXTERNAL
        {
            get
            {
                return this.pUR_MAT_EXTERNALField;
            }
            set
            {
                this.pUR_MAT_EXTERNALField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PUR_MAT_GUID
        {
            get
            {
                return this.pUR_MAT_GUIDField;
            }
            set
            {
                this.pUR_MAT_GUIDField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PUR_MAT_VERSION
        {
            get
            {
                return this.pUR_MAT_VERSIONField;
            }
            set
            {
                this.pUR_MAT_VERSIONField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GRANT_NBR
        {
            get
            {
                return this.gRANT_NBRField;
            }
            set
            {
                this.gRANT_NBRField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CMMT_ITEM_LONG
        {
            get
            {
                return this.cMMT_ITEM_LONGField;
            }
            set
            {
                this.cMMT_ITEM_LONGField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FUNC_AREA_LONG
        {
            get
            {
                return this.fUNC_AREA_LONGField;
            }
            set
            {
                this.fUNC_AREA_LONGField = value;
            }
        }
    }
}
