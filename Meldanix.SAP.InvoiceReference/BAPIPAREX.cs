namespace Meldanix.SAP.InvoiceReference
{
    using System.Xml.Serialization;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
    public class BAPIPAREX {
        
        private string sTRUCTUREField;
        
        private string vALUEPART1Field;
        
        private string vALUEPART2Field;
        
        private string vALUEPART3Field;
        
        private string vALUEPART4Field;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string STRUCTURE {
            get {
                return this.sTRUCTUREField;
            }
            set {
                this.sTRUCTUREField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VALUEPART1 {
            get {
                return this.vALUEPART1Field;
            }
            set {
                this.vALUEPART1Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VALUEPART2 {
            get {
                return this.vALUEPART2Field;
            }
            set {
                this.vALUEPART2Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VALUEPART3 {
            get {
                return this.vALUEPART3Field;
            }
            set {
                this.vALUEPART3Field = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string VALUEPART4 {
            get {
                return this.vALUEPART4Field;
            }
            set {
                this.vALUEPART4Field = value;
            }
        }
    }
}
