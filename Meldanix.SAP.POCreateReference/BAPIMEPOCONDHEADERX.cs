namespace Meldanix.SAP.POCreateReference
{
    using System.Xml.Serialization;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public class BAPIMEPOCONDHEADERX
    {
        
        private string cONDITION_NOField;
        
        private string iTM_NUMBERField;
        
        private string cOND_ST_NOField;
        
        private string cONDITION_NOXField;
        
        private string iTM_NUMBERXField;
        
        private string cOND_ST_NOXField;
        
        private string cOND_COUNTField;
        
        private string cOND_TYPEField;
        
        private string cOND_VALUEField;
        
        private string cURRENCYField;
        
        private string cURRENCY_ISOField;
        
        private string cOND_UNITField;
        
        private string cOND_UNIT_ISOField;
        
        private string cOND_P_UNTField;
        
        private string aPPLICATIOField;
        
        private string cONPRICDATField;
        
        private string cALCTYPCONField;
        
        private string cONBASEVALField;
        
        private string cONEXCHRATField;
        
        private string nUMCONVERTField;
        
        private string dENOMINATOField;
        
        private string cONDTYPEField;
        
        private string sTAT_CONField;
        
        private string sCALETYPEField;
        
        private string aCCRUALSField;
        
        private string cONINVOLSTField;
        
        private string cONDORIGINField;
        
        private string gROUPCONDField;
        
        private string cOND_UPDATField;
        
        private string aCCESS_SEQField;
        
        private string cONDCOUNTField;
        
        private string cONDCNTRLField;
        
        private string cONDISACTIField;
        
        private string cONDCLASSField;
        
        private string fACTBASVALField;
        
        private string sCALEBASINField;
        
        private string sCALBASVALField;
        
        private string uNITMEASURField;
        
        private string uNITMEASUR_ISOField;
        
        private string cURRENCKEYField;
        
        private string cURRENCKEY_ISOField;
        
        private string cONDINCOMPField;
        
        private string cONDCONFIGField;
        
        private string cONDCHAMANField;
        
        private string cOND_NOField;
        
        private string cHANGE_IDField;
        
        private string vENDOR_NOField;
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CONDITION_NO {
            get {
                return this.cONDITION_NOField;
            }
            set {
                this.cONDITION_NOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ITM_NUMBER {
            get {
                return this.iTM_NUMBERField;
            }
            set {
                this.iTM_NUMBERField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string COND_ST_NO {
            get {
                return this.cOND_ST_NOField;
            }
            set {
                this.cOND_ST_NOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CONDITION_NOX {
            get {
                return this.cONDITION_NOXField;
            }
            set {
                this.cONDITION_NOXField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ITM_NUMBERX {
            get {
                return this.iTM_NUMBERXField;
            }
            set {
                this.iTM_NUMBERXField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string COND_ST_NOX {
            get {
                return this.cOND_ST_NOXField;
            }
            set {
                this.cOND_ST_NOXField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string COND_COUNT {
            get {
                return this.cOND_COUNTField;
            }
            set {
                this.cOND_COUNTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string COND_TYPE {
            get {
                return this.cOND_TYPEField;
            }
            set {
                this.cOND_TYPEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string COND_VALUE {
            get {
                return this.cOND_VALUEField;
            }
            set {
                this.cOND_VALUEField = value;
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
        public string COND_UNIT {
            get {
                return this.cOND_UNITField;
            }
            set {
                this.cOND_UNITField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string COND_UNIT_ISO {
            get {
                return this.cOND_UNIT_ISOField;
            }
            set {
                this.cOND_UNIT_ISOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string COND_P_UNT {
            get {
                return this.cOND_P_UNTField;
            }
            set {
                this.cOND_P_UNTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string APPLICATIO {
            get {
                return this.aPPLICATIOField;
            }
            set {
                this.aPPLICATIOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CONPRICDAT {
            get {
                return this.cONPRICDATField;
            }
            set {
                this.cONPRICDATField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CALCTYPCON {
            get {
                return this.cALCTYPCONField;
            }
            set {
                this.cALCTYPCONField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CONBASEVAL {
            get {
                return this.cONBASEVALField;
            }
            set {
                this.cONBASEVALField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CONEXCHRAT {
            get {
                return this.cONEXCHRATField;
            }
            set {
                this.cONEXCHRATField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string NUMCONVERT {
            get {
                return this.nUMCONVERTField;
            }
            set {
                this.nUMCONVERTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string DENOMINATO {
            get {
                return this.dENOMINATOField;
            }
            set {
                this.dENOMINATOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CONDTYPE {
            get {
                return this.cONDTYPEField;
            }
            set {
                this.cONDTYPEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string STAT_CON {
            get {
                return this.sTAT_CONField;
            }
            set {
                this.sTAT_CONField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SCALETYPE {
            get {
                return this.sCALETYPEField;
            }
            set {
                this.sCALETYPEField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ACCRUALS {
            get {
                return this.aCCRUALSField;
            }
            set {
                this.aCCRUALSField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CONINVOLST {
            get {
                return this.cONINVOLSTField;
            }
            set {
                this.cONINVOLSTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CONDORIGIN {
            get {
                return this.cONDORIGINField;
            }
            set {
                this.cONDORIGINField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string GROUPCOND {
            get {
                return this.gROUPCONDField;
            }
            set {
                this.gROUPCONDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string COND_UPDAT {
            get {
                return this.cOND_UPDATField;
            }
            set {
                this.cOND_UPDATField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string ACCESS_SEQ {
            get {
                return this.aCCESS_SEQField;
            }
            set {
                this.aCCESS_SEQField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CONDCOUNT {
            get {
                return this.cONDCOUNTField;
            }
            set {
                this.cONDCOUNTField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CONDCNTRL {
            get {
                return this.cONDCNTRLField;
            }
            set {
                this.cONDCNTRLField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CONDISACTI {
            get {
                return this.cONDISACTIField;
            }
            set {
                this.cONDISACTIField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CONDCLASS {
            get {
                return this.cONDCLASSField;
            }
            set {
                this.cONDCLASSField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string FACTBASVAL {
            get {
                return this.fACTBASVALField;
            }
            set {
                this.fACTBASVALField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SCALEBASIN {
            get {
                return this.sCALEBASINField;
            }
            set {
                this.sCALEBASINField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string SCALBASVAL {
            get {
                return this.sCALBASVALField;
            }
            set {
                this.sCALBASVALField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string UNITMEASUR {
            get {
                return this.uNITMEASURField;
            }
            set {
                this.uNITMEASURField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string UNITMEASUR_ISO {
            get {
                return this.uNITMEASUR_ISOField;
            }
            set {
                this.uNITMEASUR_ISOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CURRENCKEY {
            get {
                return this.cURRENCKEYField;
            }
            set {
                this.cURRENCKEYField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CURRENCKEY_ISO {
            get {
                return this.cURRENCKEY_ISOField;
            }
            set {
                this.cURRENCKEY_ISOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CONDINCOMP {
            get {
                return this.cONDINCOMPField;
            }
            set {
                this.cONDINCOMPField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CONDCONFIG {
            get {
                return this.cONDCONFIGField;
            }
            set {
                this.cONDCONFIGField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CONDCHAMAN {
            get {
                return this.cONDCHAMANField;
            }
            set {
                this.cONDCHAMANField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string COND_NO {
            get {
                return this.cOND_NOField;
            }
            set {
                this.cOND_NOField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string CHANGE_ID {
            get {
                return this.cHANGE_IDField;
            }
            set {
                this.cHANGE_IDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VENDOR_NO {
            get {
                return this.vENDOR_NOField;
            }
            set {
                this.vENDOR_NOField = value;
            }
        }
    }
}
