namespace Meldanix.SAP.POReference {
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public class BAPIEKBES {
        
        private string pO_ITEMField;
        
        private string sERIAL_NOField;
        
        private decimal wITHDR_QTYField;
        
        private bool wITHDR_QTYFieldSpecified;
        
        private decimal bLOCKED_QYField;
        
        private bool bLOCKED_QYFieldSpecified;
        
        private decimal bL_QTYField;
        
        private bool bL_QTYFieldSpecified;
        
        private decimal dELIV_QTYField;
        
        private bool dELIV_QTYFieldSpecified;
        
        private decimal pO_PR_QNTField;
        
        private bool pO_PR_QNTFieldSpecified;
        
        private decimal vAL_GR_LOCField;
        
        private bool vAL_GR_LOCFieldSpecified;
        
        private decimal vAL_GR_FORField;
        
        private bool vAL_GR_FORFieldSpecified;
        
        private decimal iV_QTYField;
        
        private bool iV_QTYFieldSpecified;
        
        private decimal iV_QTY_POField;
        
        private bool iV_QTY_POFieldSpecified;
        
        private decimal vAL_IV_LOCField;
        
        private bool vAL_IV_LOCFieldSpecified;
        
        private decimal vAL_IV_FORField;
        
        private bool vAL_IV_FORFieldSpecified;
        
        private decimal cL_VAL_LOCField;
        
        private bool cL_VAL_LOCFieldSpecified;
        
        private decimal cL_VAL_FORField;
        
        private bool cL_VAL_FORFieldSpecified;
        
        private decimal dOP_VL_LOCField;
        
        private bool dOP_VL_LOCFieldSpecified;
        
        private decimal iVVAL_LOCField;
        
        private bool iVVAL_LOCFieldSpecified;
        
        private decimal iVVAL_FORField;
        
        private bool iVVAL_FORFieldSpecified;
        
        private decimal dL_QTY_TRSPField;
        
        private bool dL_QTY_TRSPFieldSpecified;
        
        private decimal bL_QTY_TOTALField;
        
        private bool bL_QTY_TOTALFieldSpecified;
        
        private decimal dL_QTY_TOTALField;
        
        private bool dL_QTY_TOTALFieldSpecified;
        
        private decimal iV_QTY_TOTALField;
        
        private bool iV_QTY_TOTALFieldSpecified;
        
        private string cURRENCYField;
        
        private string cURRENCY_ISOField;
        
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
        public string SERIAL_NO {
            get {
                return this.sERIAL_NOField;
            }
            set {
                this.sERIAL_NOField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal WITHDR_QTY {
            get {
                return this.wITHDR_QTYField;
            }
            set {
                this.wITHDR_QTYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool WITHDR_QTYSpecified {
            get {
                return this.wITHDR_QTYFieldSpecified;
            }
            set {
                this.wITHDR_QTYFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal BLOCKED_QY {
            get {
                return this.bLOCKED_QYField;
            }
            set {
                this.bLOCKED_QYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BLOCKED_QYSpecified {
            get {
                return this.bLOCKED_QYFieldSpecified;
            }
            set {
                this.bLOCKED_QYFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal BL_QTY {
            get {
                return this.bL_QTYField;
            }
            set {
                this.bL_QTYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BL_QTYSpecified {
            get {
                return this.bL_QTYFieldSpecified;
            }
            set {
                this.bL_QTYFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal DELIV_QTY {
            get {
                return this.dELIV_QTYField;
            }
            set {
                this.dELIV_QTYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DELIV_QTYSpecified {
            get {
                return this.dELIV_QTYFieldSpecified;
            }
            set {
                this.dELIV_QTYFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal PO_PR_QNT {
            get {
                return this.pO_PR_QNTField;
            }
            set {
                this.pO_PR_QNTField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool PO_PR_QNTSpecified {
            get {
                return this.pO_PR_QNTFieldSpecified;
            }
            set {
                this.pO_PR_QNTFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal VAL_GR_LOC {
            get {
                return this.vAL_GR_LOCField;
            }
            set {
                this.vAL_GR_LOCField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VAL_GR_LOCSpecified {
            get {
                return this.vAL_GR_LOCFieldSpecified;
            }
            set {
                this.vAL_GR_LOCFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal VAL_GR_FOR {
            get {
                return this.vAL_GR_FORField;
            }
            set {
                this.vAL_GR_FORField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VAL_GR_FORSpecified {
            get {
                return this.vAL_GR_FORFieldSpecified;
            }
            set {
                this.vAL_GR_FORFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal IV_QTY {
            get {
                return this.iV_QTYField;
            }
            set {
                this.iV_QTYField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IV_QTYSpecified {
            get {
                return this.iV_QTYFieldSpecified;
            }
            set {
                this.iV_QTYFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal IV_QTY_PO {
            get {
                return this.iV_QTY_POField;
            }
            set {
                this.iV_QTY_POField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IV_QTY_POSpecified {
            get {
                return this.iV_QTY_POFieldSpecified;
            }
            set {
                this.iV_QTY_POFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal VAL_IV_LOC {
            get {
                return this.vAL_IV_LOCField;
            }
            set {
                this.vAL_IV_LOCField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VAL_IV_LOCSpecified {
            get {
                return this.vAL_IV_LOCFieldSpecified;
            }
            set {
                this.vAL_IV_LOCFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal VAL_IV_FOR {
            get {
                return this.vAL_IV_FORField;
            }
            set {
                this.vAL_IV_FORField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool VAL_IV_FORSpecified {
            get {
                return this.vAL_IV_FORFieldSpecified;
            }
            set {
                this.vAL_IV_FORFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal CL_VAL_LOC {
            get {
                return this.cL_VAL_LOCField;
            }
            set {
                this.cL_VAL_LOCField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CL_VAL_LOCSpecified {
            get {
                return this.cL_VAL_LOCFieldSpecified;
            }
            set {
                this.cL_VAL_LOCFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal CL_VAL_FOR {
            get {
                return this.cL_VAL_FORField;
            }
            set {
                this.cL_VAL_FORField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool CL_VAL_FORSpecified {
            get {
                return this.cL_VAL_FORFieldSpecified;
            }
            set {
                this.cL_VAL_FORFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal DOP_VL_LOC {
            get {
                return this.dOP_VL_LOCField;
            }
            set {
                this.dOP_VL_LOCField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DOP_VL_LOCSpecified {
            get {
                return this.dOP_VL_LOCFieldSpecified;
            }
            set {
                this.dOP_VL_LOCFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal IVVAL_LOC {
            get {
                return this.iVVAL_LOCField;
            }
            set {
                this.iVVAL_LOCField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IVVAL_LOCSpecified {
            get {
                return this.iVVAL_LOCFieldSpecified;
            }
            set {
                this.iVVAL_LOCFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal IVVAL_FOR {
            get {
                return this.iVVAL_FORField;
            }
            set {
                this.iVVAL_FORField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IVVAL_FORSpecified {
            get {
                return this.iVVAL_FORFieldSpecified;
            }
            set {
                this.iVVAL_FORFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal DL_QTY_TRSP {
            get {
                return this.dL_QTY_TRSPField;
            }
            set {
                this.dL_QTY_TRSPField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DL_QTY_TRSPSpecified {
            get {
                return this.dL_QTY_TRSPFieldSpecified;
            }
            set {
                this.dL_QTY_TRSPFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal BL_QTY_TOTAL {
            get {
                return this.bL_QTY_TOTALField;
            }
            set {
                this.bL_QTY_TOTALField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool BL_QTY_TOTALSpecified {
            get {
                return this.bL_QTY_TOTALFieldSpecified;
            }
            set {
                this.bL_QTY_TOTALFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal DL_QTY_TOTAL {
            get {
                return this.dL_QTY_TOTALField;
            }
            set {
                this.dL_QTY_TOTALField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DL_QTY_TOTALSpecified {
            get {
                return this.dL_QTY_TOTALFieldSpecified;
            }
            set {
                this.dL_QTY_TOTALFieldSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal IV_QTY_TOTAL {
            get {
                return this.iV_QTY_TOTALField;
            }
            set {
                this.iV_QTY_TOTALField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool IV_QTY_TOTALSpecified {
            get {
                return this.iV_QTY_TOTALFieldSpecified;
            }
            set {
                this.iV_QTY_TOTALFieldSpecified = value;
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
    }
}
