/*
 * Holds one flat record tagged with the ABAP name BAPI2075_2 through BAPIInformationAttribute, as
 * settable properties that XmlSerializer maps to upper-case, unqualified element names such as
 * ORDER and ORDER_TYPE. Each member is a private backing field behind a get/set pair with no
 * conversion or shared state, so any value, including null, is stored and returned unchanged.
 * Every member is a string except Estimated_Costs, which is a decimal. The class has no behaviour;
 * ISAPType and the attribute only mark it as an SAP structure. It relies on the implicit
 * parameterless constructor, which XmlSerializer needs, so adding a constructor with parameters
 * would stop deserialization unless a parameterless one is also declared.
 */
using System;
using System.Xml.Serialization;
using Meldanix.SAPIntegration.Common.SAPTypes;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
/// <remarks/>
[System.Serializable()]
[BAPIInformationAttribute(ABAPName="BAPI2075_2")]
public class BAPI2075_2 : ISAPType {
    
    /// <summary>
    /// Backing store for the ORDER element. It is null until it is set or deserialized, and
    /// XmlSerializer leaves a null value out when it writes the record.
    /// </summary>
    private string _Order;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("ORDER", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Order {
        get {
            return this._Order;
        }
        // Stores the value exactly as given, with no trimming, length check or case change, so
        // callers must supply text already in the form the receiver expects.
        set {
            this._Order = value;
        }
    }
    

    
    /// <summary>
    /// Like every string member, ORDER_TYPE defaults to null, and an empty XML element deserializes
    /// to an empty string rather than to null.
    /// </summary>
    private string _Order_Type;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("ORDER_TYPE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Order_Type {
        get {
            return this._Order_Type;
        }
        set {
            this._Order_Type = value;
        }
    }
    

    
    /// <summary>
    /// ORDER_NAME backing field. [Serializable] serializes private fields by name, so renaming this
    /// field changes the field-based form, while the XML element name stays fixed by the attribute.
    /// </summary>
    private string _Order_Name;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("ORDER_NAME", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Order_Name {
        get {
            return this._Order_Name;
        }
        set {
            this._Order_Name = value;
        }
    }
    

    
    /// <summary>
    /// The XML name EXT_ORD_NO comes from the attribute string, not from the property name.
    /// Renaming Ext_Ord_No leaves the XML unchanged, but editing the string changes it.
    /// </summary>
    private string _Ext_Ord_No;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("EXT_ORD_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Ext_Ord_No {
        get {
            return this._Ext_Ord_No;
        }
        set {
            this._Ext_Ord_No = value;
        }
    }
    

    
    /// <summary>
    /// OBJECT_NO is kept as text, so leading zeros or padding in the value survive a round trip
    /// untouched.
    /// </summary>
    private string _Object_No;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("OBJECT_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Object_No {
        get {
            return this._Object_No;
        }
        set {
            this._Object_No = value;
        }
    }
    

    
    /// <summary>
    /// Form Unqualified means CO_AREA is written without a namespace prefix, even when the root
    /// element carries a namespace.
    /// </summary>
    private string _Co_Area;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("CO_AREA", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Co_Area {
        get {
            return this._Co_Area;
        }
        set {
            this._Co_Area = value;
        }
    }
    

    
    /// <summary>
    /// COMP_CODE is stored verbatim, and this type makes no cross-check against Co_Area or
    /// Bus_Area.
    /// </summary>
    private string _Comp_Code;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("COMP_CODE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Comp_Code {
        get {
            return this._Comp_Code;
        }
        set {
            this._Comp_Code = value;
        }
    }
    

    
    /// <summary>
    /// BUS_AREA is independent of every other member, so setting it has no side effects.
    /// </summary>
    private string _Bus_Area;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("BUS_AREA", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Bus_Area {
        get {
            return this._Bus_Area;
        }
        set {
            this._Bus_Area = value;
        }
    }
    

    
    /// <summary>
    /// PLANT text of any length is accepted here.
    /// </summary>
    private string _Plant;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("PLANT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Plant {
        get {
            return this._Plant;
        }
        set {
            this._Plant = value;
        }
    }
    

    
    /// <summary>
    /// PROFIT_CTR is held as a string, with null left out of XML output.
    /// </summary>
    private string _Profit_Ctr;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("PROFIT_CTR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Profit_Ctr {
        get {
            return this._Profit_Ctr;
        }
        set {
            this._Profit_Ctr = value;
        }
    }
    

    
    /// <summary>
    /// RESPCCTR maps to a property of the same spelling, with no separator added.
    /// </summary>
    private string _Respcctr;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("RESPCCTR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Respcctr {
        get {
            return this._Respcctr;
        }
        set {
            this._Respcctr = value;
        }
    }
    

    
    /// <summary>
    /// WBS_ELEM and WBS_ELEMENT_EXT below are separate fields, and nothing here keeps them
    /// consistent with each other.
    /// </summary>
    private string _Wbs_Elem;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("WBS_ELEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Wbs_Elem {
        get {
            return this._Wbs_Elem;
        }
        set {
            this._Wbs_Elem = value;
        }
    }
    

    
    /// <summary>
    /// WBS_ELEMENT_EXT is stored and serialized on its own, independent of Wbs_Elem.
    /// </summary>
    private string _Wbs_Element_Ext;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("WBS_ELEMENT_EXT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Wbs_Element_Ext {
        get {
            return this._Wbs_Element_Ext;
        }
        set {
            this._Wbs_Element_Ext = value;
        }
    }
    

    
    /// <summary>
    /// REQUEST_CCTR text is passed through unchanged.
    /// </summary>
    private string _Request_Cctr;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("REQUEST_CCTR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Request_Cctr {
        get {
            return this._Request_Cctr;
        }
        set {
            this._Request_Cctr = value;
        }
    }
    

    
    /// <summary>
    /// REQU_COMP_CODE is a separate member from Comp_Code, and neither one derives from the other.
    /// </summary>
    private string _Requ_Comp_Code;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("REQU_COMP_CODE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Requ_Comp_Code {
        get {
            return this._Requ_Comp_Code;
        }
        set {
            this._Requ_Comp_Code = value;
        }
    }
    

    
    /// <summary>
    /// SALES_ORD is paired by name with S_Ord_Item, but each is set independently.
    /// </summary>
    private string _Sales_Ord;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("SALES_ORD", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Sales_Ord {
        get {
            return this._Sales_Ord;
        }
        set {
            this._Sales_Ord = value;
        }
    }
    

    
    /// <summary>
    /// S_ORD_ITEM is a string, so any numbering it holds is not range-checked.
    /// </summary>
    private string _S_Ord_Item;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("S_ORD_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string S_Ord_Item {
        get {
            return this._S_Ord_Item;
        }
        set {
            this._S_Ord_Item = value;
        }
    }
    

    
    /// <summary>
    /// TAXJURCODE is stored as given.
    /// </summary>
    private string _Taxjurcode;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("TAXJURCODE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Taxjurcode {
        get {
            return this._Taxjurcode;
        }
        set {
            this._Taxjurcode = value;
        }
    }
    

    
    /// <summary>
    /// CCTR_POSTED defaults to null like the other strings.
    /// </summary>
    private string _Cctr_Posted;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("CCTR_POSTED", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Cctr_Posted {
        get {
            return this._Cctr_Posted;
        }
        set {
            this._Cctr_Posted = value;
        }
    }
    

    
    /// <summary>
    /// CURRENCY is text only. It has no link to Estimated_Costs, which stores the bare decimal.
    /// </summary>
    private string _Currency;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("CURRENCY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Currency {
        get {
            return this._Currency;
        }
        set {
            this._Currency = value;
        }
    }
    

    
    /// <summary>
    /// CSTG_SHEET is held verbatim.
    /// </summary>
    private string _Cstg_Sheet;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("CSTG_SHEET", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Cstg_Sheet {
        get {
            return this._Cstg_Sheet;
        }
        set {
            this._Cstg_Sheet = value;
        }
    }
    

    
    /// <summary>
    /// OVERHEAD_KEY is held verbatim.
    /// </summary>
    private string _Overhead_Key;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("OVERHEAD_KEY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Overhead_Key {
        get {
            return this._Overhead_Key;
        }
        set {
            this._Overhead_Key = value;
        }
    }
    

    
    /// <summary>
    /// RES_ANAL_KEY is held verbatim.
    /// </summary>
    private string _Res_Anal_Key;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("RES_ANAL_KEY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Res_Anal_Key {
        get {
            return this._Res_Anal_Key;
        }
        set {
            this._Res_Anal_Key = value;
        }
    }
    

    
    /// <summary>
    /// INTEREST_PROF is held verbatim.
    /// </summary>
    private string _Interest_Prof;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("INTEREST_PROF", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Interest_Prof {
        get {
            return this._Interest_Prof;
        }
        set {
            this._Interest_Prof = value;
        }
    }
    

    
    /// <summary>
    /// APPLICANT is free text, stored without length or character checks.
    /// </summary>
    private string _Applicant;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("APPLICANT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Applicant {
        get {
            return this._Applicant;
        }
        set {
            this._Applicant = value;
        }
    }
    

    
    /// <summary>
    /// APPLICANT_PHONE is a string, so its formatting characters pass through untouched.
    /// </summary>
    private string _Applicant_Phone;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("APPLICANT_PHONE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Applicant_Phone {
        get {
            return this._Applicant_Phone;
        }
        set {
            this._Applicant_Phone = value;
        }
    }
    

    
    /// <summary>
    /// PERSON_RESP is free text, stored as given.
    /// </summary>
    private string _Person_Resp;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("PERSON_RESP", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Person_Resp {
        get {
            return this._Person_Resp;
        }
        set {
            this._Person_Resp = value;
        }
    }
    

    
    /// <summary>
    /// PERSON_RESP_PHONE is a string, so its formatting characters pass through untouched.
    /// </summary>
    private string _Person_Resp_Phone;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("PERSON_RESP_PHONE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Person_Resp_Phone {
        get {
            return this._Person_Resp_Phone;
        }
        set {
            this._Person_Resp_Phone = value;
        }
    }
    

    
    /// <summary>
    /// This is the only non-string member, and it defaults to 0m. When the ESTIMATED_COSTS element
    /// is missing the value stays 0, so a missing element and an explicit zero look the same.
    /// XmlSerializer reads and writes it in invariant xsd:decimal form, for example 1234.50, and
    /// non-numeric text makes Deserialize throw InvalidOperationException.
    /// </summary>
    private decimal _Estimated_Costs;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("ESTIMATED_COSTS", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public decimal Estimated_Costs {
        get {
            return this._Estimated_Costs;
        }
        set {
            this._Estimated_Costs = value;
        }
    }
    

    
    /// <summary>
    /// Although named as a date, APPLICATION_DATE is a string, so no date parsing or format check
    /// happens in either direction.
    /// </summary>
    private string _Application_Date;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("APPLICATION_DATE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Application_Date {
        get {
            return this._Application_Date;
        }
        set {
            this._Application_Date = value;
        }
    }
    

    
    /// <summary>
    /// DEPARTMENT text is stored verbatim.
    /// </summary>
    private string _Department;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("DEPARTMENT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Department {
        get {
            return this._Department;
        }
        set {
            this._Department = value;
        }
    }
    

    
    /// <summary>
    /// DATE_WORK_BEGINS is a string, and nothing here checks it against Date_Work_Ends.
    /// </summary>
    private string _Date_Work_Begins;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("DATE_WORK_BEGINS", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Date_Work_Begins {
        get {
            return this._Date_Work_Begins;
        }
        set {
            this._Date_Work_Begins = value;
        }
    }
    

    
    /// <summary>
    /// DATE_WORK_ENDS is a string, so no ordering against Date_Work_Begins is enforced.
    /// </summary>
    private string _Date_Work_Ends;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("DATE_WORK_ENDS", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Date_Work_Ends {
        get {
            return this._Date_Work_Ends;
        }
        set {
            this._Date_Work_Ends = value;
        }
    }
    

    
    /// <summary>
    /// WORK_PERMIT is held verbatim.
    /// </summary>
    private string _Work_Permit;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("WORK_PERMIT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Work_Permit {
        get {
            return this._Work_Permit;
        }
        set {
            this._Work_Permit = value;
        }
    }
    

    
    /// <summary>
    /// PROCESSING_GROUP is held verbatim.
    /// </summary>
    private string _Processing_Group;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("PROCESSING_GROUP", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Processing_Group {
        get {
            return this._Processing_Group;
        }
        set {
            this._Processing_Group = value;
        }
    }
    

    
    /// <summary>
    /// PLN_RELEASE, PLN_COMPLETION and PLN_CLOSE are all strings, with no format or ordering rule
    /// among them.
    /// </summary>
    private string _Pln_Release;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("PLN_RELEASE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Pln_Release {
        get {
            return this._Pln_Release;
        }
        set {
            this._Pln_Release = value;
        }
    }
    

    
    /// <summary>
    /// PLN_COMPLETION is stored as given.
    /// </summary>
    private string _Pln_Completion;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("PLN_COMPLETION", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Pln_Completion {
        get {
            return this._Pln_Completion;
        }
        set {
            this._Pln_Completion = value;
        }
    }
    

    
    /// <summary>
    /// PLN_CLOSE is stored as given.
    /// </summary>
    private string _Pln_Close;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("PLN_CLOSE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Pln_Close {
        get {
            return this._Pln_Close;
        }
        set {
            this._Pln_Close = value;
        }
    }
    

    
    /// <summary>
    /// REQUEST_ORDER is a separate member from Order, and neither one derives from the other.
    /// </summary>
    private string _Request_Order;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("REQUEST_ORDER", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Request_Order {
        get {
            return this._Request_Order;
        }
        set {
            this._Request_Order = value;
        }
    }
    

    
    /// <summary>
    /// FUNC_AREA and FUNC_AREA_LONG are stored independently, and nothing copies one into the
    /// other.
    /// </summary>
    private string _Func_Area;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("FUNC_AREA", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Func_Area {
        get {
            return this._Func_Area;
        }
        set {
            this._Func_Area = value;
        }
    }
    

    
    /// <summary>
    /// FUNC_AREA_LONG is the last member, and it follows the same pass-through pattern as the rest.
    /// </summary>
    private string _Func_Area_Long;
    /// <remarks/>
    [System.Xml.Serialization.XmlElementAttribute("FUNC_AREA_LONG", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
    public string Func_Area_Long {
        get {
            return this._Func_Area_Long;
        }
        set {
            this._Func_Area_Long = value;
        }
    }
}
}
