/*
 * Holds one BAPIESLL record as 75 private fields, each exposed by a public read-write property
 * that XmlSerializer maps to an upper-case, unqualified XML element. Every property passes its
 * value straight to or from its backing field, with no validation, conversion or side effect, so
 * what a caller sets is exactly what gets serialized. Most values are strings carried verbatim,
 * including the date and time columns. Nineteen numeric columns are decimals and Outl_Level is a
 * byte, which decides what XML text can be read back into them. The class is also marked
 * serializable, so runtime serialization works on the private fields rather than on the XML names.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Data Structure for BAPIESLL
    /// </summary>
    [System.SerializableAttribute()]
    [BAPIInformationAttribute(ABAPName="BAPIESLL")]
    public class BAPIESLL : ISAPType
    {
        /// <summary>
        /// No constructor is declared, so XmlSerializer creates instances through the implicit
        /// public parameterless one. Adding a constructor with parameters without also keeping a
        /// parameterless one stops XML reading. Nothing initialises these fields, so every string
        /// starts as null and every numeric field starts as zero.
        /// </summary>
        private string _Pckg_No;
        /// <summary>
        /// Under SerializableAttribute, runtime serialization records these private field names
        /// rather than the XML element names. Renaming a field therefore changes that stored form
        /// even though the XML output stays the same.
        /// </summary>
        private string _Line_No;
        private string _Ext_Line;
        /// <summary>
        /// A byte holds only whole numbers from 0 to 255. An OUTL_LEVEL value outside that range,
        /// negative or with a fraction cannot be read into it, and the field stays 0 when the
        /// element is absent.
        /// </summary>
        private byte _Outl_Level;
        private string _Outl_No;
        private string _Outl_Ind;
        private string _Subpckg_No;
        private string _Delete_Ind;
        private string _Service;
        private string _Serv_Type;
        private string _Edition;
        private string _Ssc_Item;
        private string _Ext_Serv;
        /// <summary>
        /// Decimal fields cannot be null, so a quantity or amount that was never set reads as 0 and
        /// is written as 0, indistinguishable from a real zero.
        /// </summary>
        private decimal _Quantity;
        private string _Base_Uom;
        private string _Uom_Iso;
        private decimal _Ovf_Tol;
        /// <summary>
        /// Ovf_Unlim is kept as a string next to the decimal Ovf_Tol, so the two are stored
        /// independently and nothing here checks one against the other.
        /// </summary>
        private string _Ovf_Unlim;
        private decimal _Price_Unit;
        private decimal _Gross_Val;
        private decimal _Net_Value;
        private string _From_Line;
        private string _To_Line;
        private string _Short_Text;
        private string _Distrib;
        private string _Pers_No;
        private string _Wagetype;
        private string _Pln_Pckg;
        private string _Pln_Line;
        private string _Con_Pckg;
        private string _Con_Line;
        private string _Tmp_Pckg;
        private string _Tmp_Line;
        private string _Ssc_Lim;
        private string _Limit_Line;
        private decimal _Actual_Qty;
        private decimal _Actual_Val;
        private decimal _Con_Value;
        private decimal _Con_Qty;
        private decimal _Target_Val;
        private decimal _Unpl_Val;
        private decimal _Unpl_Qty;
        private string _Basline_No;
        private string _Basic_Line;
        private string _Alternat;
        private string _Bidder;
        private string _Supp_Line;
        /// <summary>
        /// Open_Qty is declared as string, unlike the decimal quantity fields near it, so its XML
        /// text is kept exactly as received and no numeric parsing or range check applies to it.
        /// </summary>
        private string _Open_Qty;
        private string _Inform;
        private string _Blanket;
        private string _Eventual;
        private string _Tax_Code;
        private string _Taxjurcode;
        private string _Price_Chg;
        private string _Matl_Group;
        /// <summary>
        /// Nond_Itax is a decimal, so when read from XML it must be a valid XML decimal. An empty
        /// element, or text using a comma as the decimal separator, makes deserialization fail.
        /// </summary>
        private decimal _Nond_Itax;
        /// <summary>
        /// Date, Begintime and Endtime are strings, so no date or time parsing happens in this
        /// class. Whatever layout the source uses is stored and written back unchanged.
        /// </summary>
        private string _Date;
        private string _Begintime;
        private string _Endtime;
        private string _Extpers_No;
        private string _Formula;
        /// <summary>
        /// The five Form_Val fields are independent decimals. Formula is stored as text beside
        /// them, and nothing here evaluates it or ties these values to it.
        /// </summary>
        private decimal _Form_Val1;
        private decimal _Form_Val2;
        private decimal _Form_Val3;
        private decimal _Form_Val4;
        private decimal _Form_Val5;
        /// <summary>
        /// Userf1_Num is a string while Userf2_Num is a decimal. The first keeps any text verbatim,
        /// and the second must parse as a number when read from XML.
        /// </summary>
        private string _Userf1_Num;
        private decimal _Userf2_Num;
        private string _Userf1_Txt;
        private string _Userf2_Txt;
        private decimal _Gr_Price;
        private string _Hi_Line_No;
        private string _Extrefkey;
        /// <summary>
        /// Per_Sdate and Per_Edate are plain strings too. The class does not check that the first
        /// comes before the second or that either is a valid date.
        /// </summary>
        private string _Per_Sdate;
        private string _Per_Edate;

        /// <remarks/>
        [XmlElement("PCKG_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Pckg_No
        {
            // Every getter in this class returns its backing field as stored, with no computation.
            // Reading a property twice gives the same value until a setter runs.
            get
            {
                // When this is null, XmlSerializer leaves the PCKG_NO element out of the output
                // instead of writing an empty one, because the attribute does not set IsNullable.
                // An empty string, by contrast, is written as an empty element.
                return this._Pckg_No;
            }
            set
            {
                // Setters accept any string, including null and empty, and do no trimming, padding
                // or length check. Any field width the target structure expects is not enforced at
                // this point.
                this._Pckg_No = value;
            }
        }

        /// <remarks/>
        [XmlElement("LINE_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Line_No
        {
            // The XML element name comes from the attribute text, not the property name. Renaming
            // Line_No keeps LINE_NO in the XML, but changing the attribute text means documents
            // carrying LINE_NO no longer fill this property. Matching is case-sensitive, so an
            // element named line_no would not match.
            get
            {
                return this._Line_No;
            }
            set
            {
                this._Line_No = value;
            }
        }

        /// <remarks/>
        [XmlElement("EXT_LINE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ext_Line
        {
            // Form Unqualified makes XmlSerializer write and expect these child elements without a
            // namespace, even when the enclosing element carries one.
            get
            {
                return this._Ext_Line;
            }
            set
            {
                this._Ext_Line = value;
            }
        }

        /// <remarks/>
        [XmlElement("OUTL_LEVEL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public byte Outl_Level
        {
            // Returns the byte as stored. XmlSerializer writes it as a plain integer such as 3,
            // and on reading, a value like 256 or -1 fails instead of wrapping.
            get
            {
                return this._Outl_Level;
            }
            set
            {
                // Any byte is accepted, so a caller holding an int must cast it. In an unchecked
                // context, a cast of 300 to byte wraps to 44 before it ever reaches this setter.
                this._Outl_Level = value;
            }
        }

        /// <remarks/>
        [XmlElement("OUTL_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Outl_No
        {
            get
            {
                return this._Outl_No;
            }
            set
            {
                this._Outl_No = value;
            }
        }

        /// <remarks/>
        [XmlElement("OUTL_IND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Outl_Ind
        {
            get
            {
                return this._Outl_Ind;
            }
            set
            {
                this._Outl_Ind = value;
            }
        }

        /// <remarks/>
        [XmlElement("SUBPCKG_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Subpckg_No
        {
            get
            {
                return this._Subpckg_No;
            }
            set
            {
                this._Subpckg_No = value;
            }
        }

        /// <remarks/>
        [XmlElement("DELETE_IND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Delete_Ind
        {
            get
            {
                return this._Delete_Ind;
            }
            set
            {
                this._Delete_Ind = value;
            }
        }

        /// <remarks/>
        [XmlElement("SERVICE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Service
        {
            get
            {
                return this._Service;
            }
            set
            {
                this._Service = value;
            }
        }

        /// <remarks/>
        [XmlElement("SERV_TYPE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Serv_Type
        {
            get
            {
                return this._Serv_Type;
            }
            set
            {
                this._Serv_Type = value;
            }
        }

        /// <remarks/>
        [XmlElement("EDITION", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Edition
        {
            get
            {
                return this._Edition;
            }
            set
            {
                this._Edition = value;
            }
        }

        /// <remarks/>
        [XmlElement("SSC_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ssc_Item
        {
            get
            {
                return this._Ssc_Item;
            }
            set
            {
                this._Ssc_Item = value;
            }
        }

        /// <remarks/>
        [XmlElement("EXT_SERV", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ext_Serv
        {
            get
            {
                return this._Ext_Serv;
            }
            set
            {
                this._Ext_Serv = value;
            }
        }

        /// <remarks/>
        [XmlElement("QUANTITY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Quantity
        {
            // XmlSerializer writes decimals in invariant form through XmlConvert, so 1234.5
            // becomes 1234.5 whatever the current culture, and reading expects the same form. An
            // empty QUANTITY element cannot be converted and makes deserialization throw.
            get
            {
                return this._Quantity;
            }
            set
            {
                // A negative quantity is stored as given. This setter does not check sign or
                // scale.
                this._Quantity = value;
            }
        }

        /// <remarks/>
        [XmlElement("BASE_UOM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Base_Uom
        {
            get
            {
                return this._Base_Uom;
            }
            set
            {
                this._Base_Uom = value;
            }
        }

        /// <remarks/>
        [XmlElement("UOM_ISO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Uom_Iso
        {
            get
            {
                return this._Uom_Iso;
            }
            set
            {
                this._Uom_Iso = value;
            }
        }

        /// <remarks/>
        [XmlElement("OVF_TOL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Ovf_Tol
        {
            get
            {
                return this._Ovf_Tol;
            }
            set
            {
                // Ovf_Tol accepts any decimal, including negative values, because this class keeps
                // no range for it.
                this._Ovf_Tol = value;
            }
        }

        /// <remarks/>
        [XmlElement("OVF_UNLIM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ovf_Unlim
        {
            get
            {
                return this._Ovf_Unlim;
            }
            set
            {
                this._Ovf_Unlim = value;
            }
        }

        /// <remarks/>
        [XmlElement("PRICE_UNIT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Price_Unit
        {
            get
            {
                // Price_Unit is returned as stored and is never used as a divisor in this class,
                // so a zero value causes no error here.
                return this._Price_Unit;
            }
            set
            {
                this._Price_Unit = value;
            }
        }

        /// <remarks/>
        [XmlElement("GROSS_VAL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Gross_Val
        {
            get
            {
                return this._Gross_Val;
            }
            set
            {
                this._Gross_Val = value;
            }
        }

        /// <remarks/>
        [XmlElement("NET_VALUE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Net_Value
        {
            // Net_Value is not calculated from Gross_Val, Price_Unit or Quantity; each is read and
            // written on its own. Code that changes one of them must update the related values
            // itself.
            get
            {
                return this._Net_Value;
            }
            set
            {
                this._Net_Value = value;
            }
        }

        /// <remarks/>
        [XmlElement("FROM_LINE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string From_Line
        {
            get
            {
                return this._From_Line;
            }
            set
            {
                // From_Line and To_Line are separate strings. Nothing orders them or checks that
                // both are set together.
                this._From_Line = value;
            }
        }

        /// <remarks/>
        [XmlElement("TO_LINE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string To_Line
        {
            get
            {
                return this._To_Line;
            }
            set
            {
                this._To_Line = value;
            }
        }

        /// <remarks/>
        [XmlElement("SHORT_TEXT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Short_Text
        {
            get
            {
                return this._Short_Text;
            }
            set
            {
                this._Short_Text = value;
            }
        }

        /// <remarks/>
        [XmlElement("DISTRIB", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Distrib
        {
            get
            {
                return this._Distrib;
            }
            set
            {
                this._Distrib = value;
            }
        }

        /// <remarks/>
        [XmlElement("PERS_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Pers_No
        {
            get
            {
                return this._Pers_No;
            }
            set
            {
                this._Pers_No = value;
            }
        }

        /// <remarks/>
        [XmlElement("WAGETYPE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Wagetype
        {
            get
            {
                return this._Wagetype;
            }
            set
            {
                this._Wagetype = value;
            }
        }

        /// <remarks/>
        [XmlElement("PLN_PCKG", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Pln_Pckg
        {
            get
            {
                return this._Pln_Pckg;
            }
            set
            {
                this._Pln_Pckg = value;
            }
        }

        /// <remarks/>
        [XmlElement("PLN_LINE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Pln_Line
        {
            get
            {
                return this._Pln_Line;
            }
            set
            {
                this._Pln_Line = value;
            }
        }

        /// <remarks/>
        [XmlElement("CON_PCKG", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Con_Pckg
        {
            get
            {
                return this._Con_Pckg;
            }
            set
            {
                this._Con_Pckg = value;
            }
        }

        /// <remarks/>
        [XmlElement("CON_LINE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Con_Line
        {
            get
            {
                return this._Con_Line;
            }
            set
            {
                this._Con_Line = value;
            }
        }

        /// <remarks/>
        [XmlElement("TMP_PCKG", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Tmp_Pckg
        {
            get
            {
                return this._Tmp_Pckg;
            }
            set
            {
                this._Tmp_Pckg = value;
            }
        }

        /// <remarks/>
        [XmlElement("TMP_LINE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Tmp_Line
        {
            get
            {
                return this._Tmp_Line;
            }
            set
            {
                this._Tmp_Line = value;
            }
        }

        /// <remarks/>
        [XmlElement("SSC_LIM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ssc_Lim
        {
            get
            {
                return this._Ssc_Lim;
            }
            set
            {
                this._Ssc_Lim = value;
            }
        }

        /// <remarks/>
        [XmlElement("LIMIT_LINE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Limit_Line
        {
            get
            {
                return this._Limit_Line;
            }
            set
            {
                this._Limit_Line = value;
            }
        }

        /// <remarks/>
        [XmlElement("ACTUAL_QTY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Actual_Qty
        {
            // Actual_Qty, Actual_Val, Con_Value, Con_Qty, Target_Val, Unpl_Val and Unpl_Qty are
            // plain decimals with no relation enforced among them. For example, setting Actual_Val
            // above Target_Val is accepted without complaint.
            get
            {
                return this._Actual_Qty;
            }
            set
            {
                this._Actual_Qty = value;
            }
        }

        /// <remarks/>
        [XmlElement("ACTUAL_VAL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Actual_Val
        {
            get
            {
                return this._Actual_Val;
            }
            set
            {
                this._Actual_Val = value;
            }
        }

        /// <remarks/>
        [XmlElement("CON_VALUE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Con_Value
        {
            get
            {
                return this._Con_Value;
            }
            set
            {
                this._Con_Value = value;
            }
        }

        /// <remarks/>
        [XmlElement("CON_QTY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Con_Qty
        {
            get
            {
                return this._Con_Qty;
            }
            set
            {
                this._Con_Qty = value;
            }
        }

        /// <remarks/>
        [XmlElement("TARGET_VAL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Target_Val
        {
            get
            {
                return this._Target_Val;
            }
            set
            {
                this._Target_Val = value;
            }
        }

        /// <remarks/>
        [XmlElement("UNPL_VAL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Unpl_Val
        {
            get
            {
                return this._Unpl_Val;
            }
            set
            {
                this._Unpl_Val = value;
            }
        }

        /// <remarks/>
        [XmlElement("UNPL_QTY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Unpl_Qty
        {
            get
            {
                return this._Unpl_Qty;
            }
            set
            {
                this._Unpl_Qty = value;
            }
        }

        /// <remarks/>
        [XmlElement("BASLINE_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Basline_No
        {
            get
            {
                return this._Basline_No;
            }
            set
            {
                this._Basline_No = value;
            }
        }

        /// <remarks/>
        [XmlElement("BASIC_LINE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Basic_Line
        {
            get
            {
                return this._Basic_Line;
            }
            set
            {
                this._Basic_Line = value;
            }
        }

        /// <remarks/>
        [XmlElement("ALTERNAT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Alternat
        {
            get
            {
                return this._Alternat;
            }
            set
            {
                this._Alternat = value;
            }
        }

        /// <remarks/>
        [XmlElement("BIDDER", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Bidder
        {
            get
            {
                return this._Bidder;
            }
            set
            {
                this._Bidder = value;
            }
        }

        /// <remarks/>
        [XmlElement("SUPP_LINE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Supp_Line
        {
            get
            {
                return this._Supp_Line;
            }
            set
            {
                this._Supp_Line = value;
            }
        }

        /// <remarks/>
        [XmlElement("OPEN_QTY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Open_Qty
        {
            // Returns text, so a caller wanting a number must parse Open_Qty itself and handle an
            // empty or null value. The decimal reading rules of the neighbouring quantity
            // properties do not apply to it.
            get
            {
                return this._Open_Qty;
            }
            set
            {
                this._Open_Qty = value;
            }
        }

        /// <remarks/>
        [XmlElement("INFORM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Inform
        {
            get
            {
                return this._Inform;
            }
            set
            {
                this._Inform = value;
            }
        }

        /// <remarks/>
        [XmlElement("BLANKET", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Blanket
        {
            get
            {
                return this._Blanket;
            }
            set
            {
                this._Blanket = value;
            }
        }

        /// <remarks/>
        [XmlElement("EVENTUAL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Eventual
        {
            get
            {
                return this._Eventual;
            }
            set
            {
                this._Eventual = value;
            }
        }

        /// <remarks/>
        [XmlElement("TAX_CODE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Tax_Code
        {
            get
            {
                return this._Tax_Code;
            }
            set
            {
                this._Tax_Code = value;
            }
        }

        /// <remarks/>
        [XmlElement("TAXJURCODE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Taxjurcode
        {
            get
            {
                return this._Taxjurcode;
            }
            set
            {
                this._Taxjurcode = value;
            }
        }

        /// <remarks/>
        [XmlElement("PRICE_CHG", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Price_Chg
        {
            get
            {
                return this._Price_Chg;
            }
            set
            {
                this._Price_Chg = value;
            }
        }

        /// <remarks/>
        [XmlElement("MATL_GROUP", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Matl_Group
        {
            get
            {
                return this._Matl_Group;
            }
            set
            {
                this._Matl_Group = value;
            }
        }

        /// <remarks/>
        [XmlElement("NOND_ITAX", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Nond_Itax
        {
            get
            {
                return this._Nond_Itax;
            }
            set
            {
                this._Nond_Itax = value;
            }
        }

        /// <remarks/>
        [XmlElement("DATE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Date
        {
            // Returns the date text as stored. A caller building it from a DateTime chooses the
            // layout, and a malformed value is not caught here or by XmlSerializer, which treats
            // it as any other string.
            get
            {
                return this._Date;
            }
            set
            {
                this._Date = value;
            }
        }

        /// <remarks/>
        [XmlElement("BEGINTIME", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Begintime
        {
            // Begintime and Endtime are independent strings. Nothing compares them, so an end
            // before a start is kept as given.
            get
            {
                return this._Begintime;
            }
            set
            {
                this._Begintime = value;
            }
        }

        /// <remarks/>
        [XmlElement("ENDTIME", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Endtime
        {
            get
            {
                return this._Endtime;
            }
            set
            {
                this._Endtime = value;
            }
        }

        /// <remarks/>
        [XmlElement("EXTPERS_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Extpers_No
        {
            get
            {
                return this._Extpers_No;
            }
            set
            {
                this._Extpers_No = value;
            }
        }

        /// <remarks/>
        [XmlElement("FORMULA", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Formula
        {
            get
            {
                return this._Formula;
            }
            set
            {
                this._Formula = value;
            }
        }

        /// <remarks/>
        [XmlElement("FORM_VAL1", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Form_Val1
        {
            // Like every decimal property here, Form_Val1 always appears in serialized XML and is
            // written as 0 when unset. Nothing in this class, such as a DefaultValue attribute or
            // a matching Specified member, tells XmlSerializer to leave it out.
            get
            {
                return this._Form_Val1;
            }
            set
            {
                this._Form_Val1 = value;
            }
        }

        /// <remarks/>
        [XmlElement("FORM_VAL2", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Form_Val2
        {
            get
            {
                return this._Form_Val2;
            }
            set
            {
                this._Form_Val2 = value;
            }
        }

        /// <remarks/>
        [XmlElement("FORM_VAL3", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Form_Val3
        {
            get
            {
                return this._Form_Val3;
            }
            set
            {
                this._Form_Val3 = value;
            }
        }

        /// <remarks/>
        [XmlElement("FORM_VAL4", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Form_Val4
        {
            get
            {
                return this._Form_Val4;
            }
            set
            {
                this._Form_Val4 = value;
            }
        }

        /// <remarks/>
        [XmlElement("FORM_VAL5", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Form_Val5
        {
            get
            {
                return this._Form_Val5;
            }
            set
            {
                this._Form_Val5 = value;
            }
        }

        /// <remarks/>
        [XmlElement("USERF1_NUM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Userf1_Num
        {
            get
            {
                // Userf1_Num is returned as text, so a value such as 0012 keeps its leading zeros.
                // Userf2_Num below would hold the same input as the number 12.
                return this._Userf1_Num;
            }
            set
            {
                this._Userf1_Num = value;
            }
        }

        /// <remarks/>
        [XmlElement("USERF2_NUM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Userf2_Num
        {
            get
            {
                // Reading a USERF2_NUM element like 12.50 yields a decimal that keeps its scale,
                // so it is written back as 12.50 rather than 12.5.
                return this._Userf2_Num;
            }
            set
            {
                this._Userf2_Num = value;
            }
        }

        /// <remarks/>
        [XmlElement("USERF1_TXT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Userf1_Txt
        {
            get
            {
                return this._Userf1_Txt;
            }
            set
            {
                this._Userf1_Txt = value;
            }
        }

        /// <remarks/>
        [XmlElement("USERF2_TXT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Userf2_Txt
        {
            get
            {
                return this._Userf2_Txt;
            }
            set
            {
                this._Userf2_Txt = value;
            }
        }

        /// <remarks/>
        [XmlElement("GR_PRICE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Gr_Price
        {
            get
            {
                return this._Gr_Price;
            }
            set
            {
                this._Gr_Price = value;
            }
        }

        /// <remarks/>
        [XmlElement("HI_LINE_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Hi_Line_No
        {
            get
            {
                // Hi_Line_No is stored as a string and is not checked against Line_No or any other
                // line value in this object.
                return this._Hi_Line_No;
            }
            set
            {
                this._Hi_Line_No = value;
            }
        }

        /// <remarks/>
        [XmlElement("EXTREFKEY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Extrefkey
        {
            get
            {
                return this._Extrefkey;
            }
            set
            {
                this._Extrefkey = value;
            }
        }

        /// <remarks/>
        [XmlElement("PER_SDATE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Per_Sdate
        {
            get
            {
                // Returns the stored start text. Like every other string property, it is written
                // as its own element and omitted from the XML when null.
                return this._Per_Sdate;
            }
            set
            {
                this._Per_Sdate = value;
            }
        }

        /// <remarks/>
        [XmlElement("PER_EDATE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Per_Edate
        {
            get
            {
                return this._Per_Edate;
            }
            set
            {
                // As with every setter in this class, assignment replaces the value without
                // raising any event or side effect. Other code holding this instance sees the
                // change only when it next reads the property.
                this._Per_Edate = value;
            }
        }
    }
}
