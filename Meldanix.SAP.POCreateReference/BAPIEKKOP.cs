using System.Xml.Serialization;

namespace Meldanix.SAP.POCreateReference {

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
public class BAPIEKKOP {
    
    private string pARTNERDESCField;
    
    private string lANGUField;
    
    private string bUSPARTNOField;
    
    private string dELETE_INDField;
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string PARTNERDESC {
        get {
            return this.pARTNERDESCField;
        }
        set {
            this.pARTNERDESCField = value;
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
    public string BUSPARTNO {
        get {
            return this.bUSPARTNOField;
        }
        set {
            this.bUSPARTNOField = value;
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
}
