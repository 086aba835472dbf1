/*
 * Holds one flat record of thirty-nine values, thirty-eight strings and one decimal, each mapped
 * to an upper-case XML element and exposed through a read-write property over a private field. No
 * property checks, converts or derives anything, and none reads another, so every value is exactly
 * what was last assigned. The same holds whether a caller set it or the XmlSerializer filled it.
 * Dates, codes and phone numbers all stay as text, and the single amount is a decimal that
 * defaults to 0.
 */
#pragma warning disable 1591

namespace Meldanix.SAPIntegration.Common.SAPTypes {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;
    using System.Xml.Schema;
    
    
    /// <summary>
    /// Serializable covers the private fields for runtime serialization, while XML serialization
    /// goes through the public properties, which is why every property has both a getter and a
    /// setter.
    /// </summary>
    [Serializable()]
    [BAPIInformationAttribute(ABAPName="BAPI2075_7")]
    public class BAPI2075_7 : ISAPType {
        
        /// <summary>
        /// Backing fields start as null for strings and 0 for the decimal, and only their matching
        /// property writes them, so an object built by the implicit parameterless constructor has
        /// every value unset.
        /// </summary>
        private string _Order;
        
        private string _Order_Type;
        
        private string _Order_Name;
        
        private string _Co_Area;
        
        private string _Comp_Code;
        
        private string _Bus_Area;
        
        private string _Plant;
        
        private string _Profit_Ctr;
        
        private string _Respcctr;
        
        private string _Wbs_Element;
        
        private string _Request_Cctr;
        
        private string _Requ_Comp_Code;
        
        private string _Sales_Ord;
        
        private string _S_Ord_Item;
        
        private string _Taxjurcode;
        
        private string _Cctr_Posted;
        
        private string _Currency;
        
        private string _Cstg_Sheet;
        
        private string _Overhead_Key;
        
        private string _Res_Anal_Key;
        
        private string _Interest_Prof;
        
        private string _Applicant;
        
        private string _Applicant_Phone;
        
        private string _Person_Resp;
        
        private string _Person_Resp_Phone;
        
        /// <summary>
        /// The only non-string field: being a value type it can't be null, so a record that never
        /// set it and one that set it to 0 look the same.
        /// </summary>
        private decimal _Estimated_Costs;
        
        /// <summary>
        /// Dates are kept as text with no parsing, so their format is whatever the sender used and
        /// nothing here checks it.
        /// </summary>
        private string _Application_Date;
        
        private string _Department;
        
        private string _Date_Work_Begins;
        
        private string _Date_Work_Ends;
        
        private string _Work_Permit;
        
        private string _Ext_Ord_No;
        
        private string _Processing_Group;
        
        private string _Pln_Release;
        
        private string _Pln_Completion;
        
        private string _Pln_Close;
        
        private string _Request_Order;
        
        private string _Func_Area;
        
        private string _Func_Area_Long;

