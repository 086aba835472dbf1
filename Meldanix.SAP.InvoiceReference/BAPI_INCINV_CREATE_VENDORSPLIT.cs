namespace Meldanix.SAP.InvoiceReference {
    using System.Xml.Serialization;

    // The same structure as the invoice parking service's Meldanix.SAP.InvoiceParkReference.BAPI_INCINV_CREATE_VENDORSPLIT.
/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
public class BAPI_INCINV_CREATE_VENDORSPLIT {
    
    private string sPLIT_KEYField;
    
    private decimal sPLIT_AMOUNTField;
    
    private bool sPLIT_AMOUNTFieldSpecified;
    
    private string pYMT_METHField;
    
    private string tAX_CODEField;
    
    private string pMTMTHSUPLField;
    
    private string pMNTTRMSField;
    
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
    public decimal SPLIT_AMOUNT {
        get {
            return this.sPLIT_AMOUNTField;
        }
        set {
            this.sPLIT_AMOUNTField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool SPLIT_AMOUNTSpecified {
        get {
            return this.sPLIT_AMOUNTFieldSpecified;
        }
        set {
            this.sPLIT_AMOUNTFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string PYMT_METH {
        get {
            return this.pYMT_METHField;
        }
        set {
            this.pYMT_METHField = value;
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
    public string PMTMTHSUPL {
        get {
            return this.pMTMTHSUPLField;
        }
        set {
            this.pMTMTHSUPLField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string PMNTTRMS {
        get {
            return this.pMNTTRMSField;
        }
        set {
            this.pMNTTRMSField = value;
        }
    }
}
}
