/*
 * Defines a flat record of thirty-two values, twenty-seven strings and five decimals, and a
 * collection of such records; both are mapped for XML and both carry the ABAP name BAPIACAP03. The
 * record is passive: each property stores and returns its own private field, with no checks. The
 * table keeps its rows in the list behind CollectionBase and wraps the untyped List member in
 * methods typed to the record. Through those methods, null rows are refused and rows are matched
 * by instance. GetElementType and CreateNewRow report and build the row type, so code holding only
 * the table can work with its elements.
 */
#pragma warning disable 1591

namespace Meldanix.SAPIntegration.Common.SAPTypes {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;
    using System.Collections;
    using System.Xml.Schema;
    
    
    [Serializable()]
    [BAPIInformationAttribute(ABAPName="BAPIACAP03")]
    public class BAPIACAP03 : ISAPType {
        
        /// <summary>
        /// Each backing field is written only through its property, so a row's state is exactly the
        /// set of values last assigned; unset strings stay null.
        /// </summary>
        private string _Itemno_Acc;
        
        private string _Vendor_No;
        
        private string _Ref_Key_1;
        
        private string _Ref_Key_2;
        
        private string _Ref_Key_3;
        
        private string _Gl_Account;
        
        private string _Pmnttrms;
        
        /// <summary>
        /// Held as text, not a DateTime, so the date format is whatever the caller or sender
        /// supplies and nothing here validates it.
        /// </summary>
        private string _Bline_Date;
        
        /// <summary>
        /// Day counts are decimal rather than integer, so a fractional value such as 2.5 is kept as
        /// given, and an unset count reads as 0.
        /// </summary>
        private decimal _Dsct_Days1;
        
        private decimal _Dsct_Days2;
        
        private decimal _Netterms;
        
        /// <summary>
        /// A percentage here is neither scaled nor range-checked; 3 and 0.03 are both stored and
        /// returned exactly as assigned.
        /// </summary>
        private decimal _Dsct_Pct1;
        
        private decimal _Dsct_Pct2;
        
        private string _Pmtmthsupl;
        
        private string _Pymt_Meth;
        
        private string _Pmnt_Block;
        
        private string _Scbank_Ind;
        
        /// <summary>
        /// Supcountry and Supcountry_Iso are independent; setting one never fills the other.
        /// </summary>
        private string _Supcountry;
        
        private string _Supcountry_Iso;
        
        private string _Bllsrv_Ind;
        
        private string _Alloc_Nmbr;
        
        private string _Item_Text;
        
        private string _Po_Sub_No;
        
        private string _Po_Checkdg;
        
        private string _Po_Ref_No;
        
        private string _W_Tax_Code;
        
        private string _Businessplace;
        
        private string _Sectioncode;
        
        /// <summary>
        /// The four Instr values are fixed, separate slots, each with its own element, not a list,
        /// so the count is four.
        /// </summary>
        private string _Instr1;
        
        private string _Instr2;
        
        private string _Instr3;
        
        private string _Instr4;

