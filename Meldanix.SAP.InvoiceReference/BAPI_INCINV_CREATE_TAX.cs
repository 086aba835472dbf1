namespace Meldanix.SAP.InvoiceReference {
    using System.Xml.Serialization;

    // The same structure as the invoice parking service's Meldanix.SAP.InvoiceParkReference.BAPI_INCINV_CREATE_TAX.
/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
public class BAPI_INCINV_CREATE_TAX {
    
    private string tAX_CODEField;
    
    private decimal tAX_AMOUNTField;
    
    private bool tAX_AMOUNTFieldSpecified;
    
    private decimal tAX_BASE_AMOUNTField;
    
    private bool tAX_BASE_AMOUNTFieldSpecified;
    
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
    public decimal TAX_AMOUNT {
        get {
            return this.tAX_AMOUNTField;
        }
        set {
            this.tAX_AMOUNTField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool TAX_AMOUNTSpecified {
        get {
            return this.tAX_AMOUNTFieldSpecified;
        }
        set {
            this.tAX_AMOUNTFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public decimal TAX_BASE_AMOUNT {
        get {
            return this.tAX_BASE_AMOUNTField;
        }
        set {
            this.tAX_BASE_AMOUNTField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool TAX_BASE_AMOUNTSpecified {
        get {
            return this.tAX_BASE_AMOUNTFieldSpecified;
        }
        set {
            this.tAX_BASE_AMOUNTFieldSpecified = value;
        }
    }
}
}
