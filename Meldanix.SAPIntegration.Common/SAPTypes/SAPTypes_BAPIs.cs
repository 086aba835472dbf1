/*
 * Defines three flat, XML-mappable record types. Each carries an ABAP structure name through its
 * class-level BAPIInformation attribute and implements ISAPType. Every type keeps one private
 * backing field per value and exposes it through a public read/write property whose XmlElement
 * attribute fixes the upper-case element name that XmlSerializer reads and writes. No type holds
 * logic, validation or shared state: setters store what they are given and getters return it. Text
 * values, including date- and year-named ones, stay strings, while amounts, rates and quantities
 * are decimals. Instances are created with the implicit parameterless constructor and filled
 * property by property, so no call order is needed.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    #region BAPI_INCINV_DETAIL_GL_ACCOUNT
    /// <summary>
    /// Record mapped to the ABAP name in its class-level BAPIInformation. No constructor is
    /// declared, so the implicit public parameterless one exists, and XmlSerializer needs it to
    /// create instances. Adding a constructor with parameters removes it unless a parameterless one
    /// is also declared. The class declares nothing but these properties, so ISAPType can require
    /// no member beyond them. [Serializable] also exposes the private fields, by name, to
    /// serializers that work on fields. Renaming a field therefore changes that serialized form
    /// even when the XML stays the same.
    /// </summary>
    [Serializable()]
	[BAPIInformation(ABAPName = "BAPI_INCINV_DETAIL_GL_ACCOUNT")]
    public class BAPI_INCINV_DETAIL_GL_ACCOUNT : ISAPType
    {
        #region Variable Definition
            /// <summary>
            /// Backing fields keep their type default until a setter runs: null for every String
            /// here and 0 for the one Decimal. An instance that was created but never filled
            /// reports null texts and a zero amount, not empty strings.
            /// </summary>
            private String _Invoice_Doc_Item;
            private String _Gl_Account;
            /// <summary>
            /// The only non-string field in this class. As a value type it cannot hold null, so
            /// once an instance exists, a value that was never supplied and an explicit 0 look the
            /// same.
            /// </summary>
            private Decimal _Item_Amount;
            private String _Db_Cr_Ind;
            private String _Neg_Postng;
            private String _Comp_Code;
            private String _Tax_Code;
            private String _Taxjurcode;
            private String _Item_Text;
            private String _Costcenter;
            private String _Sd_Doc;
            private String _Sdoc_Item;
            private String _Orderid;
            /// <summary>
            /// Held as text, so no date parsing or format check happens. Whatever string is set, in
            /// any layout, is stored and serialized unchanged.
            /// </summary>
            private String _Ref_Date;
            private String _Cmmt_Item;
            private String _Funds_Ctr;
            private String _Func_Area;
            private String _Profit_Ctr;
            private String _Fund;
            private String _Bus_Area;
            private String _Tr_Part_Ba;
            private String _Costobject;
            private String _Network;
            private String _Activity;
            private String _Wbs_Elem;
            private String _Acttype;
            private String _Rl_Est_Key;
            private String _Person_No;
            private String _Co_Busproc;
            private String _Grant_Nbr;
            private String _Cmmt_Item_Long;
            private String _Func_Area_Long;
            private String _Profit_Segm_No;
        #endregion
        
        #region Constructors

        #endregion

        #region Serialize/Deserialize

        #endregion

        #region Public Properties

        /// <summary>
        /// The only property in this file with its own BAPIInformation attribute; every other
        /// property relies on XmlElement alone. Code that reads ABAP names from properties through
        /// that attribute finds one entry in this class and none in the other two. XmlSerializer
        /// does not use BAPIInformation and takes the element name from XmlElement.
        /// </summary>
        [BAPIInformation(ABAPName = "INVOICE_DOC_ITEM")]
        [XmlElement("INVOICE_DOC_ITEM")]
		public String Invoice_Doc_Item
        {
            // Returns the stored reference as is. It is null when the property was never set or
            // when the element was missing from deserialized XML, because XmlSerializer leaves
            // missing elements at their default.
            get
            {
                return this._Invoice_Doc_Item;
            }

            // Stores the value with no trimming, length limit or null check. XmlSerializer leaves
            // a null string out of its output but writes "" as an empty INVOICE_DOC_ITEM element.
            // That element reads back as "", not null, so the two stay different values after a
            // round trip.
            set
            {
                this._Invoice_Doc_Item = value;
            }
        }
        [XmlElement("GL_ACCOUNT")]
		public String Gl_Account
        {
            get
            {
                return this._Gl_Account;
            }

            set
            {
                this._Gl_Account = value;
            }
        }
        /// <summary>
        /// XmlSerializer writes this through XmlConvert with the invariant culture and the value's
        /// own scale: 1234.50m becomes the text 1234.50 and -7m becomes -7. On reading, text such
        /// as 1.234,50 or an empty element cannot be converted. Deserialization then fails with an
        /// InvalidOperationException instead of leaving 0.
        /// </summary>
        [XmlElement("ITEM_AMOUNT")]
		public Decimal Item_Amount
        {
            get
            {
                return this._Item_Amount;
            }

            // Accepts any decimal, including negatives and zero. The sign is kept as given, and
            // nothing here relates it to Db_Cr_Ind or Neg_Postng.
            set
            {
                this._Item_Amount = value;
            }
        }
        /// <summary>
        /// Free text: the setter does not restrict it to any set of codes, so what a value means
        /// rests entirely on what callers store.
        /// </summary>
        [XmlElement("DB_CR_IND")]
		public String Db_Cr_Ind
        {
            get
            {
                return this._Db_Cr_Ind;
            }

            set
            {
                this._Db_Cr_Ind = value;
            }
        }
        [XmlElement("NEG_POSTNG")]
		public String Neg_Postng
        {
            get
            {
                return this._Neg_Postng;
            }

            set
            {
                this._Neg_Postng = value;
            }
        }
        /// <summary>
        /// The header class uses the same element name, COMP_CODE. Each class maps it
        /// independently, so changing the XmlElement name in one does not affect the other.
        /// </summary>
        [XmlElement("COMP_CODE")]
		public String Comp_Code
        {
            get
            {
                return this._Comp_Code;
            }

            set
            {
                this._Comp_Code = value;
            }
        }
        [XmlElement("TAX_CODE")]
		public String Tax_Code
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
        [XmlElement("TAXJURCODE")]
		public String Taxjurcode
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
        /// <summary>
        /// The element name ITEM_TEXT also appears in both other classes of this file. Each class
        /// reads only its own property, so nothing here links these texts.
        /// </summary>
        [XmlElement("ITEM_TEXT")]
		public String Item_Text
        {
            get
            {
                return this._Item_Text;
            }

            set
            {
                this._Item_Text = value;
            }
        }
        [XmlElement("COSTCENTER")]
		public String Costcenter
        {
            get
            {
                return this._Costcenter;
            }

            set
            {
                this._Costcenter = value;
            }
        }
        [XmlElement("SD_DOC")]
		public String Sd_Doc
        {
            get
            {
                return this._Sd_Doc;
            }

            set
            {
                this._Sd_Doc = value;
            }
        }
        [XmlElement("SDOC_ITEM")]
		public String Sdoc_Item
        {
            get
            {
                return this._Sdoc_Item;
            }

            set
            {
                this._Sdoc_Item = value;
            }
        }
        [XmlElement("ORDERID")]
		public String Orderid
        {
            get
            {
                return this._Orderid;
            }

            set
            {
                this._Orderid = value;
            }
        }
        /// <summary>
        /// The value stays a string, so XmlSerializer emits it as plain element text. No DateTime
        /// conversion or time-zone shift is applied on either side of a round trip.
        /// </summary>
        [XmlElement("REF_DATE")]
		public String Ref_Date
        {
            get
            {
                return this._Ref_Date;
            }

            set
            {
                this._Ref_Date = value;
            }
        }
        [XmlElement("CMMT_ITEM")]
		public String Cmmt_Item
        {
            get
            {
                return this._Cmmt_Item;
            }

            set
            {
                this._Cmmt_Item = value;
            }
        }
        [XmlElement("FUNDS_CTR")]
		public String Funds_Ctr
        {
            get
            {
                return this._Funds_Ctr;
            }

            set
            {
                this._Funds_Ctr = value;
            }
        }
        [XmlElement("FUNC_AREA")]
		public String Func_Area
        {
            get
            {
                return this._Func_Area;
            }

            set
            {
                this._Func_Area = value;
            }
        }
        [XmlElement("PROFIT_CTR")]
		public String Profit_Ctr
        {
            get
            {
                return this._Profit_Ctr;
            }

            set
            {
                this._Profit_Ctr = value;
            }
        }
        [XmlElement("FUND")]
		public String Fund
        {
            get
            {
                return this._Fund;
            }

            set
            {
                this._Fund = value;
            }
        }
        /// <summary>
        /// Bus_Area and Tr_Part_Ba are stored separately; setting one never fills, checks or clears
        /// the other.
        /// </summary>
        [XmlElement("BUS_AREA")]
		public String Bus_Area
        {
            get
            {
                return this._Bus_Area;
            }

            set
            {
                this._Bus_Area = value;
            }
        }
        [XmlElement("TR_PART_BA")]
		public String Tr_Part_Ba
        {
            get
            {
                return this._Tr_Part_Ba;
            }

            set
            {
                this._Tr_Part_Ba = value;
            }
        }
        [XmlElement("COSTOBJECT")]
		public String Costobject
        {
            get
            {
                return this._Costobject;
            }

            set
            {
                this._Costobject = value;
            }
        }
        [XmlElement("NETWORK")]
		public String Network
        {
            get
            {
                return this._Network;
            }

            set
            {
                this._Network = value;
            }
        }
        [XmlElement("ACTIVITY")]
		public String Activity
        {
            get
            {
                return this._Activity;
            }

            set
            {
                this._Activity = value;
            }
        }
        [XmlElement("WBS_ELEM")]
		public String Wbs_Elem
        {
            get
            {
                return this._Wbs_Elem;
            }

            set
            {
                this._Wbs_Elem = value;
            }
        }
        [XmlElement("ACTTYPE")]
		public String Acttype
        {
            get
            {
                return this._Acttype;
            }

            set
            {
                this._Acttype = value;
            }
        }
        [XmlElement("RL_EST_KEY")]
		public String Rl_Est_Key
        {
            get
            {
                return this._Rl_Est_Key;
            }

            set
            {
                this._Rl_Est_Key = value;
            }
        }
        [XmlElement("PERSON_NO")]
		public String Person_No
        {
            get
            {
                return this._Person_No;
            }

            set
            {
                this._Person_No = value;
            }
        }
        [XmlElement("CO_BUSPROC")]
		public String Co_Busproc
        {
            get
            {
                return this._Co_Busproc;
            }

            set
            {
                this._Co_Busproc = value;
            }
        }
        [XmlElement("GRANT_NBR")]
		public String Grant_Nbr
        {
            get
            {
                return this._Grant_Nbr;
            }

            set
            {
                this._Grant_Nbr = value;
            }
        }
        /// <summary>
        /// Cmmt_Item_Long and Func_Area_Long sit beside Cmmt_Item and Func_Area as separate
        /// elements. No value is copied between a short and a long form, and no length is enforced
        /// on either.
        /// </summary>
        [XmlElement("CMMT_ITEM_LONG")]
		public String Cmmt_Item_Long
        {
            get
            {
                return this._Cmmt_Item_Long;
            }

            set
            {
                this._Cmmt_Item_Long = value;
            }
        }
        [XmlElement("FUNC_AREA_LONG")]
		public String Func_Area_Long
        {
            get
            {
                return this._Func_Area_Long;
            }

            set
            {
                this._Func_Area_Long = value;
            }
        }
        /// <summary>
        /// All element names in this class are distinct, so each XML element fills exactly one
        /// property. If two properties in one class shared an XmlElement name, XmlSerializer would
        /// reject the type when building its mapping.
        /// </summary>
        [XmlElement("PROFIT_SEGM_NO")]
		public String Profit_Segm_No
        {
            get
            {
                return this._Profit_Segm_No;
            }

            set
            {
                this._Profit_Segm_No = value;
            }
        }
        #endregion
    }
    #endregion

    #region BAPI_INCINV_DETAIL_HEADER
    /// <summary>
    /// Record of the same pattern, mapped to the ABAP name in its class-level BAPIInformation. It
    /// holds no collection of line records and no reference to any other instance, so callers must
    /// pair an instance of this class with line records of the other classes themselves.
    /// </summary>
    [Serializable()]
	[BAPIInformation(ABAPName = "BAPI_INCINV_DETAIL_HEADER")]
    public class BAPI_INCINV_DETAIL_HEADER : ISAPType
    {
        #region Variable Definition
            /// <summary>
            /// Decimal backing fields default to 0 and String ones to null. A freshly created,
            /// unfilled instance therefore writes every Decimal element, each with text 0, but none
            /// of the string elements.
            /// </summary>
            private String _Inv_Doc_No;
            private String _Fisc_Year;
            private String _Invoice_Ind;
            private String _Doc_Type;
            /// <summary>
            /// The date- and time-named values here (Doc_Date, Pstng_Date, Bline_Date, Entry_Date,
            /// Entry_Time, Inv_Rec_Date, Planning_Date) are all strings. Their format is whatever
            /// the producer sent, and comparing them orders them as text, not as points in time.
            /// </summary>
            private String _Doc_Date;
            private String _Pstng_Date;
            private String _Username;
            private String _Ref_Doc_No;
            private String _Comp_Code;
            private String _Diff_Inv;
            private String _Currency;
            private String _Currency_Iso;
            /// <summary>
            /// Exch_Rate and Exch_Rate_V are separate decimals; neither setter derives one from the
            /// other.
            /// </summary>
            private Decimal _Exch_Rate;
            private Decimal _Exch_Rate_V;
            private Decimal _Gross_Amnt;
            private String _Calc_Tax_Ind;
            private String _Pmnttrms;
            private String _Bline_Date;
            /// <summary>
            /// Decimal holds up to 28 significant digits in base ten, so text such as 0.1 or 0.001
            /// converts without the rounding a double would introduce.
            /// </summary>
            private Decimal _Dsct_Days1;
            private Decimal _Dsct_Days2;
            private Decimal _Netterms;
            private Decimal _Dsct_Pct1;
            private Decimal _Dsct_Pct2;
            private String _Iv_Category;
            private String _Header_Txt;
            private String _Pmnt_Block;
            private Decimal _Del_Costs;
            private String _Del_Costs_Taxc;
            private String _Del_Costs_Taxj;
            private String _Person_Ext;
            private String _Entry_Date;
            /// <summary>
            /// Stored apart from Entry_Date and never combined with it, so a caller that needs one
            /// combined value must parse and join both strings.
            /// </summary>
            private String _Entry_Time;
            private Decimal _Discnt;
            private String _Saprelease;
            private String _Log_System;
            private String _Reversal_Doc;
            private String _Reversal_Doc_Year;
            private Decimal _Autinvred;
            private Decimal _Taxinvred;
            private Decimal _Vend_Error;
            private Decimal _Tax_Error;
            private String _Pymt_Meth;
            private String _Pmtmthsupl;
            private String _Invoice_Status;
            private String _Scbank_Ind;
            private String _Supcountry;
            private String _Bllsrv_Ind;
            private String _Ref_Doc_No_Long;
            private Decimal _Dsct_Amount;
            private String _Po_Sub_No;
            private String _Po_Checkdg;
            private String _Po_Ref_No;
            private String _Payee_Payer;
            private String _Partner_Bk;
            private String _Housebankid;
            private String _Alloc_Nmbr;
            private String _Paymt_Ref;
            private String _Inv_Ref_No;
            private String _Inv_Year;
            private String _Inv_Rec_Date;
            private String _Planning_Level;
            private String _Planning_Date;
            private String _Fixedterms;
            private String _Bus_Area;
            private String _Item_Text;
            private String _J_1bnftype;
        #endregion
        
        #region Constructors

        #endregion

        #region Serialize/Deserialize

        #endregion

        #region Public Properties

        /// <summary>
        /// Like every string here, document numbers are never converted to numbers, so leading
        /// zeros survive: "0000012345" stays ten characters long through a round trip.
        /// </summary>
        [XmlElement("INV_DOC_NO")]
		public String Inv_Doc_No
        {
            get
            {
                return this._Inv_Doc_No;
            }

            set
            {
                this._Inv_Doc_No = value;
            }
        }
        /// <summary>
        /// Fisc_Year, Reversal_Doc_Year and Inv_Year are strings, so no range or digit check
        /// applies; "" or any other text is accepted and written back unchanged.
        /// </summary>
        [XmlElement("FISC_YEAR")]
		public String Fisc_Year
        {
            get
            {
                return this._Fisc_Year;
            }

            set
            {
                this._Fisc_Year = value;
            }
        }
        [XmlElement("INVOICE_IND")]
		public String Invoice_Ind
        {
            get
            {
                return this._Invoice_Ind;
            }

            set
            {
                this._Invoice_Ind = value;
            }
        }
        [XmlElement("DOC_TYPE")]
		public String Doc_Type
        {
            get
            {
                return this._Doc_Type;
            }

            set
            {
                this._Doc_Type = value;
            }
        }
        /// <summary>
        /// No parsing on set: an empty string or a value in an unexpected layout is stored and
        /// later written out unchanged.
        /// </summary>
        [XmlElement("DOC_DATE")]
		public String Doc_Date
        {
            get
            {
                return this._Doc_Date;
            }

            set
            {
                this._Doc_Date = value;
            }
        }
        [XmlElement("PSTNG_DATE")]
		public String Pstng_Date
        {
            get
            {
                return this._Pstng_Date;
            }

            set
            {
                this._Pstng_Date = value;
            }
        }
        [XmlElement("USERNAME")]
		public String Username
        {
            get
            {
                return this._Username;
            }

            set
            {
                this._Username = value;
            }
        }
        [XmlElement("REF_DOC_NO")]
		public String Ref_Doc_No
        {
            get
            {
                return this._Ref_Doc_No;
            }

            set
            {
                this._Ref_Doc_No = value;
            }
        }
        [XmlElement("COMP_CODE")]
		public String Comp_Code
        {
            get
            {
                return this._Comp_Code;
            }

            set
            {
                this._Comp_Code = value;
            }
        }
        [XmlElement("DIFF_INV")]
		public String Diff_Inv
        {
            get
            {
                return this._Diff_Inv;
            }

            set
            {
                this._Diff_Inv = value;
            }
        }
        [XmlElement("CURRENCY")]
		public String Currency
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
        [XmlElement("CURRENCY_ISO")]
		public String Currency_Iso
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
        /// <summary>
        /// Example round trip: setting 1.2345m writes EXCH_RATE with text 1.2345, which reads back
        /// as the same value and scale. Setting 1.2300m writes 1.2300, because the decimal keeps
        /// its trailing zeros.
        /// </summary>
        [XmlElement("EXCH_RATE")]
		public Decimal Exch_Rate
        {
            get
            {
                return this._Exch_Rate;
            }

            set
            {
                this._Exch_Rate = value;
            }
        }
        [XmlElement("EXCH_RATE_V")]
		public Decimal Exch_Rate_V
        {
            get
            {
                return this._Exch_Rate_V;
            }

            set
            {
                this._Exch_Rate_V = value;
            }
        }
        /// <summary>
        /// Stored without reference to the line records: nothing in this file sums Item_Amount
        /// values or compares them with Gross_Amnt, so keeping them consistent is up to the caller.
        /// </summary>
        [XmlElement("GROSS_AMNT")]
		public Decimal Gross_Amnt
        {
            get
            {
                return this._Gross_Amnt;
            }

            set
            {
                this._Gross_Amnt = value;
            }
        }
        [XmlElement("CALC_TAX_IND")]
		public String Calc_Tax_Ind
        {
            get
            {
                return this._Calc_Tax_Ind;
            }

            set
            {
                this._Calc_Tax_Ind = value;
            }
        }
        [XmlElement("PMNTTRMS")]
		public String Pmnttrms
        {
            get
            {
                return this._Pmnttrms;
            }

            set
            {
                this._Pmnttrms = value;
            }
        }
        [XmlElement("BLINE_DATE")]
		public String Bline_Date
        {
            get
            {
                return this._Bline_Date;
            }

            set
            {
                this._Bline_Date = value;
            }
        }
        /// <summary>
        /// A decimal cannot be null, so an instance that never had this set still writes DSCT_DAYS1
        /// with text 0. A receiver cannot tell an unset value from an explicit zero.
        /// </summary>
        [XmlElement("DSCT_DAYS1")]
		public Decimal Dsct_Days1
        {
            get
            {
                return this._Dsct_Days1;
            }

            set
            {
                this._Dsct_Days1 = value;
            }
        }
        [XmlElement("DSCT_DAYS2")]
		public Decimal Dsct_Days2
        {
            get
            {
                return this._Dsct_Days2;
            }

            set
            {
                this._Dsct_Days2 = value;
            }
        }
        [XmlElement("NETTERMS")]
		public Decimal Netterms
        {
            get
            {
                return this._Netterms;
            }

            set
            {
                this._Netterms = value;
            }
        }
        [XmlElement("DSCT_PCT1")]
		public Decimal Dsct_Pct1
        {
            get
            {
                return this._Dsct_Pct1;
            }

            set
            {
                this._Dsct_Pct1 = value;
            }
        }
        [XmlElement("DSCT_PCT2")]
		public Decimal Dsct_Pct2
        {
            get
            {
                return this._Dsct_Pct2;
            }

            set
            {
                this._Dsct_Pct2 = value;
            }
        }
        [XmlElement("IV_CATEGORY")]
		public String Iv_Category
        {
            get
            {
                return this._Iv_Category;
            }

            set
            {
                this._Iv_Category = value;
            }
        }
        [XmlElement("HEADER_TXT")]
		public String Header_Txt
        {
            get
            {
                return this._Header_Txt;
            }

            set
            {
                this._Header_Txt = value;
            }
        }
        [XmlElement("PMNT_BLOCK")]
		public String Pmnt_Block
        {
            get
            {
                return this._Pmnt_Block;
            }

            set
            {
                this._Pmnt_Block = value;
            }
        }
        [XmlElement("DEL_COSTS")]
		public Decimal Del_Costs
        {
            get
            {
                return this._Del_Costs;
            }

            set
            {
                this._Del_Costs = value;
            }
        }
        [XmlElement("DEL_COSTS_TAXC")]
		public String Del_Costs_Taxc
        {
            get
            {
                return this._Del_Costs_Taxc;
            }

            set
            {
                this._Del_Costs_Taxc = value;
            }
        }
        [XmlElement("DEL_COSTS_TAXJ")]
		public String Del_Costs_Taxj
        {
            get
            {
                return this._Del_Costs_Taxj;
            }

            set
            {
                this._Del_Costs_Taxj = value;
            }
        }
        [XmlElement("PERSON_EXT")]
		public String Person_Ext
        {
            get
            {
                return this._Person_Ext;
            }

            set
            {
                this._Person_Ext = value;
            }
        }
        [XmlElement("ENTRY_DATE")]
		public String Entry_Date
        {
            get
            {
                return this._Entry_Date;
            }

            set
            {
                this._Entry_Date = value;
            }
        }
        [XmlElement("ENTRY_TIME")]
		public String Entry_Time
        {
            get
            {
                return this._Entry_Time;
            }

            set
            {
                this._Entry_Time = value;
            }
        }
        [XmlElement("DISCNT")]
		public Decimal Discnt
        {
            get
            {
                return this._Discnt;
            }

            set
            {
                this._Discnt = value;
            }
        }
        /// <summary>
        /// Saprelease and Log_System are stored as given; no code here reads them to change how any
        /// other value is handled.
        /// </summary>
        [XmlElement("SAPRELEASE")]
		public String Saprelease
        {
            get
            {
                return this._Saprelease;
            }

            set
            {
                this._Saprelease = value;
            }
        }
        [XmlElement("LOG_SYSTEM")]
		public String Log_System
        {
            get
            {
                return this._Log_System;
            }

            set
            {
                this._Log_System = value;
            }
        }
        /// <summary>
        /// Reversal_Doc and Reversal_Doc_Year are independent strings. Setting one never fills or
        /// clears the other, so a pair can be left half set.
        /// </summary>
        [XmlElement("REVERSAL_DOC")]
		public String Reversal_Doc
        {
            get
            {
                return this._Reversal_Doc;
            }

            set
            {
                this._Reversal_Doc = value;
            }
        }
        [XmlElement("REVERSAL_DOC_YEAR")]
		public String Reversal_Doc_Year
        {
            get
            {
                return this._Reversal_Doc_Year;
            }

            set
            {
                this._Reversal_Doc_Year = value;
            }
        }
        /// <summary>
        /// Autinvred, Taxinvred, Vend_Error and Tax_Error are decimals with no bounds; negative
        /// values and zero pass through unchanged.
        /// </summary>
        [XmlElement("AUTINVRED")]
		public Decimal Autinvred
        {
            get
            {
                return this._Autinvred;
            }

            set
            {
                this._Autinvred = value;
            }
        }
        [XmlElement("TAXINVRED")]
		public Decimal Taxinvred
        {
            get
            {
                return this._Taxinvred;
            }

            set
            {
                this._Taxinvred = value;
            }
        }
        [XmlElement("VEND_ERROR")]
		public Decimal Vend_Error
        {
            get
            {
                return this._Vend_Error;
            }

            set
            {
                this._Vend_Error = value;
            }
        }
        [XmlElement("TAX_ERROR")]
		public Decimal Tax_Error
        {
            get
            {
                return this._Tax_Error;
            }

            set
            {
                this._Tax_Error = value;
            }
        }
        [XmlElement("PYMT_METH")]
		public String Pymt_Meth
        {
            get
            {
                return this._Pymt_Meth;
            }

            set
            {
                this._Pymt_Meth = value;
            }
        }
        [XmlElement("PMTMTHSUPL")]
		public String Pmtmthsupl
        {
            get
            {
                return this._Pmtmthsupl;
            }

            set
            {
                this._Pmtmthsupl = value;
            }
        }
        /// <summary>
        /// Invoice_Status is free text with no list of allowed values, so any string, including "",
        /// is stored and serialized.
        /// </summary>
        [XmlElement("INVOICE_STATUS")]
		public String Invoice_Status
        {
            get
            {
                return this._Invoice_Status;
            }

            set
            {
                this._Invoice_Status = value;
            }
        }
        [XmlElement("SCBANK_IND")]
		public String Scbank_Ind
        {
            get
            {
                return this._Scbank_Ind;
            }

            set
            {
                this._Scbank_Ind = value;
            }
        }
        [XmlElement("SUPCOUNTRY")]
		public String Supcountry
        {
            get
            {
                return this._Supcountry;
            }

            set
            {
                this._Supcountry = value;
            }
        }
        [XmlElement("BLLSRV_IND")]
		public String Bllsrv_Ind
        {
            get
            {
                return this._Bllsrv_Ind;
            }

            set
            {
                this._Bllsrv_Ind = value;
            }
        }
        /// <summary>
        /// REF_DOC_NO and REF_DOC_NO_LONG are separate elements with separate fields. A value set
        /// on one is not copied to the other, and neither has a length limit.
        /// </summary>
        [XmlElement("REF_DOC_NO_LONG")]
		public String Ref_Doc_No_Long
        {
            get
            {
                return this._Ref_Doc_No_Long;
            }

            set
            {
                this._Ref_Doc_No_Long = value;
            }
        }
        [XmlElement("DSCT_AMOUNT")]
		public Decimal Dsct_Amount
        {
            get
            {
                return this._Dsct_Amount;
            }

            set
            {
                this._Dsct_Amount = value;
            }
        }
        [XmlElement("PO_SUB_NO")]
		public String Po_Sub_No
        {
            get
            {
                return this._Po_Sub_No;
            }

            set
            {
                this._Po_Sub_No = value;
            }
        }
        [XmlElement("PO_CHECKDG")]
		public String Po_Checkdg
        {
            get
            {
                return this._Po_Checkdg;
            }

            set
            {
                this._Po_Checkdg = value;
            }
        }
        [XmlElement("PO_REF_NO")]
		public String Po_Ref_No
        {
            get
            {
                return this._Po_Ref_No;
            }

            set
            {
                this._Po_Ref_No = value;
            }
        }
        [XmlElement("PAYEE_PAYER")]
		public String Payee_Payer
        {
            get
            {
                return this._Payee_Payer;
            }

            set
            {
                this._Payee_Payer = value;
            }
        }
        [XmlElement("PARTNER_BK")]
		public String Partner_Bk
        {
            get
            {
                return this._Partner_Bk;
            }

            set
            {
                this._Partner_Bk = value;
            }
        }
        [XmlElement("HOUSEBANKID")]
		public String Housebankid
        {
            get
            {
                return this._Housebankid;
            }

            set
            {
                this._Housebankid = value;
            }
        }
        [XmlElement("ALLOC_NMBR")]
		public String Alloc_Nmbr
        {
            get
            {
                return this._Alloc_Nmbr;
            }

            set
            {
                this._Alloc_Nmbr = value;
            }
        }
        [XmlElement("PAYMT_REF")]
		public String Paymt_Ref
        {
            get
            {
                return this._Paymt_Ref;
            }

            set
            {
                this._Paymt_Ref = value;
            }
        }
        [XmlElement("INV_REF_NO")]
		public String Inv_Ref_No
        {
            get
            {
                return this._Inv_Ref_No;
            }

            set
            {
                this._Inv_Ref_No = value;
            }
        }
        [XmlElement("INV_YEAR")]
		public String Inv_Year
        {
            get
            {
                return this._Inv_Year;
            }

            set
            {
                this._Inv_Year = value;
            }
        }
        [XmlElement("INV_REC_DATE")]
		public String Inv_Rec_Date
        {
            get
            {
                return this._Inv_Rec_Date;
            }

            set
            {
                this._Inv_Rec_Date = value;
            }
        }
        [XmlElement("PLANNING_LEVEL")]
		public String Planning_Level
        {
            get
            {
                return this._Planning_Level;
            }

            set
            {
                this._Planning_Level = value;
            }
        }
        [XmlElement("PLANNING_DATE")]
		public String Planning_Date
        {
            get
            {
                return this._Planning_Date;
            }

            set
            {
                this._Planning_Date = value;
            }
        }
        [XmlElement("FIXEDTERMS")]
		public String Fixedterms
        {
            get
            {
                return this._Fixedterms;
            }

            set
            {
                this._Fixedterms = value;
            }
        }
        /// <summary>
        /// BUS_AREA, and ITEM_TEXT just below, reuse element names from the line-record classes.
        /// Those are separate types, so the mappings do not conflict.
        /// </summary>
        [XmlElement("BUS_AREA")]
		public String Bus_Area
        {
            get
            {
                return this._Bus_Area;
            }

            set
            {
                this._Bus_Area = value;
            }
        }
        [XmlElement("ITEM_TEXT")]
		public String Item_Text
        {
            get
            {
                return this._Item_Text;
            }

            set
            {
                this._Item_Text = value;
            }
        }
        /// <summary>
        /// Last header property. Its element name is J_1BNFTYPE, and XmlSerializer matches element
        /// names case-sensitively, so an incoming j_1bnftype element would be ignored and the
        /// property would stay null.
        /// </summary>
        [XmlElement("J_1BNFTYPE")]
		public String J_1bnftype
        {
            get
            {
                return this._J_1bnftype;
            }

            set
            {
                this._J_1bnftype = value;
            }
        }
        #endregion
    }
    #endregion

    #region BAPI_INCINV_DETAIL_ITEM
    /// <summary>
    /// A further record class with the same shape. It shares INVOICE_DOC_ITEM, TAX_CODE,
    /// TAXJURCODE, ITEM_AMOUNT and ITEM_TEXT with the first class, but the two have no common base
    /// type. Code that handles both must address each one separately or go through ISAPType.
    /// </summary>
    [Serializable()]
	[BAPIInformation(ABAPName = "BAPI_INCINV_DETAIL_ITEM")]
    public class BAPI_INCINV_DETAIL_ITEM : ISAPType
    {
        #region Variable Definition
            /// <summary>
            /// Fields default as in the other classes. This class has six Decimal fields, and all
            /// of them are written even when never set.
            /// </summary>
            private String _Invoice_Doc_Item;
            private String _Po_Number;
            private String _Po_Item;
            private String _Serial_No;
            private String _Ref_Doc;
            private String _Ref_Doc_Year;
            private String _Ref_Doc_It;
            private String _De_Cre_Ind;
            private String _Tax_Code;
            private String _Taxjurcode;
            private Decimal _Item_Amount;
            private Decimal _Quantity;
            private String _Po_Unit;
            private String _Po_Unit_Iso;
            private Decimal _Po_Pr_Qnt;
            private String _Po_Pr_Uom;
            private String _Po_Pr_Uom_Iso;
            private String _Cond_Type;
            private String _Cond_St_No;
            private String _Cond_Count;
            private String _Ref_Doc_No;
            private Decimal _Qty_Invcd;
            private Decimal _Invqtypou;
            private Decimal _Inv_Amntfc;
            private String _Item_Text;
            private String _Final_Inv;
            private String _Ref_Doc_No_Long;
            private String _Grir_Clear_Srv;
            private String _Cshdis_Ind;
        #endregion
        
        #region Constructors

        #endregion

        #region Serialize/Deserialize

        #endregion

        #region Public Properties

        /// <summary>
        /// Same element name and type as the first class's property, but without the property-level
        /// BAPIInformation attribute that one carries.
        /// </summary>
        [XmlElement("INVOICE_DOC_ITEM")]
		public String Invoice_Doc_Item
        {
            get
            {
                return this._Invoice_Doc_Item;
            }

            set
            {
                this._Invoice_Doc_Item = value;
            }
        }
        [XmlElement("PO_NUMBER")]
		public String Po_Number
        {
            get
            {
                return this._Po_Number;
            }

            set
            {
                this._Po_Number = value;
            }
        }
        [XmlElement("PO_ITEM")]
		public String Po_Item
        {
            get
            {
                return this._Po_Item;
            }

            set
            {
                this._Po_Item = value;
            }
        }
        /// <summary>
        /// Serial_No is text, so numeric-looking values keep their leading zeros and compare as
        /// strings.
        /// </summary>
        [XmlElement("SERIAL_NO")]
		public String Serial_No
        {
            get
            {
                return this._Serial_No;
            }

            set
            {
                this._Serial_No = value;
            }
        }
        /// <summary>
        /// Ref_Doc, Ref_Doc_Year and Ref_Doc_It are three independent strings; nothing checks that
        /// they are set together.
        /// </summary>
        [XmlElement("REF_DOC")]
		public String Ref_Doc
        {
            get
            {
                return this._Ref_Doc;
            }

            set
            {
                this._Ref_Doc = value;
            }
        }
        [XmlElement("REF_DOC_YEAR")]
		public String Ref_Doc_Year
        {
            get
            {
                return this._Ref_Doc_Year;
            }

            set
            {
                this._Ref_Doc_Year = value;
            }
        }
        [XmlElement("REF_DOC_IT")]
		public String Ref_Doc_It
        {
            get
            {
                return this._Ref_Doc_It;
            }

            set
            {
                this._Ref_Doc_It = value;
            }
        }
        [XmlElement("DE_CRE_IND")]
		public String De_Cre_Ind
        {
            get
            {
                return this._De_Cre_Ind;
            }

            set
            {
                this._De_Cre_Ind = value;
            }
        }
        [XmlElement("TAX_CODE")]
		public String Tax_Code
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
        [XmlElement("TAXJURCODE")]
		public String Taxjurcode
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
        /// <summary>
        /// Read and written exactly like ITEM_AMOUNT in the first class, but on a different type.
        /// XmlSerializer takes the default root element name from the class name, so XML written
        /// for one of these classes is rejected when read as the other.
        /// </summary>
        [XmlElement("ITEM_AMOUNT")]
		public Decimal Item_Amount
        {
            get
            {
                return this._Item_Amount;
            }

            set
            {
                this._Item_Amount = value;
            }
        }
        /// <summary>
        /// Quantity and Po_Pr_Qnt have no unit conversion between them. Po_Unit and Po_Pr_Uom are
        /// only stored strings and do not affect either decimal.
        /// </summary>
        [XmlElement("QUANTITY")]
		public Decimal Quantity
        {
            get
            {
                return this._Quantity;
            }

            set
            {
                this._Quantity = value;
            }
        }
        /// <summary>
        /// Po_Unit and Po_Unit_Iso are parallel strings; setting one does not derive or check the
        /// other.
        /// </summary>
        [XmlElement("PO_UNIT")]
		public String Po_Unit
        {
            get
            {
                return this._Po_Unit;
            }

            set
            {
                this._Po_Unit = value;
            }
        }
        [XmlElement("PO_UNIT_ISO")]
		public String Po_Unit_Iso
        {
            get
            {
                return this._Po_Unit_Iso;
            }

            set
            {
                this._Po_Unit_Iso = value;
            }
        }
        [XmlElement("PO_PR_QNT")]
		public Decimal Po_Pr_Qnt
        {
            get
            {
                return this._Po_Pr_Qnt;
            }

            set
            {
                this._Po_Pr_Qnt = value;
            }
        }
        [XmlElement("PO_PR_UOM")]
		public String Po_Pr_Uom
        {
            get
            {
                return this._Po_Pr_Uom;
            }

            set
            {
                this._Po_Pr_Uom = value;
            }
        }
        [XmlElement("PO_PR_UOM_ISO")]
		public String Po_Pr_Uom_Iso
        {
            get
            {
                return this._Po_Pr_Uom_Iso;
            }

            set
            {
                this._Po_Pr_Uom_Iso = value;
            }
        }
        [XmlElement("COND_TYPE")]
		public String Cond_Type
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
        /// Cond_St_No and Cond_Count are strings despite their numeric-looking names' use, so a
        /// value such as "01" keeps its leading zero and "01" and "1" compare as different.
        /// </summary>
        [XmlElement("COND_ST_NO")]
		public String Cond_St_No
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
        [XmlElement("COND_COUNT")]
		public String Cond_Count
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
        [XmlElement("REF_DOC_NO")]
		public String Ref_Doc_No
        {
            get
            {
                return this._Ref_Doc_No;
            }

            set
            {
                this._Ref_Doc_No = value;
            }
        }
        /// <summary>
        /// Qty_Invcd and Invqtypou are independent decimals; nothing computes either from Quantity
        /// or from each other.
        /// </summary>
        [XmlElement("QTY_INVCD")]
		public Decimal Qty_Invcd
        {
            get
            {
                return this._Qty_Invcd;
            }

            set
            {
                this._Qty_Invcd = value;
            }
        }
        [XmlElement("INVQTYPOU")]
		public Decimal Invqtypou
        {
            get
            {
                return this._Invqtypou;
            }

            set
            {
                this._Invqtypou = value;
            }
        }
        /// <summary>
        /// Inv_Amntfc is a separate decimal from Item_Amount, and no conversion rate from the
        /// header is applied to it here.
        /// </summary>
        [XmlElement("INV_AMNTFC")]
		public Decimal Inv_Amntfc
        {
            get
            {
                return this._Inv_Amntfc;
            }

            set
            {
                this._Inv_Amntfc = value;
            }
        }
        [XmlElement("ITEM_TEXT")]
		public String Item_Text
        {
            get
            {
                return this._Item_Text;
            }

            set
            {
                this._Item_Text = value;
            }
        }
        /// <summary>
        /// Stored as a string, not a bool, so any text is accepted and XmlSerializer does not map
        /// it to true or false.
        /// </summary>
        [XmlElement("FINAL_INV")]
		public String Final_Inv
        {
            get
            {
                return this._Final_Inv;
            }

            set
            {
                this._Final_Inv = value;
            }
        }
        /// <summary>
        /// As in the header class, REF_DOC_NO_LONG and REF_DOC_NO are kept apart, and no length
        /// check or copying links them.
        /// </summary>
        [XmlElement("REF_DOC_NO_LONG")]
		public String Ref_Doc_No_Long
        {
            get
            {
                return this._Ref_Doc_No_Long;
            }

            set
            {
                this._Ref_Doc_No_Long = value;
            }
        }
        [XmlElement("GRIR_CLEAR_SRV")]
		public String Grir_Clear_Srv
        {
            get
            {
                return this._Grir_Clear_Srv;
            }

            set
            {
                this._Grir_Clear_Srv = value;
            }
        }
        /// <summary>
        /// Last member. Like all the others it is a public read/write property, which XmlSerializer
        /// needs in order to handle it. Making a setter private or removing it would stop
        /// XmlSerializer from reading or writing that element.
        /// </summary>
        [XmlElement("CSHDIS_IND")]
		public String Cshdis_Ind
        {
            get
            {
                return this._Cshdis_Ind;
            }

            set
            {
                this._Cshdis_Ind = value;
            }
        }
        #endregion
    }
    #endregion

}
