/*
 * Holds one BAPI_INCINV_DETAIL_ACCOUNT row as 36 read/write properties over private fields, 33
 * strings and 3 decimals, with no logic between them: each setter stores its value as given and
 * each getter returns it. XmlElement fixes every element name, so the XML depends on those
 * strings, not on property names. Unlike the CREATE row types, these attributes leave Form at its
 * default, so elements take the enclosing namespace. XmlSerializer relies on the implicit
 * parameterless constructor and on a public getter and setter for each property it includes.
 */
using System;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System.Xml.Serialization;

    /// <summary>
    /// [Serializable] stores these private fields by name in binary form, so renaming a field, not
    /// only a property, breaks reading data saved earlier.
    /// </summary>
    [Serializable()]
    [BAPIInformation(ABAPName = "BAPI_INCINV_DETAIL_ACCOUNT")]
    public class BAPI_INCINV_DETAIL_ACCOUNT : Meldanix.SAPIntegration.Common.SAPTypes.ISAPType
    {
        /// <summary>
        /// Identifiers such as Invoice_Doc_Item are strings, so leading zeros survive a round trip:
        /// "000010" is written and read back as 000010, not 10.
        /// </summary>
        private string _Invoice_Doc_Item;
        private string _Xunpl;
        private string _Serial_No;
        private string _Tax_Code;
        private string _Taxjurcode;
        /// <summary>
        /// Only Item_Amount, Quantity and Po_Pr_Qnt are decimal; they default to 0 and are always
        /// written, whereas a null string property produces no element.
        /// </summary>
        private decimal _Item_Amount;
        private decimal _Quantity;
        private string _Po_Unit;
        private string _Po_Unit_Iso;
        private decimal _Po_Pr_Qnt;
        private string _Po_Pr_Uom;
        private string _Po_Pr_Uom_Iso;
        private string _Gl_Account;
        private string _Costcenter;
        private string _Sd_Doc;
        private string _Sdoc_Item;
        private string _Asset_No;
        private string _Sub_Number;
        private string _Orderid;
        private string _Ref_Date;
        private string _Cmmt_Item;
        private string _Funds_Ctr;
        private string _Func_Area;
        private string _Fund;
        private string _Bus_Area;
        private string _Rl_Est_Key;
        private string _Co_Area;
        private string _Costobject;
        private string _Network;
        private string _Activity;
        private string _Profit_Segm_No;
        private string _Profit_Ctr;
        private string _Wbs_Elem;
        private string _Grant_Nbr;
        private string _Cmmt_Item_Long;
        private string _Func_Area_Long;

        /// <summary>
        /// Without Form, XmlSerializer qualifies the element in the containing namespace, unlike
        /// the Unqualified elements of the CREATE row types.
        /// </summary>
        [XmlElement("INVOICE_DOC_ITEM")]
        public string Invoice_Doc_Item
        {
            get { return this._Invoice_Doc_Item; }
            set { this._Invoice_Doc_Item = value; }
        }

        [XmlElement("XUNPL")]
        public string Xunpl
        {
            get { return this._Xunpl; }
            set { this._Xunpl = value; }
        }

        [XmlElement("SERIAL_NO")]
        public string Serial_No
        {
            get { return this._Serial_No; }
            set { this._Serial_No = value; }
        }

        /// <summary>
        /// Tax_Code and Taxjurcode are separate elements; setting one neither fills nor checks the
        /// other.
        /// </summary>
        [XmlElement("TAX_CODE")]
        public string Tax_Code
        {
            get { return this._Tax_Code; }
            set { this._Tax_Code = value; }
        }

        [XmlElement("TAXJURCODE")]
        public string Taxjurcode
        {
            get { return this._Taxjurcode; }
            set { this._Taxjurcode = value; }
        }

        /// <summary>
        /// Invariant decimal format applies both ways: 99.90m is written as 99.90, and reading
        /// 99,90 throws instead of giving 99.9.
        /// </summary>
        [XmlElement("ITEM_AMOUNT")]
        public decimal Item_Amount
        {
            get { return this._Item_Amount; }
            set { this._Item_Amount = value; }
        }

        [XmlElement("QUANTITY")]
        public decimal Quantity
        {
            get { return this._Quantity; }
            set { this._Quantity = value; }
        }

        /// <summary>
        /// Po_Unit and Po_Unit_Iso are stored independently, and nothing here keeps them
        /// consistent.
        /// </summary>
        [XmlElement("PO_UNIT")]
        public string Po_Unit
        {
            get { return this._Po_Unit; }
            set { this._Po_Unit = value; }
        }

        [XmlElement("PO_UNIT_ISO")]
        public string Po_Unit_Iso
        {
            get { return this._Po_Unit_Iso; }
            set { this._Po_Unit_Iso = value; }
        }

        /// <summary>
        /// Po_Pr_Qnt is a decimal apart from Quantity; no conversion between them happens here.
        /// </summary>
        [XmlElement("PO_PR_QNT")]
        public decimal Po_Pr_Qnt
        {
            get { return this._Po_Pr_Qnt; }
            set { this._Po_Pr_Qnt = value; }
        }

        /// <summary>
        /// Like the Po_Unit pair, Po_Pr_Uom and Po_Pr_Uom_Iso are set and serialized independently.
        /// </summary>
        [XmlElement("PO_PR_UOM")]
        public string Po_Pr_Uom
        {
            get { return this._Po_Pr_Uom; }
            set { this._Po_Pr_Uom = value; }
        }

        [XmlElement("PO_PR_UOM_ISO")]
        public string Po_Pr_Uom_Iso
        {
            get { return this._Po_Pr_Uom_Iso; }
            set { this._Po_Pr_Uom_Iso = value; }
        }

        [XmlElement("GL_ACCOUNT")]
        public string Gl_Account
        {
            get { return this._Gl_Account; }
            set { this._Gl_Account = value; }
        }

        [XmlElement("COSTCENTER")]
        public string Costcenter
        {
            get { return this._Costcenter; }
            set { this._Costcenter = value; }
        }

        [XmlElement("SD_DOC")]
        public string Sd_Doc
        {
            get { return this._Sd_Doc; }
            set { this._Sd_Doc = value; }
        }

        [XmlElement("SDOC_ITEM")]
        public string Sdoc_Item
        {
            get { return this._Sdoc_Item; }
            set { this._Sdoc_Item = value; }
        }

        [XmlElement("ASSET_NO")]
        public string Asset_No
        {
            get { return this._Asset_No; }
            set { this._Asset_No = value; }
        }

        [XmlElement("SUB_NUMBER")]
        public string Sub_Number
        {
            get { return this._Sub_Number; }
            set { this._Sub_Number = value; }
        }

        [XmlElement("ORDERID")]
        public string Orderid
        {
            get { return this._Orderid; }
            set { this._Orderid = value; }
        }

        /// <summary>
        /// Ref_Date is a string, so no date parsing or formatting happens: the text goes out
        /// exactly as set, an empty string becomes an empty element, and null is omitted.
        /// </summary>
        [XmlElement("REF_DATE")]
        public string Ref_Date
        {
            get { return this._Ref_Date; }
            set { this._Ref_Date = value; }
        }

        [XmlElement("CMMT_ITEM")]
        public string Cmmt_Item
        {
            get { return this._Cmmt_Item; }
            set { this._Cmmt_Item = value; }
        }

        [XmlElement("FUNDS_CTR")]
        public string Funds_Ctr
        {
            get { return this._Funds_Ctr; }
            set { this._Funds_Ctr = value; }
        }

        [XmlElement("FUNC_AREA")]
        public string Func_Area
        {
            get { return this._Func_Area; }
            set { this._Func_Area = value; }
        }

        [XmlElement("FUND")]
        public string Fund
        {
            get { return this._Fund; }
            set { this._Fund = value; }
        }

        [XmlElement("BUS_AREA")]
        public string Bus_Area
        {
            get { return this._Bus_Area; }
            set { this._Bus_Area = value; }
        }

        [XmlElement("RL_EST_KEY")]
        public string Rl_Est_Key
        {
            get { return this._Rl_Est_Key; }
            set { this._Rl_Est_Key = value; }
        }

        /// <summary>
        /// Setters accept strings of any length; no size check happens before serialization, so any
        /// length limit is left to the caller.
        /// </summary>
        [XmlElement("CO_AREA")]
        public string Co_Area
        {
            get { return this._Co_Area; }
            set { this._Co_Area = value; }
        }

        [XmlElement("COSTOBJECT")]
        public string Costobject
        {
            get { return this._Costobject; }
            set { this._Costobject = value; }
        }

        [XmlElement("NETWORK")]
        public string Network
        {
            get { return this._Network; }
            set { this._Network = value; }
        }

        [XmlElement("ACTIVITY")]
        public string Activity
        {
            get { return this._Activity; }
            set { this._Activity = value; }
        }

        [XmlElement("PROFIT_SEGM_NO")]
        public string Profit_Segm_No
        {
            get { return this._Profit_Segm_No; }
            set { this._Profit_Segm_No = value; }
        }

        [XmlElement("PROFIT_CTR")]
        public string Profit_Ctr
        {
            get { return this._Profit_Ctr; }
            set { this._Profit_Ctr = value; }
        }

        [XmlElement("WBS_ELEM")]
        public string Wbs_Elem
        {
            get { return this._Wbs_Elem; }
            set { this._Wbs_Elem = value; }
        }

        [XmlElement("GRANT_NBR")]
        public string Grant_Nbr
        {
            get { return this._Grant_Nbr; }
            set { this._Grant_Nbr = value; }
        }

        /// <summary>
        /// Cmmt_Item_Long and Cmmt_Item are distinct fields; setting one leaves the other, null
        /// included, unchanged.
        /// </summary>
        [XmlElement("CMMT_ITEM_LONG")]
        public string Cmmt_Item_Long
        {
            get { return this._Cmmt_Item_Long; }
            set { this._Cmmt_Item_Long = value; }
        }

        /// <summary>
        /// Func_Area_Long likewise stands apart from Func_Area, and both are written whenever they
        /// are non-null.
        /// </summary>
        [XmlElement("FUNC_AREA_LONG")]
        public string Func_Area_Long
        {
            get { return this._Func_Area_Long; }
            set { this._Func_Area_Long = value; }
        }
    }
}
