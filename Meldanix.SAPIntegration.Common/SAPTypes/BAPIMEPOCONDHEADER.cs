/*
 * Holds one row of the BAPIMEPOCONDHEADER structure with the same 44 fields, types and XML element
 * names as BAPIMEPOCOND, declared in the same order. Each property only reads or writes its
 * backing field and carries an XmlElement name for XmlSerializer, with no validation, defaulting
 * or conversion. Because the two classes are unrelated types, a BAPIMEPOCOND row cannot be passed
 * to BAPIMEPOCONDHEADERTable.Add, and copying values across means assigning each property in turn.
 */
using System;
using System.Xml.Serialization;

namespace Meldanix.SAPIntegration.Common.SAPTypes {
    /// <summary>
    /// The ABAPName here matches the one on BAPIMEPOCONDHEADERTable, so the row class and its table
    /// carry the same structure name.
    /// </summary>
    [Serializable]
    [BAPIInformationAttribute(ABAPName="BAPIMEPOCONDHEADER")]
    public class BAPIMEPOCONDHEADER : ISAPType {
        /// <summary>
        /// Until assigned, the 36 string fields are null and the seven decimals and one double are
        /// 0; XmlSerializer leaves null strings out but always writes numeric properties, so a
        /// fresh row still emits eight zero-valued elements.
        /// </summary>
        string _Condition_No;
        string _Itm_Number;
        string _Cond_St_No;
        string _Cond_Count;
        string _Cond_Type;
        /// <summary>
        /// Cond_Value keeps decimal precision and scale, so 1.10m plus 2.20m gives exactly 3.30m
        /// and is written as "3.30"; the double Factbasval gives no such guarantee.
        /// </summary>
        decimal _Cond_Value;
        string _Currency;
        string _Currency_Iso;
        string _Cond_Unit;
        string _Cond_Unit_Iso;
        decimal _Cond_P_Unt;
        string _Applicatio;
        string _Conpricdat;
        string _Calctypcon;
        decimal _Conbaseval;
        decimal _Conexchrat;
        decimal _Numconvert;
        decimal _Denominato;
        string _Condtype;
        string _Stat_Con;
        string _Scaletype;
        string _Accruals;
        string _Coninvolst;
        string _Condorigin;
        string _Groupcond;
        string _Cond_Updat;
        string _Access_Seq;
        string _Condcount;
        string _Condcntrl;
        string _Condisacti;
        string _Condclass;
        /// <summary>
        /// Factbasval is double, so assigning it from one of the decimal properties needs an
        /// explicit cast, and digits beyond roughly 15 to 17 significant places can be lost.
        /// </summary>
        double _Factbasval;
        string _Scalebasin;
        decimal _Scalbasval;
        string _Unitmeasur;
        string _Unitmeasur_Iso;
        string _Currenckey;
        string _Currenckey_Iso;
        string _Condincomp;
        string _Condconfig;
        string _Condchaman;
        string _Cond_No;
        string _Change_Id;
        string _Vendor_No;
        /// <summary>
        /// The element name comes from the attribute string, not the property name, so a rename of
        /// the C# property leaves the XML unchanged while an edit to the string breaks reading
        /// existing XML.
        /// </summary>
        [XmlElement("CONDITION_NO")]
        public string Condition_No {
            get {
                return this._Condition_No;
            }
            set {
                this._Condition_No = value;
            }
        }
        /// <summary>
        /// Itm_Number and Cond_St_No are strings, so no length or digit rule applies; "A1" is
        /// accepted as readily as "00010".
        /// </summary>
        [XmlElement("ITM_NUMBER")]
        public string Itm_Number {
            get {
                return this._Itm_Number;
            }
            set {
                this._Itm_Number = value;
            }
        }
        [XmlElement("COND_ST_NO")]
        public string Cond_St_No {
            get {
                return this._Cond_St_No;
            }
            set {
                this._Cond_St_No = value;
            }
        }
        [XmlElement("COND_COUNT")]
        public string Cond_Count {
            get {
                return this._Cond_Count;
            }
            set {
                this._Cond_Count = value;
            }
        }
        /// <summary>
        /// Cond_Type here and Condtype further down are two unrelated members with elements
        /// COND_TYPE and CONDTYPE; setting one never sets the other.
        /// </summary>
        [XmlElement("COND_TYPE")]
        public string Cond_Type {
            get {
                return this._Cond_Type;
            }
            set {
                this._Cond_Type = value;
            }
        }
        [XmlElement("COND_VALUE")]
        public decimal Cond_Value {
            get {
                return this._Cond_Value;
            }
            set {
                this._Cond_Value = value;
            }
        }
        /// <summary>
        /// Currency and Currency_Iso are kept apart with no conversion between them, so each must
        /// be assigned explicitly if both are wanted in the XML.
        /// </summary>
        [XmlElement("CURRENCY")]
        public string Currency {
            get {
                return this._Currency;
            }
            set {
                this._Currency = value;
            }
        }
        [XmlElement("CURRENCY_ISO")]
        public string Currency_Iso {
            get {
                return this._Currency_Iso;
            }
            set {
                this._Currency_Iso = value;
            }
        }
        [XmlElement("COND_UNIT")]
        public string Cond_Unit {
            get {
                return this._Cond_Unit;
            }
            set {
                this._Cond_Unit = value;
            }
        }
        [XmlElement("COND_UNIT_ISO")]
        public string Cond_Unit_Iso {
            get {
                return this._Cond_Unit_Iso;
            }
            set {
                this._Cond_Unit_Iso = value;
            }
        }
        /// <summary>
        /// Cond_P_Unt is numeric while the neighbouring Cond_Unit is text; they are set separately
        /// and nothing checks that one is filled when the other is.
        /// </summary>
        [XmlElement("COND_P_UNT")]
        public decimal Cond_P_Unt {
            get {
                return this._Cond_P_Unt;
            }
            set {
                this._Cond_P_Unt = value;
            }
        }
        [XmlElement("APPLICATIO")]
        public string Applicatio {
            get {
                return this._Applicatio;
            }
            set {
                this._Applicatio = value;
            }
        }
        /// <summary>
        /// Conpricdat holds text only, so no date format is enforced before it is serialized.
        /// </summary>
        [XmlElement("CONPRICDAT")]
        public string Conpricdat {
            get {
                return this._Conpricdat;
            }
            set {
                this._Conpricdat = value;
            }
        }
        [XmlElement("CALCTYPCON")]
        public string Calctypcon {
            get {
                return this._Calctypcon;
            }
            set {
                this._Calctypcon = value;
            }
        }
        [XmlElement("CONBASEVAL")]
        public decimal Conbaseval {
            get {
                return this._Conbaseval;
            }
            set {
                this._Conbaseval = value;
            }
        }
        [XmlElement("CONEXCHRAT")]
        public decimal Conexchrat {
            get {
                return this._Conexchrat;
            }
            set {
                this._Conexchrat = value;
            }
        }
        /// <summary>
        /// Numconvert and Denominato are never combined by this class; each is its own decimal
        /// element and is written as 0 when unassigned.
        /// </summary>
        [XmlElement("NUMCONVERT")]
        public decimal Numconvert {
            get {
                return this._Numconvert;
            }
            set {
                this._Numconvert = value;
            }
        }
        [XmlElement("DENOMINATO")]
        public decimal Denominato {
            get {
                return this._Denominato;
            }
            set {
                this._Denominato = value;
            }
        }
        [XmlElement("CONDTYPE")]
        public string Condtype {
            get {
                return this._Condtype;
            }
            set {
                this._Condtype = value;
            }
        }
        [XmlElement("STAT_CON")]
        public string Stat_Con {
            get {
                return this._Stat_Con;
            }
            set {
                this._Stat_Con = value;
            }
        }
        [XmlElement("SCALETYPE")]
        public string Scaletype {
            get {
                return this._Scaletype;
            }
            set {
                this._Scaletype = value;
            }
        }
        [XmlElement("ACCRUALS")]
        public string Accruals {
            get {
                return this._Accruals;
            }
            set {
                this._Accruals = value;
            }
        }
        [XmlElement("CONINVOLST")]
        public string Coninvolst {
            get {
                return this._Coninvolst;
            }
            set {
                this._Coninvolst = value;
            }
        }
        [XmlElement("CONDORIGIN")]
        public string Condorigin {
            get {
                return this._Condorigin;
            }
            set {
                this._Condorigin = value;
            }
        }
        [XmlElement("GROUPCOND")]
        public string Groupcond {
            get {
                return this._Groupcond;
            }
            set {
                this._Groupcond = value;
            }
        }
        [XmlElement("COND_UPDAT")]
        public string Cond_Updat {
            get {
                return this._Cond_Updat;
            }
            set {
                this._Cond_Updat = value;
            }
        }
        [XmlElement("ACCESS_SEQ")]
        public string Access_Seq {
            get {
                return this._Access_Seq;
            }
            set {
                this._Access_Seq = value;
            }
        }
        /// <summary>
        /// Condcount differs from Cond_Count only by the underscore, yet each maps to its own field
        /// and element.
        /// </summary>
        [XmlElement("CONDCOUNT")]
        public string Condcount {
            get {
                return this._Condcount;
            }
            set {
                this._Condcount = value;
            }
        }
        [XmlElement("CONDCNTRL")]
        public string Condcntrl {
            get {
                return this._Condcntrl;
            }
            set {
                this._Condcntrl = value;
            }
        }
        [XmlElement("CONDISACTI")]
        public string Condisacti {
            get {
                return this._Condisacti;
            }
            set {
                this._Condisacti = value;
            }
        }
        [XmlElement("CONDCLASS")]
        public string Condclass {
            get {
                return this._Condclass;
            }
            set {
                this._Condclass = value;
            }
        }
        [XmlElement("FACTBASVAL")]
        public double Factbasval {
            get {
                return this._Factbasval;
            }
            set {
                this._Factbasval = value;
            }
        }
        /// <summary>
        /// Scalebasin is a string and Scalbasval below is a decimal; both element strings keep
        /// their exact spelling, since XmlSerializer requires an exact name match.
        /// </summary>
        [XmlElement("SCALEBASIN")]
        public string Scalebasin {
            get {
                return this._Scalebasin;
            }
            set {
                this._Scalebasin = value;
            }
        }
        [XmlElement("SCALBASVAL")]
        public decimal Scalbasval {
            get {
                return this._Scalbasval;
            }
            set {
                this._Scalbasval = value;
            }
        }
        [XmlElement("UNITMEASUR")]
        public string Unitmeasur {
            get {
                return this._Unitmeasur;
            }
            set {
                this._Unitmeasur = value;
            }
        }
        /// <summary>
        /// Unitmeasur_Iso, like every _Iso property here, is stored independently of its partner
        /// and is not derived from it.
        /// </summary>
        [XmlElement("UNITMEASUR_ISO")]
        public string Unitmeasur_Iso {
            get {
                return this._Unitmeasur_Iso;
            }
            set {
                this._Unitmeasur_Iso = value;
            }
        }
        [XmlElement("CURRENCKEY")]
        public string Currenckey {
            get {
                return this._Currenckey;
            }
            set {
                this._Currenckey = value;
            }
        }
        [XmlElement("CURRENCKEY_ISO")]
        public string Currenckey_Iso {
            get {
                return this._Currenckey_Iso;
            }
            set {
                this._Currenckey_Iso = value;
            }
        }
        [XmlElement("CONDINCOMP")]
        public string Condincomp {
            get {
                return this._Condincomp;
            }
            set {
                this._Condincomp = value;
            }
        }
        [XmlElement("CONDCONFIG")]
        public string Condconfig {
            get {
                return this._Condconfig;
            }
            set {
                this._Condconfig = value;
            }
        }
        [XmlElement("CONDCHAMAN")]
        public string Condchaman {
            get {
                return this._Condchaman;
            }
            set {
                this._Condchaman = value;
            }
        }
        /// <summary>
        /// Cond_No is separate from Condition_No at the top of the class, with its own field and
        /// COND_NO element.
        /// </summary>
        [XmlElement("COND_NO")]
        public string Cond_No {
            get {
                return this._Cond_No;
            }
            set {
                this._Cond_No = value;
            }
        }
        [XmlElement("CHANGE_ID")]
        public string Change_Id {
            get {
                return this._Change_Id;
            }
            set {
                this._Change_Id = value;
            }
        }
        /// <summary>
        /// Vendor_No is stored exactly as assigned; no trimming, padding or check happens here.
        /// </summary>
        [XmlElement("VENDOR_NO")]
        public string Vendor_No {
            get {
                return this._Vendor_No;
            }
            set {
                this._Vendor_No = value;
            }
        }
    }
}
