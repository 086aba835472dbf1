using System.Xml.Serialization;

namespace Meldanix.SAP.POCreateReference {

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
public class BAPIESUHC {
    
    private string pCKG_NOField;
    
    private decimal lIMITField;
    
    private bool lIMITFieldSpecified;
    
    private string nO_LIMITField;
    
    private decimal eXP_VALUEField;
    
    private bool eXP_VALUEFieldSpecified;
    
    private string sSC_EXISTField;
    
    private string cON_EXISTField;
    
    private string tMP_EXISTField;
    
    private string pRICE_CHGField;
    
    private decimal fREE_LIMITField;
    
    private bool fREE_LIMITFieldSpecified;
    
    private string nO_FRLIMITField;
    
    private string sERV_TYPEField;
    
    private string eDITIONField;
    
    private decimal sSC_LIMITField;
    
    private bool sSC_LIMITFieldSpecified;
    
    private string sSC_NOLIMField;
    
    private string sSC_PRSCHGField;
    
    private decimal sSC_PERCField;
    
    private bool sSC_PERCFieldSpecified;
    
    private string tMP_NUMBERField;
    
    private decimal tMP_LIMITField;
    
    private bool tMP_LIMITFieldSpecified;
    
    private string tMP_NOLIMField;
    
    private string tMP_PRSCHGField;
    
    private decimal tMP_PERCField;
    
    private bool tMP_PERCFieldSpecified;
    
    private decimal cONT_PERCField;
    
    private bool cONT_PERCFieldSpecified;
    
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
    public decimal LIMIT {
        get {
            return this.lIMITField;
        }
        set {
            this.lIMITField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool LIMITSpecified {
        get {
            return this.lIMITFieldSpecified;
        }
        set {
            this.lIMITFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string NO_LIMIT {
        get {
            return this.nO_LIMITField;
        }
        set {
            this.nO_LIMITField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public decimal EXP_VALUE {
        get {
            return this.eXP_VALUEField;
        }
        set {
            this.eXP_VALUEField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool EXP_VALUESpecified {
        get {
            return this.eXP_VALUEFieldSpecified;
        }
        set {
            this.eXP_VALUEFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string SSC_EXIST {
        get {
            return this.sSC_EXISTField;
        }
        set {
            this.sSC_EXISTField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string CON_EXIST {
        get {
            return this.cON_EXISTField;
        }
        set {
            this.cON_EXISTField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string TMP_EXIST {
        get {
            return this.tMP_EXISTField;
        }
        set {
            this.tMP_EXISTField = value;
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
    public decimal FREE_LIMIT {
        get {
            return this.fREE_LIMITField;
        }
        set {
            this.fREE_LIMITField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool FREE_LIMITSpecified {
        get {
            return this.fREE_LIMITFieldSpecified;
        }
        set {
            this.fREE_LIMITFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string NO_FRLIMIT {
        get {
            return this.nO_FRLIMITField;
        }
        set {
            this.nO_FRLIMITField = value;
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
    public decimal SSC_LIMIT {
        get {
            return this.sSC_LIMITField;
        }
        set {
            this.sSC_LIMITField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool SSC_LIMITSpecified {
        get {
            return this.sSC_LIMITFieldSpecified;
        }
        set {
            this.sSC_LIMITFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string SSC_NOLIM {
        get {
            return this.sSC_NOLIMField;
        }
        set {
            this.sSC_NOLIMField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string SSC_PRSCHG {
        get {
            return this.sSC_PRSCHGField;
        }
        set {
            this.sSC_PRSCHGField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public decimal SSC_PERC {
        get {
            return this.sSC_PERCField;
        }
        set {
            this.sSC_PERCField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool SSC_PERCSpecified {
        get {
            return this.sSC_PERCFieldSpecified;
        }
        set {
            this.sSC_PERCFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string TMP_NUMBER {
        get {
            return this.tMP_NUMBERField;
        }
        set {
            this.tMP_NUMBERField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public decimal TMP_LIMIT {
        get {
            return this.tMP_LIMITField;
        }
        set {
            this.tMP_LIMITField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool TMP_LIMITSpecified {
        get {
            return this.tMP_LIMITFieldSpecified;
        }
        set {
            this.tMP_LIMITFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string TMP_NOLIM {
        get {
            return this.tMP_NOLIMField;
        }
        set {
            this.tMP_NOLIMField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string TMP_PRSCHG {
        get {
            return this.tMP_PRSCHGField;
        }
        set {
            this.tMP_PRSCHGField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public decimal TMP_PERC {
        get {
            return this.tMP_PERCField;
        }
        set {
            this.tMP_PERCField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool TMP_PERCSpecified {
        get {
            return this.tMP_PERCFieldSpecified;
        }
        set {
            this.tMP_PERCFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public decimal CONT_PERC {
        get {
            return this.cONT_PERCField;
        }
        set {
            this.cONT_PERCField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool CONT_PERCSpecified {
        get {
            return this.cONT_PERCFieldSpecified;
        }
        set {
            this.cONT_PERCFieldSpecified = value;
        }
    }
}
}
