/*
 * Holds a single set of condition strings tagged with the ABAP name BAPIMEPOCONDX, each string
 * read and written as the XML element named in its property's attribute. The class does no work of
 * its own: every property just stores into and returns its private field, so whatever text, empty
 * string or null a caller assigns is what serialization sees. Those fields are also what runtime
 * serialization copies, because the class is marked [Serializable]. Rows are gathered in
 * BAPIMEPOCONDXTable, and the property and element names match BAPIMEPOCONDHEADERX one for one.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    /// <summary>
    /// Runtime serialization keys on the private field names, so a field rename invalidates
    /// previously serialized data while the XML, driven by the attribute strings, is unaffected.
    /// XmlSerializer needs a public parameterless constructor, which exists here only implicitly;
    /// declaring any other constructor removes it unless an empty one is added. With no Equals
    /// override, table lookups such as Contains and IndexOf find a row only by reference.
    /// </summary>
    [System.SerializableAttribute()]
    [BAPIInformationAttribute(ABAPName = "BAPIMEPOCONDX")]
    public class BAPIMEPOCONDX : ISAPType
    {

        /// <summary>
        /// Fields start null and change only through their setters; no initializer or constructor
        /// fills them, so every property reads null until assigned.
        /// </summary>
        private string _Condition_No;

        private string _Itm_Number;

        private string _Cond_St_No;

        /// <summary>
        /// The three fields ending in x are separate from _Condition_No, _Itm_Number and
        /// _Cond_St_No; nothing copies between a field and its x-ending neighbour.
        /// </summary>
        private string _Condition_Nox;

        private string _Itm_Numberx;

        private string _Cond_St_Nox;

        private string _Cond_Count;

        private string _Cond_Type;

        private string _Cond_Value;

        private string _Currency;

        /// <summary>
        /// In code, _Currency_Iso has no tie to _Currency, nor do _Cond_Unit_Iso, _Unitmeasur_Iso
        /// and _Currenckey_Iso to their unsuffixed partners: there is no derivation and no
        /// consistency check.
        /// </summary>
        private string _Currency_Iso;

        private string _Cond_Unit;

        private string _Cond_Unit_Iso;

        private string _Cond_P_Unt;

        private string _Applicatio;

        private string _Conpricdat;

        private string _Calctypcon;

        private string _Conbaseval;

        private string _Conexchrat;

        private string _Numconvert;

        private string _Denominato;

        /// <summary>
        /// _Condtype and _Cond_Type are two fields mapped to CONDTYPE and COND_TYPE; choosing the
        /// wrong one puts the value in the other element.
        /// </summary>
        private string _Condtype;

        private string _Stat_Con;

        private string _Scaletype;

        private string _Accruals;

        private string _Coninvolst;

        private string _Condorigin;

        private string _Groupcond;

        private string _Cond_Updat;

        private string _Access_Seq;

        /// <summary>
        /// _Condcount maps to CONDCOUNT and _Cond_Count to COND_COUNT; they share nothing but a
        /// similar name.
        /// </summary>
        private string _Condcount;

        private string _Condcntrl;

        private string _Condisacti;

        private string _Condclass;

        private string _Factbasval;

        /// <summary>
        /// _Scalebasin is spelled with Scale and _Scalbasval with Scal, matched by the element
        /// strings SCALEBASIN and SCALBASVAL; the XML depends only on those strings, so they must
        /// stay as written.
        /// </summary>
        private string _Scalebasin;

        private string _Scalbasval;

        private string _Unitmeasur;

        private string _Unitmeasur_Iso;

        private string _Currenckey;

        private string _Currenckey_Iso;

        private string _Condincomp;

        private string _Condconfig;

        private string _Condchaman;

        /// <summary>
        /// _Cond_No (element COND_NO) and _Condition_No (element CONDITION_NO) hold distinct
        /// values.
        /// </summary>
        private string _Cond_No;

        private string _Change_Id;

        private string _Vendor_No;
        /// <summary>
        /// Element names come from these attribute strings, each the property name upper-cased;
        /// XmlSerializer matches them case-sensitively on read, so changing a string changes the
        /// element name while renaming the property does not.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("CONDITION_NO")]
        public string Condition_No
        {
            // The getter returns the field directly, so null comes back for anything never set or
            // absent from incoming XML.
            get
            {
                return this._Condition_No;
            }
            // No checks on assignment: null, empty and arbitrarily long strings are all stored.
            set
            {
                this._Condition_No = value;
            }
        }

        /// <summary>
        /// Without IsNullable on the attribute, a null value produces no ITM_NUMBER element at all,
        /// while an empty string produces an empty one.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ITM_NUMBER")]
        public string Itm_Number
        {
            get
            {
                return this._Itm_Number;
            }
            set
            {
                this._Itm_Number = value;
            }
        }

        /// <summary>
        /// If COND_ST_NO is missing from XML being read, XmlSerializer never calls this setter and
        /// the value stays null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("COND_ST_NO")]
        public string Cond_St_No
        {
            get
            {
                return this._Cond_St_No;
            }
            set
            {
                this._Cond_St_No = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("CONDITION_NOX")]
        public string Condition_Nox
        {
            get
            {
                return this._Condition_Nox;
            }
            set
            {
                this._Condition_Nox = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("ITM_NUMBERX")]
        public string Itm_Numberx
        {
            get
            {
                return this._Itm_Numberx;
            }
            // Both accessors must stay public for XmlSerializer to include the property; without
            // the setter it would be left out of the XML.
            set
            {
                this._Itm_Numberx = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("COND_ST_NOX")]
        public string Cond_St_Nox
        {
            get
            {
                return this._Cond_St_Nox;
            }
            set
            {
                this._Cond_St_Nox = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("COND_COUNT")]
        public string Cond_Count
        {
            get
            {
                return this._Cond_Count;
            }
            set
            {
                this._Cond_Count = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("COND_TYPE")]
        public string Cond_Type
        {
            get
            {
                return this._Cond_Type;
            }
            set
            {
                this._Cond_Type = value;
            }
        }

        /// <summary>
        /// No parsing or formatting: COND_VALUE carries exactly the text the caller assigned.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("COND_VALUE")]
        public string Cond_Value
        {
            get
            {
                return this._Cond_Value;
            }
            set
            {
                this._Cond_Value = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("CURRENCY")]
        public string Currency
        {
            get
            {
                return this._Currency;
            }
            set
            {
                this._Currency = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("CURRENCY_ISO")]
        public string Currency_Iso
        {
            get
            {
                return this._Currency_Iso;
            }
            set
            {
                this._Currency_Iso = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("COND_UNIT")]
        public string Cond_Unit
        {
            get
            {
                return this._Cond_Unit;
            }
            set
            {
                this._Cond_Unit = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("COND_UNIT_ISO")]
        public string Cond_Unit_Iso
        {
            get
            {
                return this._Cond_Unit_Iso;
            }
            set
            {
                this._Cond_Unit_Iso = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("COND_P_UNT")]
        public string Cond_P_Unt
        {
            get
            {
                return this._Cond_P_Unt;
            }
            set
            {
                this._Cond_P_Unt = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("APPLICATIO")]
        public string Applicatio
        {
            get
            {
                return this._Applicatio;
            }
            set
            {
                this._Applicatio = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("CONPRICDAT")]
        public string Conpricdat
        {
            get
            {
                return this._Conpricdat;
            }
            set
            {
                this._Conpricdat = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("CALCTYPCON")]
        public string Calctypcon
        {
            get
            {
                return this._Calctypcon;
            }
            set
            {
                this._Calctypcon = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("CONBASEVAL")]
        public string Conbaseval
        {
            get
            {
                return this._Conbaseval;
            }
            set
            {
                this._Conbaseval = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("CONEXCHRAT")]
        public string Conexchrat
        {
            get
            {
                return this._Conexchrat;
            }
            set
            {
                this._Conexchrat = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("NUMCONVERT")]
        public string Numconvert
        {
            get
            {
                return this._Numconvert;
            }
            set
            {
                this._Numconvert = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("DENOMINATO")]
        public string Denominato
        {
            get
            {
                return this._Denominato;
            }
            set
            {
                this._Denominato = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("CONDTYPE")]
        public string Condtype
        {
            get
            {
                return this._Condtype;
            }
            set
            {
                this._Condtype = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("STAT_CON")]
        public string Stat_Con
        {
            get
            {
                return this._Stat_Con;
            }
            set
            {
                this._Stat_Con = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("SCALETYPE")]
        public string Scaletype
        {
            get
            {
                return this._Scaletype;
            }
            set
            {
                this._Scaletype = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("ACCRUALS")]
        public string Accruals
        {
            get
            {
                return this._Accruals;
            }
            set
            {
                this._Accruals = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("CONINVOLST")]
        public string Coninvolst
        {
            get
            {
                return this._Coninvolst;
            }
            set
            {
                this._Coninvolst = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("CONDORIGIN")]
        public string Condorigin
        {
            get
            {
                return this._Condorigin;
            }
            set
            {
                this._Condorigin = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("GROUPCOND")]
        public string Groupcond
        {
            get
            {
                return this._Groupcond;
            }
            set
            {
                this._Groupcond = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("COND_UPDAT")]
        public string Cond_Updat
        {
            get
            {
                return this._Cond_Updat;
            }
            set
            {
                this._Cond_Updat = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("ACCESS_SEQ")]
        public string Access_Seq
        {
            get
            {
                return this._Access_Seq;
            }
            set
            {
                this._Access_Seq = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("CONDCOUNT")]
        public string Condcount
        {
            get
            {
                // Plain unsynchronized field access; concurrent writers to one row need their own
                // locking.
                return this._Condcount;
            }
            set
            {
                this._Condcount = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("CONDCNTRL")]
        public string Condcntrl
        {
            get
            {
                return this._Condcntrl;
            }
            set
            {
                this._Condcntrl = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("CONDISACTI")]
        public string Condisacti
        {
            get
            {
                return this._Condisacti;
            }
            set
            {
                this._Condisacti = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("CONDCLASS")]
        public string Condclass
        {
            get
            {
                return this._Condclass;
            }
            set
            {
                this._Condclass = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("FACTBASVAL")]
        public string Factbasval
        {
            get
            {
                return this._Factbasval;
            }
            set
            {
                this._Factbasval = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("SCALEBASIN")]
        public string Scalebasin
        {
            get
            {
                return this._Scalebasin;
            }
            set
            {
                this._Scalebasin = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("SCALBASVAL")]
        public string Scalbasval
        {
            get
            {
                return this._Scalbasval;
            }
            set
            {
                this._Scalbasval = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("UNITMEASUR")]
        public string Unitmeasur
        {
            get
            {
                return this._Unitmeasur;
            }
            set
            {
                this._Unitmeasur = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("UNITMEASUR_ISO")]
        public string Unitmeasur_Iso
        {
            get
            {
                return this._Unitmeasur_Iso;
            }
            set
            {
                this._Unitmeasur_Iso = value;
            }
        }

        /// <summary>
        /// CURRENCKEY is a separate element from CURRENCY; setting either leaves the other as it
        /// was.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("CURRENCKEY")]
        public string Currenckey
        {
            get
            {
                return this._Currenckey;
            }
            set
            {
                this._Currenckey = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("CURRENCKEY_ISO")]
        public string Currenckey_Iso
        {
            get
            {
                return this._Currenckey_Iso;
            }
            set
            {
                this._Currenckey_Iso = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("CONDINCOMP")]
        public string Condincomp
        {
            get
            {
                return this._Condincomp;
            }
            set
            {
                this._Condincomp = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("CONDCONFIG")]
        public string Condconfig
        {
            get
            {
                return this._Condconfig;
            }
            set
            {
                this._Condconfig = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("CONDCHAMAN")]
        public string Condchaman
        {
            get
            {
                return this._Condchaman;
            }
            set
            {
                this._Condchaman = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("COND_NO")]
        public string Cond_No
        {
            get
            {
                return this._Cond_No;
            }
            set
            {
                this._Cond_No = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("CHANGE_ID")]
        public string Change_Id
        {
            get
            {
                return this._Change_Id;
            }
            set
            {
                this._Change_Id = value;
            }
        }

        /// <summary>
        /// Final mapped element; on read XmlSerializer ignores elements it cannot match to any of
        /// these names, so a misnamed element leaves its property null rather than raising an
        /// error.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("VENDOR_NO")]
        public string Vendor_No
        {
            get
            {
                return this._Vendor_No;
            }
            set
            {
                this._Vendor_No = value;
            }
        }
    }
}
