/*
 * Holds one BAPI_INCINV_DETAIL_ADDRESSDATA row as 36 string properties over private fields, with
 * no logic: setters store any value, null or empty included, and getters return it unchanged. Each
 * XmlElement fixes the element name independently of the property name and, with Form left at its
 * default, places the element in the containing namespace. On serialization a null property yields
 * no element and an empty string yields an empty one, so the two stay distinguishable after a
 * round trip.
 */
using System;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System.Xml.Serialization;

    /// <summary>
    /// No constructor is declared, so the implicit parameterless one that XmlSerializer needs
    /// exists; adding only a parameterized constructor would stop XML deserialization, and renaming
    /// private fields would break binary-serialized data.
    /// </summary>
    [Serializable()]
    [BAPIInformation(ABAPName = "BAPI_INCINV_DETAIL_ADDRESSDATA")]
    public class BAPI_INCINV_DETAIL_ADDRESSDATA : Meldanix.SAPIntegration.Common.SAPTypes.ISAPType
    {
        /// <summary>
        /// Every field is a string, so numeric-looking values keep leading zeros and spacing
        /// exactly as set: "0042" stays 0042.
        /// </summary>
        private string _Acc_1_Time;
        private string _Name;
        private string _Name_2;
        private string _Name_3;
        private string _Name_4;
        private string _Postl_Code;
        private string _City;
        private string _Country;
        private string _Street;
        private string _Po_Box;
        private string _Pobx_Pcd;
        private string _Pobk_Curac;
        private string _Bank_Acct;
        private string _Bank_No;
        private string _Bank_Ctry;
        private string _Tax_No_1;
        private string _Tax_No_2;
        private string _Sls_Pur_Tx;
        private string _Equal_Tax;
        private string _Region;
        private string _Ctrl_Key;
        private string _Instr_Key;
        private string _Dme_Ind;
        private string _Langu;
        private string _Encr_Paym_Recip;
        private string _Tax_Category;
        private string _Tax_No_Ty;
        private string _Sole_Prop;
        private string _Tax_No_3;
        private string _Tax_No_4;
        private string _Bank_Ref;
        private string _Rep_Name;
        private string _Bus_Type;
        private string _Ind_Type;
        private string _Form_Of_Addr;
        private string _Vat_Reg_No;

        [XmlElement("ACC_1_TIME")]
        public string Acc_1_Time
        {
            get { return this._Acc_1_Time; }
            set { this._Acc_1_Time = value; }
        }

        /// <summary>
        /// Name through Name_4 are four independent elements; this code neither splits a long value
        /// across them nor requires them to be filled in order.
        /// </summary>
        [XmlElement("NAME")]
        public string Name
        {
            get { return this._Name; }
            set { this._Name = value; }
        }

        [XmlElement("NAME_2")]
        public string Name_2
        {
            get { return this._Name_2; }
            set { this._Name_2 = value; }
        }

        [XmlElement("NAME_3")]
        public string Name_3
        {
            get { return this._Name_3; }
            set { this._Name_3 = value; }
        }

        [XmlElement("NAME_4")]
        public string Name_4
        {
            get { return this._Name_4; }
            set { this._Name_4 = value; }
        }

        /// <summary>
        /// Postl_Code and Pobx_Pcd are separate elements; neither is derived from or checked
        /// against the other.
        /// </summary>
        [XmlElement("POSTL_CODE")]
        public string Postl_Code
        {
            get { return this._Postl_Code; }
            set { this._Postl_Code = value; }
        }

        [XmlElement("CITY")]
        public string City
        {
            get { return this._City; }
            set { this._City = value; }
        }

        /// <summary>
        /// Country, Region and Bank_Ctry are free text here, and no lookup or code validation takes
        /// place.
        /// </summary>
        [XmlElement("COUNTRY")]
        public string Country
        {
            get { return this._Country; }
            set { this._Country = value; }
        }

        [XmlElement("STREET")]
        public string Street
        {
            get { return this._Street; }
            set { this._Street = value; }
        }

        [XmlElement("PO_BOX")]
        public string Po_Box
        {
            get { return this._Po_Box; }
            set { this._Po_Box = value; }
        }

        [XmlElement("POBX_PCD")]
        public string Pobx_Pcd
        {
            get { return this._Pobx_Pcd; }
            set { this._Pobx_Pcd = value; }
        }

        [XmlElement("POBK_CURAC")]
        public string Pobk_Curac
        {
            get { return this._Pobk_Curac; }
            set { this._Pobk_Curac = value; }
        }

        /// <summary>
        /// Because Bank_Acct is a string, "0012345678" keeps both leading zeros that a numeric type
        /// would drop.
        /// </summary>
        [XmlElement("BANK_ACCT")]
        public string Bank_Acct
        {
            get { return this._Bank_Acct; }
            set { this._Bank_Acct = value; }
        }

        [XmlElement("BANK_NO")]
        public string Bank_No
        {
            get { return this._Bank_No; }
            set { this._Bank_No = value; }
        }

        [XmlElement("BANK_CTRY")]
        public string Bank_Ctry
        {
            get { return this._Bank_Ctry; }
            set { this._Bank_Ctry = value; }
        }

        /// <summary>
        /// Tax_No_1 to Tax_No_4 are stored separately with no ordering rule, so Tax_No_3 may be set
        /// while Tax_No_1 is null.
        /// </summary>
        [XmlElement("TAX_NO_1")]
        public string Tax_No_1
        {
            get { return this._Tax_No_1; }
            set { this._Tax_No_1 = value; }
        }

        [XmlElement("TAX_NO_2")]
        public string Tax_No_2
        {
            get { return this._Tax_No_2; }
            set { this._Tax_No_2 = value; }
        }

        [XmlElement("SLS_PUR_TX")]
        public string Sls_Pur_Tx
        {
            get { return this._Sls_Pur_Tx; }
            set { this._Sls_Pur_Tx = value; }
        }

        [XmlElement("EQUAL_TAX")]
        public string Equal_Tax
        {
            get { return this._Equal_Tax; }
            set { this._Equal_Tax = value; }
        }

        [XmlElement("REGION")]
        public string Region
        {
            get { return this._Region; }
            set { this._Region = value; }
        }

        /// <summary>
        /// Ctrl_Key, Instr_Key and Dme_Ind are stored as given; an empty string is written as an
        /// empty element rather than omitted.
        /// </summary>
        [XmlElement("CTRL_KEY")]
        public string Ctrl_Key
        {
            get { return this._Ctrl_Key; }
            set { this._Ctrl_Key = value; }
        }

        [XmlElement("INSTR_KEY")]
        public string Instr_Key
        {
            get { return this._Instr_Key; }
            set { this._Instr_Key = value; }
        }

        [XmlElement("DME_IND")]
        public string Dme_Ind
        {
            get { return this._Dme_Ind; }
            set { this._Dme_Ind = value; }
        }

        /// <summary>
        /// Langu holds whatever string is given, with no length or case check before serialization.
        /// </summary>
        [XmlElement("LANGU")]
        public string Langu
        {
            get { return this._Langu; }
            set { this._Langu = value; }
        }

        /// <summary>
        /// Like every field, this one is written as plain element text, and the serializer applies
        /// only XML escaping: &amp; becomes &amp;amp;.
        /// </summary>
        [XmlElement("ENCR_PAYM_RECIP")]
        public string Encr_Paym_Recip
        {
            get { return this._Encr_Paym_Recip; }
            set { this._Encr_Paym_Recip = value; }
        }

        [XmlElement("TAX_CATEGORY")]
        public string Tax_Category
        {
            get { return this._Tax_Category; }
            set { this._Tax_Category = value; }
        }

        [XmlElement("TAX_NO_TY")]
        public string Tax_No_Ty
        {
            get { return this._Tax_No_Ty; }
            set { this._Tax_No_Ty = value; }
        }

        [XmlElement("SOLE_PROP")]
        public string Sole_Prop
        {
            get { return this._Sole_Prop; }
            set { this._Sole_Prop = value; }
        }

        [XmlElement("TAX_NO_3")]
        public string Tax_No_3
        {
            get { return this._Tax_No_3; }
            set { this._Tax_No_3 = value; }
        }

        [XmlElement("TAX_NO_4")]
        public string Tax_No_4
        {
            get { return this._Tax_No_4; }
            set { this._Tax_No_4 = value; }
        }

        [XmlElement("BANK_REF")]
        public string Bank_Ref
        {
            get { return this._Bank_Ref; }
            set { this._Bank_Ref = value; }
        }

        [XmlElement("REP_NAME")]
        public string Rep_Name
        {
            get { return this._Rep_Name; }
            set { this._Rep_Name = value; }
        }

        [XmlElement("BUS_TYPE")]
        public string Bus_Type
        {
            get { return this._Bus_Type; }
            set { this._Bus_Type = value; }
        }

        [XmlElement("IND_TYPE")]
        public string Ind_Type
        {
            get { return this._Ind_Type; }
            set { this._Ind_Type = value; }
        }

        /// <summary>
        /// Form_Of_Addr is serialized as FORM_OF_ADDR; renaming the property keeps that name, while
        /// editing the attribute string changes the XML.
        /// </summary>
        [XmlElement("FORM_OF_ADDR")]
        public string Form_Of_Addr
        {
            get { return this._Form_Of_Addr; }
            set { this._Form_Of_Addr = value; }
        }

        /// <summary>
        /// Vat_Reg_No is independent of Tax_No_1 to Tax_No_4, and setting one does not fill the
        /// others.
        /// </summary>
        [XmlElement("VAT_REG_NO")]
        public string Vat_Reg_No
        {
            get { return this._Vat_Reg_No; }
            set { this._Vat_Reg_No = value; }
        }
    }
}
