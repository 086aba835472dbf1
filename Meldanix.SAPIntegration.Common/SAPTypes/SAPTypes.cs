/*
 * Defines .NET classes that mirror SAP structures by ABAP name, for use as data holders when
 * moving records to and from SAP. Each structure class keeps one private field per value and
 * exposes it through a plain property. Each property carries a fixed XML element name, so
 * XmlSerializer output follows the ABAP field names and not the C# ones. The two table classes are
 * typed lists of their row classes built on CollectionBase. A table also reports its row type and
 * can create an empty row for callers that do not know the row class at compile time.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    #region BAPIACHE03
    /// <summary>
    /// Every value in BAPIACHE03 is a string, and nothing in the class checks length, format or
    /// content. Whatever a caller assigns is what gets serialized.
    /// </summary>
    [System.Serializable()]
    [BAPIInformationAttribute(ABAPName = "BAPIACHE03")]
    public class BAPIACHE03 : ISAPType
    {
        #region Private Fields
        /// <summary>
        /// Each backing field is read and written only by its property. Reference-type fields stay
        /// null until assigned. Binary serialization under [Serializable] stores these private
        /// fields by name, so renaming a field breaks data serialized earlier even though the XML
        /// shape stays the same.
        /// </summary>
        private string _Obj_Type;
        private string _Obj_Key;
        private string _Obj_Sys;
        private string _Username;
        private string _Header_Txt;
        private string _Obj_Key_R;
        private string _Comp_Code;
        private string _Ac_Doc_No;
        private string _Fisc_Year;
        private string _Doc_Date;
        private string _Pstng_Date;
        private string _Trans_Date;
        private string _Fis_Period;
        private string _Doc_Type;
        private string _Ref_Doc_No;
        private string _Compo_Acc;
        private string _Reason_Rev;
        private string _Ref_Doc_No_Long;
        private string _Acc_Principle;
        #endregion

        #region Properties
        /// <summary>
        /// The XML element name is fixed in the attribute, so renaming the property does not change
        /// the XML, while editing the string does. Unqualified form writes the element without a
        /// namespace prefix. XmlSerializer leaves out the element entirely when the string is null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("OBJ_TYPE", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Obj_Type
        {
            get { return _Obj_Type; }
            set { _Obj_Type = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("OBJ_KEY", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Obj_Key
        {
            get { return _Obj_Key; }
            set { _Obj_Key = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("OBJ_SYS", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Obj_Sys
        {
            get { return _Obj_Sys; }
            set { _Obj_Sys = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("USERNAME", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Username
        {
            get { return _Username; }
            set { _Username = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("HEADER_TXT", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Header_Txt
        {
            get { return _Header_Txt; }
            set { _Header_Txt = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("OBJ_KEY_R", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Obj_Key_R
        {
            get { return _Obj_Key_R; }
            set { _Obj_Key_R = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("COMP_CODE", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Comp_Code
        {
            get { return _Comp_Code; }
            set { _Comp_Code = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("AC_DOC_NO", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ac_Doc_No
        {
            get { return _Ac_Doc_No; }
            set { _Ac_Doc_No = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("FISC_YEAR", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Fisc_Year
        {
            get { return _Fisc_Year; }
            set { _Fisc_Year = value; }
        }

        /// <summary>
        /// Doc_Date, Pstng_Date and Trans_Date are plain strings. No date parsing or format check
        /// happens here, so the caller must supply the exact text the receiving side expects.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("DOC_DATE", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Doc_Date
        {
            get { return _Doc_Date; }
            set { _Doc_Date = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("PSTNG_DATE", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Pstng_Date
        {
            get { return _Pstng_Date; }
            set { _Pstng_Date = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("TRANS_DATE", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Trans_Date
        {
            get { return _Trans_Date; }
            set { _Trans_Date = value; }
        }

        /// <summary>
        /// Fis_Period and Fisc_Year are strings, so no numeric range is enforced. For example, "13"
        /// and "013" are kept as two different values.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("FIS_PERIOD", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Fis_Period
        {
            get { return _Fis_Period; }
            set { _Fis_Period = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("DOC_TYPE", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Doc_Type
        {
            get { return _Doc_Type; }
            set { _Doc_Type = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("REF_DOC_NO", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ref_Doc_No
        {
            get { return _Ref_Doc_No; }
            set { _Ref_Doc_No = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("COMPO_ACC", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Compo_Acc
        {
            get { return _Compo_Acc; }
            set { _Compo_Acc = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("REASON_REV", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Reason_Rev
        {
            get { return _Reason_Rev; }
            set { _Reason_Rev = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("REF_DOC_NO_LONG", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ref_Doc_No_Long
        {
            get { return _Ref_Doc_No_Long; }
            set { _Ref_Doc_No_Long = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("ACC_PRINCIPLE", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Acc_Principle
        {
            get { return _Acc_Principle; }
            set { _Acc_Principle = value; }
        }

        #endregion
    }
    #endregion

    #region BAPIACKECR
    /// <summary>
    /// BAPIACKECR is a row type with three string values. It is used on its own and as the element
    /// of BAPIACKECRTable.
    /// </summary>
    [System.Serializable()]
    [BAPIInformationAttribute(ABAPName = "BAPIACKECR")]
    public class BAPIACKECR : ISAPType
    {
        #region Private Fields
        /// <summary>
        /// These fields back the properties below one-to-one and are null until set.
        /// </summary>
        private string _Itemno_Acc;
        private string _Fieldname;
        private string _Character;
        #endregion

        #region Properties
        /// <summary>
        /// Itemno_Acc is text, not a number, so no padding or trimming is applied. For example,
        /// "0000000001" and "1" remain different values when matched against other rows.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ITEMNO_ACC", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Itemno_Acc
        {
            get { return _Itemno_Acc; }
            set { _Itemno_Acc = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("FIELDNAME", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Fieldname
        {
            get { return _Fieldname; }
            set { _Fieldname = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("CHARACTER", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Character
        {
            get { return _Character; }
            set { _Character = value; }
        }

        #endregion
    }
    #endregion

    #region BAPIACKECRTable
    /// <summary>
    /// The table carries the same ABAPName as its row class. What marks it as a table is the
    /// CollectionBase base class, which stores the rows in an internal ArrayList in insertion
    /// order.
    /// </summary>
    [System.Serializable()]
    [BAPIInformationAttribute(ABAPName = "BAPIACKECR")]
    public class BAPIACKECRTable : System.Collections.CollectionBase, ISAPType
    {
        #region Public Methods
        /// <summary>
        /// Returns the row class so code holding only the table can learn what each element is.
        /// This must stay in step with CreateNewRow and with the cast in the indexer.
        /// </summary>
        public System.Type GetElementType()
        {
            return typeof(BAPIACKECR);
        }

        /// <summary>
        /// Builds a new empty row but does not add it. The caller must still pass it to Add or
        /// Insert, and the object return type means the caller casts it to BAPIACKECR.
        /// </summary>
        public object CreateNewRow()
        {
            return new BAPIACKECR();
        }
        #endregion

        #region Array Access Methods
        /// <summary>
        /// The index runs from 0 to Count-1, and CollectionBase throws ArgumentOutOfRangeException
        /// outside that range. Setting null throws ArgumentNullException from CollectionBase's
        /// validation.
        /// </summary>
        public BAPIACKECR this[int index]
        {
            get
            {
                // The cast throws InvalidCastException if an object of another type was stored
                // through the untyped IList interface that CollectionBase also exposes.
                return (BAPIACKECR)(List[index]);
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// Returns the position of the new row. For example, the first Add on an empty table
        /// returns 0 and the next returns 1. Adding null throws ArgumentNullException.
        /// </summary>
        public int Add(BAPIACKECR value)
        {
            return (List.Add(value));
        }

        /// <summary>
        /// The index may equal Count, in which case the row is appended. Rows at and after the
        /// index shift up by one.
        /// </summary>
        public void Insert(int index, BAPIACKECR value)
        {
            List.Insert(index, value);
        }

        /// <summary>
        /// BAPIACKECR does not override Equals, so matching is by reference. A different object
        /// with identical values returns -1.
        /// </summary>
        public int IndexOf(BAPIACKECR value)
        {
            return (List.IndexOf(value));
        }

        /// <summary>
        /// This is a reference match, as in IndexOf. A copy with the same field values is not
        /// found.
        /// </summary>
        public bool Contains(BAPIACKECR value)
        {
            return (List.Contains(value));
        }

        /// <summary>
        /// Removes only the first occurrence of that exact object. CollectionBase throws
        /// ArgumentException if the object is not in the table.
        /// </summary>
        public void Remove(BAPIACKECR value)
        {
            List.Remove(value);
        }

        /// <summary>
        /// The array needs room for Count elements starting at index, or the copy throws. Only
        /// references are copied, so editing a row through the array also changes the row in the
        /// table.
        /// </summary>
        public void CopyTo(BAPIACKECR[] array, int index)
        {
            List.CopyTo(array, index);
        }
        #endregion
    }
    #endregion

    #region BAPIACKEVA
    /// <summary>
    /// BAPIACKEVA mixes string values with two decimal values.
    /// </summary>
    [System.Serializable()]
    [BAPIInformationAttribute(ABAPName = "BAPIACKEVA")]
    public class BAPIACKEVA : ISAPType
    {
        #region Private Fields
        private string _Itemno_Acc;
        private string _Fieldname;
        private string _Curr_Type;
        private string _Currency;
        private string _Currency_Iso;
        /// <summary>
        /// A decimal field defaults to 0 instead of null, so an amount that was never set cannot be
        /// told apart from a real zero.
        /// </summary>
        private decimal _Amt_Valcom;
        private string _Base_Uom;
        private string _Base_Uom_Iso;
        /// <summary>
        /// The same default of 0 applies to this quantity value.
        /// </summary>
        private decimal _Qua_Valcom;
        #endregion

        #region Properties
        [System.Xml.Serialization.XmlElementAttribute("ITEMNO_ACC", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Itemno_Acc
        {
            get { return _Itemno_Acc; }
            set { _Itemno_Acc = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("FIELDNAME", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Fieldname
        {
            get { return _Fieldname; }
            set { _Fieldname = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("CURR_TYPE", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Curr_Type
        {
            get { return _Curr_Type; }
            set { _Curr_Type = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("CURRENCY", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Currency
        {
            get { return _Currency; }
            set { _Currency = value; }
        }

        /// <summary>
        /// Currency and Currency_Iso are stored separately. Setting one does not fill in or check
        /// the other.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("CURRENCY_ISO", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Currency_Iso
        {
            get { return _Currency_Iso; }
            set { _Currency_Iso = value; }
        }

        /// <summary>
        /// XmlSerializer always writes a decimal element. An unset Amt_Valcom is sent as 0 and is
        /// not left out the way a null string would be.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("AMT_VALCOM", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Amt_Valcom
        {
            get { return _Amt_Valcom; }
            set { _Amt_Valcom = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("BASE_UOM", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Base_Uom
        {
            get { return _Base_Uom; }
            set { _Base_Uom = value; }
        }

        /// <summary>
        /// Base_Uom and Base_Uom_Iso are likewise independent, with no mapping between them here.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("BASE_UOM_ISO", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Base_Uom_Iso
        {
            get { return _Base_Uom_Iso; }
            set { _Base_Uom_Iso = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("QUA_VALCOM", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Qua_Valcom
        {
            // This value is emitted as 0 when unset, for the same reason as Amt_Valcom.
            get { return _Qua_Valcom; }
            set { _Qua_Valcom = value; }
        }

        #endregion
    }
    #endregion

    #region BAPIACKEVATable
    /// <summary>
    /// BAPIACKEVATable follows the same pattern as BAPIACKECRTable, with BAPIACKEVA as the row type
    /// and the same ABAPName as that row.
    /// </summary>
    [System.Serializable()]
    [BAPIInformationAttribute(ABAPName = "BAPIACKEVA")]
    public class BAPIACKEVATable : System.Collections.CollectionBase, ISAPType
    {
        #region Public Methods
        public System.Type GetElementType()
        {
            // This must match the type created by CreateNewRow and cast in the indexer below.
            return typeof(BAPIACKEVA);
        }

        public object CreateNewRow()
        {
            // Numeric values on the new row start at 0 and strings start at null.
            return new BAPIACKEVA();
        }
        #endregion

        #region Array Access Methods
        public BAPIACKEVA this[int index]
        {
            get
            {
                // An object of another type stored through the untyped IList interface makes this
                // cast throw.
                return (BAPIACKEVA)(List[index]);
            }
            set
            {
                List[index] = value;
            }
        }

        public int Add(BAPIACKEVA value)
        {
            // Returns the zero-based position of the added row. A null row is rejected by
            // CollectionBase.
            return (List.Add(value));
        }

        public void Insert(int index, BAPIACKEVA value)
        {
            // Valid indexes run from 0 to Count inclusive. Later rows shift up by one.
            List.Insert(index, value);
        }

        public int IndexOf(BAPIACKEVA value)
        {
            // Matching is by reference because BAPIACKEVA keeps the default Equals.
            return (List.IndexOf(value));
        }

        public bool Contains(BAPIACKEVA value)
        {
            // Only the same instance counts, not a row with equal values.
            return (List.Contains(value));
        }

        public void Remove(BAPIACKEVA value)
        {
            // A row that is not in the table makes CollectionBase throw ArgumentException.
            List.Remove(value);
        }

        public void CopyTo(BAPIACKEVA[] array, int index)
        {
            // Row references are shared between the array and the table, not duplicated.
            List.CopyTo(array, index);
        }
        #endregion
    }
    #endregion

    #region BAPIACPA00
    /// <summary>
    /// BAPIACPA00 holds 25 string values and has no numeric fields. Every unset value is null and
    /// is left out of XML output.
    /// </summary>
    [System.Serializable()]
    [BAPIInformationAttribute(ABAPName = "BAPIACPA00")]
    public class BAPIACPA00 : ISAPType
    {
        #region Private Fields
        /// <summary>
        /// Each field is exposed only through the property of the matching name below.
        /// </summary>
        private string _Name;
        private string _Name_2;
        private string _Name_3;
        private string _Name_4;
        private string _Postl_Code;
        private string _City;
        private string _Country;
        private string _Country_Iso;
        private string _Street;
        private string _Po_Box;
        private string _Pobx_Pcd;
        private string _Pobk_Curac;
        private string _Bank_Acct;
        private string _Bank_No;
        private string _Bank_Ctry;
        private string _Bank_Ctry_Iso;
        private string _Tax_No_1;
        private string _Tax_No_2;
        private string _Tax;
        private string _Equal_Tax;
        private string _Region;
        private string _Ctrl_Key;
        private string _Instr_Key;
        private string _Dme_Ind;
        private string _Langu_Iso;
        #endregion

        #region Properties
        [System.Xml.Serialization.XmlElementAttribute("NAME", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        /// <summary>
        /// Name, Name_2, Name_3 and Name_4 are separate values. Nothing here splits long text
        /// across them or joins them back together.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("NAME_2", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name_2
        {
            get { return _Name_2; }
            set { _Name_2 = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("NAME_3", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name_3
        {
            get { return _Name_3; }
            set { _Name_3 = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("NAME_4", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Name_4
        {
            get { return _Name_4; }
            set { _Name_4 = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("POSTL_CODE", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Postl_Code
        {
            get { return _Postl_Code; }
            set { _Postl_Code = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("CITY", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string City
        {
            get { return _City; }
            set { _City = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("COUNTRY", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Country
        {
            get { return _Country; }
            set { _Country = value; }
        }

        /// <summary>
        /// Country and Country_Iso are not kept consistent by this class. Both must be set by the
        /// caller if both are needed.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("COUNTRY_ISO", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Country_Iso
        {
            get { return _Country_Iso; }
            set { _Country_Iso = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("STREET", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Street
        {
            get { return _Street; }
            set { _Street = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("PO_BOX", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Po_Box
        {
            get { return _Po_Box; }
            set { _Po_Box = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("POBX_PCD", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Pobx_Pcd
        {
            get { return _Pobx_Pcd; }
            set { _Pobx_Pcd = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("POBK_CURAC", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Pobk_Curac
        {
            get { return _Pobk_Curac; }
            set { _Pobk_Curac = value; }
        }

        /// <summary>
        /// Bank_Acct and Bank_No are strings, so leading zeros and separators are kept exactly as
        /// given.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("BANK_ACCT", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Bank_Acct
        {
            get { return _Bank_Acct; }
            set { _Bank_Acct = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("BANK_NO", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Bank_No
        {
            get { return _Bank_No; }
            set { _Bank_No = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("BANK_CTRY", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Bank_Ctry
        {
            get { return _Bank_Ctry; }
            set { _Bank_Ctry = value; }
        }

        /// <summary>
        /// Bank_Ctry_Iso is independent of Bank_Ctry, in the same way as the two country properties
        /// above.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("BANK_CTRY_ISO", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Bank_Ctry_Iso
        {
            get { return _Bank_Ctry_Iso; }
            set { _Bank_Ctry_Iso = value; }
        }

        /// <summary>
        /// Tax_No_1 and Tax_No_2 are free text with no format check.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("TAX_NO_1", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Tax_No_1
        {
            get { return _Tax_No_1; }
            set { _Tax_No_1 = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("TAX_NO_2", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Tax_No_2
        {
            get { return _Tax_No_2; }
            set { _Tax_No_2 = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("TAX", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Tax
        {
            get { return _Tax; }
            set { _Tax = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("EQUAL_TAX", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Equal_Tax
        {
            get { return _Equal_Tax; }
            set { _Equal_Tax = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("REGION", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Region
        {
            get { return _Region; }
            set { _Region = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("CTRL_KEY", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ctrl_Key
        {
            get { return _Ctrl_Key; }
            set { _Ctrl_Key = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("INSTR_KEY", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Instr_Key
        {
            get { return _Instr_Key; }
            set { _Instr_Key = value; }
        }

        [System.Xml.Serialization.XmlElementAttribute("DME_IND", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Dme_Ind
        {
            get { return _Dme_Ind; }
            set { _Dme_Ind = value; }
        }

        /// <summary>
        /// Langu_Iso is the last element of the structure. Like the others, it is written under its
        /// upper-case element name only when it is not null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("LANGU_ISO", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Langu_Iso
        {
            get { return _Langu_Iso; }
            set { _Langu_Iso = value; }
        }

        #endregion
    }
    #endregion
}
