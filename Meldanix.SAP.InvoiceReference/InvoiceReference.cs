using Meldanix.SAP.InvoiceReference;

namespace Meldanix.SAP.InvoiceReference {
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public class BAPI_INCINV_CREATE_ADDRESSDATA {
        
        private string aCC_1_TIMEField;
        
        private string nAMEField;
        
        private string nAME_2Field;
        
        private string nAME_3Field;
        
        private string nAME_4Field;
        
        private string pOSTL_CODEField;
        
        private string cITYField;
        
        private string cOUNTRYField;
        
        private string sTREETField;
        
        private string pO_BOXField;
        
        private string pOBX_PCDField;
        
        private string pOBK_CURACField;
        
        private string bANK_ACCTField;
        
        private string bANK_NOField;
        
        private string bANK_CTRYField;
        
        private string tAX_NO_1Field;
        
        private string tAX_NO_2Field;
        
        private string sLS_PUR_TXField;
        
        private string eQUAL_TAXField;
        
        private string rEGIONField;
        
        private string cTRL_KEYField;
        
        private string iNSTR_KEYField;
        
        private string dME_INDField;
        
        private string lANGUField;
        
        private string eNCR_PAYM_RECIPField;
        
        private string tAX_CATEGORYField;
        
        private string tAX_NO_TYField;
        
        private string sOLE_PROPField;
        
        private string tAX_NO_3Field;
        
        private string tAX_NO_4Field;
        
        private string bANK_REFField;
        
        private string rEP_NAMEField;
        
        private string bUS_TYPEField;
        
        private string iND_TYPEField;
        
        private string fORM_OF_ADDRField;
        
        private string vAT_REG_NOField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ACC_1_TIME {
            get {
                return this.aCC_1_TIMEField;
            }
            set {
                this.aCC_1_TIMEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string NAME {
            get {
                return this.nAMEField;
            }
            set {
                this.nAMEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string NAME_2 {
            get {
                return this.nAME_2Field;
            }
            set {
                this.nAME_2Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string NAME_3 {
            get {
                return this.nAME_3Field;
            }
            set {
                this.nAME_3Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string NAME_4 {
            get {
                return this.nAME_4Field;
            }
            set {
                this.nAME_4Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string POSTL_CODE {
            get {
                return this.pOSTL_CODEField;
            }
            set {
                this.pOSTL_CODEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CITY {
            get {
                return this.cITYField;
            }
            set {
                this.cITYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string COUNTRY {
            get {
                return this.cOUNTRYField;
            }
            set {
                this.cOUNTRYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string STREET {
            get {
                return this.sTREETField;
            }
            set {
                this.sTREETField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string PO_BOX {
            get {
                return this.pO_BOXField;
            }
            set {
                this.pO_BOXField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string POBX_PCD {
            get {
                return this.pOBX_PCDField;
            }
            set {
                this.pOBX_PCDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string POBK_CURAC {
            get {
                return this.pOBK_CURACField;
            }
            set {
                this.pOBK_CURACField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BANK_ACCT {
            get {
                return this.bANK_ACCTField;
            }
            set {
                this.bANK_ACCTField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BANK_NO {
            get {
                return this.bANK_NOField;
            }
            set {
                this.bANK_NOField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BANK_CTRY {
            get {
                return this.bANK_CTRYField;
            }
            set {
                this.bANK_CTRYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TAX_NO_1 {
            get {
                return this.tAX_NO_1Field;
            }
            set {
                this.tAX_NO_1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TAX_NO_2 {
            get {
                return this.tAX_NO_2Field;
            }
            set {
                this.tAX_NO_2Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SLS_PUR_TX {
            get {
                return this.sLS_PUR_TXField;
            }
            set {
                this.sLS_PUR_TXField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string EQUAL_TAX {
            get {
                return this.eQUAL_TAXField;
            }
            set {
                this.eQUAL_TAXField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REGION {
            get {
                return this.rEGIONField;
            }
            set {
                this.rEGIONField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CTRL_KEY {
            get {
                return this.cTRL_KEYField;
            }
            set {
                this.cTRL_KEYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string INSTR_KEY {
            get {
                return this.iNSTR_KEYField;
            }
            set {
                this.iNSTR_KEYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DME_IND {
            get {
                return this.dME_INDField;
            }
            set {
                this.dME_INDField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string LANGU {
            get {
                return this.lANGUField;
            }
            set {
                this.lANGUField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ENCR_PAYM_RECIP {
            get {
                return this.eNCR_PAYM_RECIPField;
            }
            set {
                this.eNCR_PAYM_RECIPField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TAX_CATEGORY {
            get {
                return this.tAX_CATEGORYField;
            }
            set {
                this.tAX_CATEGORYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TAX_NO_TY {
            get {
                return this.tAX_NO_TYField;
            }
            set {
                this.tAX_NO_TYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SOLE_PROP {
            get {
                return this.sOLE_PROPField;
            }
            set {
                this.sOLE_PROPField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TAX_NO_3 {
            get {
                return this.tAX_NO_3Field;
            }
            set {
                this.tAX_NO_3Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string TAX_NO_4 {
            get {
                return this.tAX_NO_4Field;
            }
            set {
                this.tAX_NO_4Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BANK_REF {
            get {
                return this.bANK_REFField;
            }
            set {
                this.bANK_REFField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string REP_NAME {
            get {
                return this.rEP_NAMEField;
            }
            set {
                this.rEP_NAMEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string BUS_TYPE {
            get {
                return this.bUS_TYPEField;
            }
            set {
                this.bUS_TYPEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IND_TYPE {
            get {
                return this.iND_TYPEField;
            }
            set {
                this.iND_TYPEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FORM_OF_ADDR {
            get {
                return this.fORM_OF_ADDRField;
            }
            set {
                this.fORM_OF_ADDRField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VAT_REG_NO {
            get {
                return this.vAT_REG_NOField;
            }
            set {
                this.vAT_REG_NOField = value;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public class BAPI_INCINV_CREATE_WITHTAX {
        
        private string sPLIT_KEYField;
        
        private string wI_TAX_TYPEField;
        
        private string wI_TAX_CODEField;
        
        private decimal wI_TAX_BASEField;
        
        private bool wI_TAX_BASEFieldSpecified;
        
        private decimal wI_TAX_AMTField;
        
        private bool wI_TAX_AMTFieldSpecified;
        
        private decimal wI_TAX_WITHHELD_AMTField;
        
        private bool wI_TAX_WITHHELD_AMTFieldSpecified;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SPLIT_KEY {
            get {
                return this.sPLIT_KEYField;
            }
            set {
                this.sPLIT_KEYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string WI_TAX_TYPE {
            get {
                return this.wI_TAX_TYPEField;
            }
            set {
                this.wI_TAX_TYPEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string WI_TAX_CODE {
            get {
                return this.wI_TAX_CODEField;
            }
            set {
                this.wI_TAX_CODEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal WI_TAX_BASE {
            get {
                return this.wI_TAX_BASEField;
            }
            set {
                this.wI_TAX_BASEField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WI_TAX_BASESpecified {
            get {
                return this.wI_TAX_BASEFieldSpecified;
            }
            set {
                this.wI_TAX_BASEFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal WI_TAX_AMT {
            get {
                return this.wI_TAX_AMTField;
            }
            set {
                this.wI_TAX_AMTField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WI_TAX_AMTSpecified {
            get {
                return this.wI_TAX_AMTFieldSpecified;
            }
            set {
                this.wI_TAX_AMTFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal WI_TAX_WITHHELD_AMT {
            get {
                return this.wI_TAX_WITHHELD_AMTField;
            }
            set {
                this.wI_TAX_WITHHELD_AMTField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WI_TAX_WITHHELD_AMTSpecified {
            get {
                return this.wI_TAX_WITHHELD_AMTFieldSpecified;
            }
            set {
                this.wI_TAX_WITHHELD_AMTFieldSpecified = value;
            }
        }
    }
}