        /// <summary>
        /// Every property below follows this pattern: the element name is the upper-case wire name
        /// and can differ from the C# spelling, for example Respcctr maps to RESPCCTR and
        /// S_Ord_Item to S_ORD_ITEM.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ORDER", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Order {
            get {
                // Strings are immutable, so handing out the stored reference lets no caller alter
                // the value held here.
                return this._Order;
            }
            set {
                // Null and empty strings are both accepted; with default settings the
                // XmlSerializer omits a null string property from its output, while an empty
                // string is written as an empty ORDER element.
                this._Order = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ORDER_TYPE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Order_Type {
            get {
                return this._Order_Type;
            }
            set {
                this._Order_Type = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ORDER_NAME", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Order_Name {
            get {
                return this._Order_Name;
            }
            set {
                this._Order_Name = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("CO_AREA", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Co_Area {
            get {
                return this._Co_Area;
            }
            set {
                this._Co_Area = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("COMP_CODE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Comp_Code {
            get {
                return this._Comp_Code;
            }
            set {
                this._Comp_Code = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("BUS_AREA", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Bus_Area {
            get {
                return this._Bus_Area;
            }
            set {
                this._Bus_Area = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PLANT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Plant {
            get {
                return this._Plant;
            }
            set {
                this._Plant = value;
            }
        }
        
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
        /// Spelled Respcctr with no separator, unlike Request_Cctr, yet each maps only to its own
        /// element name given in the attribute.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("RESPCCTR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Respcctr {
            get {
                return this._Respcctr;
            }
            set {
                this._Respcctr = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("WBS_ELEMENT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Wbs_Element {
            get {
                return this._Wbs_Element;
            }
            set {
                this._Wbs_Element = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("REQUEST_CCTR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Request_Cctr {
            get {
                return this._Request_Cctr;
            }
            set {
                this._Request_Cctr = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("REQU_COMP_CODE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Requ_Comp_Code {
            get {
                return this._Requ_Comp_Code;
            }
            set {
                this._Requ_Comp_Code = value;
            }
        }
        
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
        /// Kept as a string, so any text, including leading zeros or blanks, passes through without
        /// being turned into a number.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("S_ORD_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string S_Ord_Item {
            get {
                return this._S_Ord_Item;
            }
            set {
                this._S_Ord_Item = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("TAXJURCODE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Taxjurcode {
            get {
                return this._Taxjurcode;
            }
            set {
                this._Taxjurcode = value;
            }
        }
        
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
        /// Currency is a separate string; nothing in this class ties it to Estimated_Costs, so a
        /// caller who needs both must set both.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("CURRENCY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Currency {
            get {
                return this._Currency;
            }
            set {
                this._Currency = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("CSTG_SHEET", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Cstg_Sheet {
            get {
                return this._Cstg_Sheet;
            }
            set {
                this._Cstg_Sheet = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("OVERHEAD_KEY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Overhead_Key {
            get {
                return this._Overhead_Key;
            }
            set {
                this._Overhead_Key = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("RES_ANAL_KEY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Res_Anal_Key {
            get {
                return this._Res_Anal_Key;
            }
            set {
                this._Res_Anal_Key = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("INTEREST_PROF", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Interest_Prof {
            get {
                return this._Interest_Prof;
            }
            set {
                this._Interest_Prof = value;
            }
        }
        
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
        /// Phone values are plain strings, so spaces, signs and other formatting characters are
        /// stored and returned untouched.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("APPLICANT_PHONE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Applicant_Phone {
            get {
                return this._Applicant_Phone;
            }
            set {
                this._Applicant_Phone = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PERSON_RESP", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Person_Resp {
            get {
                return this._Person_Resp;
            }
            set {
                this._Person_Resp = value;
            }
        }
        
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
        /// The XmlSerializer writes a decimal in invariant form, so 1250.5 appears as 1250.5 on any
        /// machine culture; reading an empty ESTIMATED_COSTS element fails, because an empty string
        /// is not a valid decimal.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ESTIMATED_COSTS", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Estimated_Costs {
            get {
                return this._Estimated_Costs;
            }
            set {
                this._Estimated_Costs = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("APPLICATION_DATE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Application_Date {
            get {
                return this._Application_Date;
            }
            set {
                this._Application_Date = value;
            }
        }
        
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
        /// No order between begin and end is enforced; Date_Work_Ends may be set earlier than, or
        /// without, Date_Work_Begins.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("DATE_WORK_BEGINS", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Date_Work_Begins {
            get {
                return this._Date_Work_Begins;
            }
            set {
                this._Date_Work_Begins = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("DATE_WORK_ENDS", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Date_Work_Ends {
            get {
                return this._Date_Work_Ends;
            }
            set {
                this._Date_Work_Ends = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("WORK_PERMIT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Work_Permit {
            get {
                return this._Work_Permit;
            }
            set {
                this._Work_Permit = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("EXT_ORD_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ext_Ord_No {
            get {
                return this._Ext_Ord_No;
            }
            set {
                this._Ext_Ord_No = value;
            }
        }
        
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
        /// Pln_Release, Pln_Completion and Pln_Close are independent strings; setting one neither
        /// fills nor checks the others.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("PLN_RELEASE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Pln_Release {
            get {
                return this._Pln_Release;
            }
            set {
                this._Pln_Release = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PLN_COMPLETION", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Pln_Completion {
            get {
                return this._Pln_Completion;
            }
            set {
                this._Pln_Completion = value;
            }
        }
        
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
        /// Request_Order is a string of its own and has no link to the Order property above.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("REQUEST_ORDER", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Request_Order {
            get {
                return this._Request_Order;
            }
            set {
                this._Request_Order = value;
            }
        }
        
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
        /// Func_Area and Func_Area_Long are separate properties with separate elements; setting one
        /// never fills or clears the other.
        /// </summary>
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
#pragma warning restore 1591