        /// <summary>
        /// The element name passes unchanged into XML, and Unqualified form means it is matched
        /// without a namespace qualifier.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ITEMNO_ACC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Itemno_Acc {
            get {
                return this._Itemno_Acc;
            }
            set {
                this._Itemno_Acc = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("VENDOR_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Vendor_No {
            get {
                return this._Vendor_No;
            }
            set {
                this._Vendor_No = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("REF_KEY_1", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ref_Key_1 {
            get {
                return this._Ref_Key_1;
            }
            set {
                this._Ref_Key_1 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("REF_KEY_2", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ref_Key_2 {
            get {
                return this._Ref_Key_2;
            }
            set {
                this._Ref_Key_2 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("REF_KEY_3", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ref_Key_3 {
            get {
                return this._Ref_Key_3;
            }
            set {
                this._Ref_Key_3 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("GL_ACCOUNT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Gl_Account {
            get {
                return this._Gl_Account;
            }
            set {
                this._Gl_Account = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PMNTTRMS", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Pmnttrms {
            get {
                return this._Pmnttrms;
            }
            set {
                this._Pmnttrms = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("BLINE_DATE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Bline_Date {
            get {
                return this._Bline_Date;
            }
            set {
                this._Bline_Date = value;
            }
        }
        
        /// <summary>
        /// Decimal elements must hold valid decimal text when read; an empty DSCT_DAYS1 element
        /// fails deserialization, while a missing one leaves the value at 0.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("DSCT_DAYS1", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Dsct_Days1 {
            get {
                return this._Dsct_Days1;
            }
            set {
                this._Dsct_Days1 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("DSCT_DAYS2", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Dsct_Days2 {
            get {
                return this._Dsct_Days2;
            }
            set {
                this._Dsct_Days2 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("NETTERMS", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Netterms {
            get {
                return this._Netterms;
            }
            set {
                this._Netterms = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("DSCT_PCT1", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Dsct_Pct1 {
            get {
                return this._Dsct_Pct1;
            }
            set {
                this._Dsct_Pct1 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("DSCT_PCT2", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Dsct_Pct2 {
            get {
                return this._Dsct_Pct2;
            }
            set {
                this._Dsct_Pct2 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PMTMTHSUPL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Pmtmthsupl {
            get {
                return this._Pmtmthsupl;
            }
            set {
                this._Pmtmthsupl = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PYMT_METH", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Pymt_Meth {
            get {
                return this._Pymt_Meth;
            }
            set {
                this._Pymt_Meth = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PMNT_BLOCK", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Pmnt_Block {
            get {
                return this._Pmnt_Block;
            }
            set {
                this._Pmnt_Block = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("SCBANK_IND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Scbank_Ind {
            get {
                return this._Scbank_Ind;
            }
            set {
                this._Scbank_Ind = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("SUPCOUNTRY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Supcountry {
            get {
                return this._Supcountry;
            }
            set {
                this._Supcountry = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("SUPCOUNTRY_ISO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Supcountry_Iso {
            get {
                return this._Supcountry_Iso;
            }
            set {
                this._Supcountry_Iso = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("BLLSRV_IND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Bllsrv_Ind {
            get {
                return this._Bllsrv_Ind;
            }
            set {
                this._Bllsrv_Ind = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ALLOC_NMBR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Alloc_Nmbr {
            get {
                return this._Alloc_Nmbr;
            }
            set {
                this._Alloc_Nmbr = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ITEM_TEXT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Item_Text {
            get {
                return this._Item_Text;
            }
            set {
                this._Item_Text = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PO_SUB_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Po_Sub_No {
            get {
                return this._Po_Sub_No;
            }
            set {
                this._Po_Sub_No = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PO_CHECKDG", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Po_Checkdg {
            get {
                return this._Po_Checkdg;
            }
            set {
                this._Po_Checkdg = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PO_REF_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Po_Ref_No {
            get {
                return this._Po_Ref_No;
            }
            set {
                this._Po_Ref_No = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("W_TAX_CODE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string W_Tax_Code {
            get {
                return this._W_Tax_Code;
            }
            set {
                this._W_Tax_Code = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("BUSINESSPLACE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Businessplace {
            get {
                return this._Businessplace;
            }
            set {
                this._Businessplace = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("SECTIONCODE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Sectioncode {
            get {
                return this._Sectioncode;
            }
            set {
                this._Sectioncode = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("INSTR1", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Instr1 {
            get {
                return this._Instr1;
            }
            set {
                this._Instr1 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("INSTR2", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Instr2 {
            get {
                return this._Instr2;
            }
            set {
                this._Instr2 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("INSTR3", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Instr3 {
            get {
                return this._Instr3;
            }
            set {
                this._Instr3 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("INSTR4", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Instr4 {
            get {
                return this._Instr4;
            }
            set {
                this._Instr4 = value;
            }
        }
    }
    
    /// <summary>
    /// A typed collection over CollectionBase: each typed member forwards to the protected List
    /// wrapper, which runs CollectionBase's validation, so a null row is refused with
    /// ArgumentNullException by Add, Insert, the indexer setter and Remove.
    /// </summary>
    [Serializable()]
    [BAPIInformationAttribute(ABAPName="BAPIACAP03")]
    public class BAPIACAP03Table : System.Collections.CollectionBase, ISAPType {
        
        /// <summary>
        /// Yields the row type, not the table type, so code holding only the table can learn what
        /// each element is.
        /// </summary>
        public System.Type GetElementType() {
            return typeof(BAPIACAP03);
        }
        
        /// <summary>
        /// Builds a fresh row with every string null and every decimal 0 and returns it as object;
        /// the row is not added, so the caller must cast it and call Add.
        /// </summary>
        public object CreateNewRow() {
            return new BAPIACAP03();
        }
        
        /// <summary>
        /// Valid indexes run from 0 to Count-1, and any other index makes List throw
        /// ArgumentOutOfRangeException; the getter's cast throws InvalidCastException if an object
        /// of another type was placed through the untyped IList that CollectionBase exposes.
        /// </summary>
        public BAPIACAP03 this[int index] {
            get {
                return ((BAPIACAP03)(this.List[index]));
            }
            set {
                this.List[index] = value;
            }
        }
        
        /// <summary>
        /// Gives back the index the row landed at, which equals the previous Count: on an empty
        /// table the first Add returns 0 and the second 1. The same instance may be added more than
        /// once.
        /// </summary>
        public int Add(BAPIACAP03 value) {
            return this.List.Add(value);
        }
        
        /// <summary>
        /// The index may range from 0 to Count: with 3 rows, Insert(3, r) makes r the fourth row,
        /// while Insert(4, r) throws ArgumentOutOfRangeException; rows from the index onward shift
        /// up by one.
        /// </summary>
        public void Insert(int index, BAPIACAP03 value) {
            this.List.Insert(index, value);
        }

        /// <summary>
        /// Matching uses Equals, which the row type does not override, so only the very same
        /// instance is found; a different row with identical values gives -1, and with duplicates
        /// the first index wins.
        /// </summary>
        public int IndexOf(BAPIACAP03 value) {
            return this.List.IndexOf(value);
        }

        /// <summary>
        /// Uses the same instance match as IndexOf; a null argument gives false rather than an
        /// exception.
        /// </summary>
        public bool Contains(BAPIACAP03 value) {
            return this.List.Contains(value);
        }

        /// <summary>
        /// Removes only the first occurrence of that instance; a row that is not in the table makes
        /// CollectionBase throw ArgumentException.
        /// </summary>
        public void Remove(BAPIACAP03 value) {
            this.List.Remove(value);
        }

        /// <summary>
        /// Copies row references in list order starting at array[index], so the rows are shared,
        /// not cloned; the array needs Count slots from there, so 3 rows into a length-5 array need
        /// an index of at most 2, otherwise ArgumentException is thrown.
        /// </summary>
        public void CopyTo(BAPIACAP03[] array, int index) {
            this.List.CopyTo(array, index);
        }
    }
}
#pragma warning restore 1591
