/*
 * Holds one record tagged with the ABAP name BAPI2075_3 as three string properties mapped to the
 * SYS_STATUS, SY_ST_TEXT and SY_ST_DSCR XML elements. Each is a plain field with no logic.
 */
using System;
using System.Xml.Serialization;
using Meldanix.SAPIntegration.Common.SAPTypes;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
/// <remarks/>
[System.Serializable()]
[BAPIInformationAttribute(ABAPName="BAPI2075_3")]
public class BAPI2075_3 : ISAPType {
    
    /// <summary>
    /// Null members are left out when XmlSerializer writes the record, and a missing element
    /// deserializes to null.
    /// </summary>
    private string _Sys_Status;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("SYS_STATUS", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Sys_Status {
        get {
            return this._Sys_Status;
        }
        set {
            this._Sys_Status = value;
        }
    }
    

    
    private string _Sy_St_Text;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("SY_ST_TEXT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Sy_St_Text {
        get {
            return this._Sy_St_Text;
        }
        set {
            this._Sy_St_Text = value;
        }
    }
    

    
    private string _Sy_St_Dscr;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("SY_ST_DSCR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Sy_St_Dscr {
        get {
            return this._Sy_St_Dscr;
        }
        set {
            this._Sy_St_Dscr = value;
        }
    }
}
}
