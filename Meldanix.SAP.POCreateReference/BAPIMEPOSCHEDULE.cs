using System.Xml.Serialization;

namespace Meldanix.SAP.POCreateReference {

/// <remarks/>
[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.30319.18408")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:sap-com:document:sap:rfc:functions")]
public class BAPIMEPOSCHEDULE {
    
    private string pO_ITEMField;
    
    private string sCHED_LINEField;
    
    private string dEL_DATCAT_EXTField;
    
    private string dELIVERY_DATEField;
    
    private decimal qUANTITYField;
    
    private bool qUANTITYFieldSpecified;
    
    private string dELIV_TIMEField;
    
    private string sTAT_DATEField;
    
    private string pREQ_NOField;
    
    private string pREQ_ITEMField;
    
    private string pO_DATEField;
    
    private string rOUTESCHEDField;
    
    private string mS_DATEField;
    
    private string mS_TIMEField;
    
    private string lOAD_DATEField;
    
    private string lOAD_TIMEField;
    
    private string tP_DATEField;
    
    private string tP_TIMEField;
    
    private string gI_DATEField;
    
    private string gI_TIMEField;
    
    private string dELETE_INDField;
    
    private string rEQ_CLOSEDField;
    
    private string gR_END_DATEField;
    
    private string gR_END_TIMEField;
    
    private decimal cOM_QTYField;
    
    private bool cOM_QTYFieldSpecified;
    
    private string cOM_DATEField;
    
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
    public string SCHED_LINE {
        get {
            return this.sCHED_LINEField;
        }
        set {
            this.sCHED_LINEField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string DEL_DATCAT_EXT {
        get {
            return this.dEL_DATCAT_EXTField;
        }
        set {
            this.dEL_DATCAT_EXTField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string DELIVERY_DATE {
        get {
            return this.dELIVERY_DATEField;
        }
        set {
            this.dELIVERY_DATEField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public decimal QUANTITY {
        get {
            return this.qUANTITYField;
        }
        set {
            this.qUANTITYField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool QUANTITYSpecified {
        get {
            return this.qUANTITYFieldSpecified;
        }
        set {
            this.qUANTITYFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string DELIV_TIME {
        get {
            return this.dELIV_TIMEField;
        }
        set {
            this.dELIV_TIMEField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string STAT_DATE {
        get {
            return this.sTAT_DATEField;
        }
        set {
            this.sTAT_DATEField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string PREQ_NO {
        get {
            return this.pREQ_NOField;
        }
        set {
            this.pREQ_NOField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string PREQ_ITEM {
        get {
            return this.pREQ_ITEMField;
        }
        set {
            this.pREQ_ITEMField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string PO_DATE {
        get {
            return this.pO_DATEField;
        }
        set {
            this.pO_DATEField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string ROUTESCHED {
        get {
            return this.rOUTESCHEDField;
        }
        set {
            this.rOUTESCHEDField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string MS_DATE {
        get {
            return this.mS_DATEField;
        }
        set {
            this.mS_DATEField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string MS_TIME {
        get {
            return this.mS_TIMEField;
        }
        set {
            this.mS_TIMEField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string LOAD_DATE {
        get {
            return this.lOAD_DATEField;
        }
        set {
            this.lOAD_DATEField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string LOAD_TIME {
        get {
            return this.lOAD_TIMEField;
        }
        set {
            this.lOAD_TIMEField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string TP_DATE {
        get {
            return this.tP_DATEField;
        }
        set {
            this.tP_DATEField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string TP_TIME {
        get {
            return this.tP_TIMEField;
        }
        set {
            this.tP_TIMEField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string GI_DATE {
        get {
            return this.gI_DATEField;
        }
        set {
            this.gI_DATEField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string GI_TIME {
        get {
            return this.gI_TIMEField;
        }
        set {
            this.gI_TIMEField = value;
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
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string REQ_CLOSED {
        get {
            return this.rEQ_CLOSEDField;
        }
        set {
            this.rEQ_CLOSEDField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string GR_END_DATE {
        get {
            return this.gR_END_DATEField;
        }
        set {
            this.gR_END_DATEField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string GR_END_TIME {
        get {
            return this.gR_END_TIMEField;
        }
        set {
            this.gR_END_TIMEField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public decimal COM_QTY {
        get {
            return this.cOM_QTYField;
        }
        set {
            this.cOM_QTYField = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool COM_QTYSpecified {
        get {
            return this.cOM_QTYFieldSpecified;
        }
        set {
            this.cOM_QTYFieldSpecified = value;
        }
    }
    
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string COM_DATE {
        get {
            return this.cOM_DATEField;
        }
        set {
            this.cOM_DATEField = value;
        }
    }
}
}
