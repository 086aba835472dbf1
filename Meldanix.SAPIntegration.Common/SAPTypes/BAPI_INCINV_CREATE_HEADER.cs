/*
 * Holds the header values of one invoice-creation request as plain mutable state: each private
 * field is read and written only through its matching public property, with no validation,
 * conversion or cross-field logic. Each property carries an XmlElementAttribute that fixes an
 * upper-case, unqualified element name, so XmlSerializer output takes its names from those strings
 * and not from the C# names. The class is marked Serializable, tagged with its ABAP name string
 * and implements ISAPType. Every field is a string except ten decimals; the strings start null and
 * the decimals start at 0.
 */
#pragma warning disable 1591

namespace Meldanix.SAPIntegration.Common.SAPTypes {
    [System.SerializableAttribute()]
    [global::Meldanix.SAPIntegration.Common.SAPTypes.BAPIInformationAttribute(ABAPName="BAPI_INCINV_CREATE_HEADER")]
    public class BAPI_INCINV_CREATE_HEADER : object, ISAPType {
        
        /// <summary>
        /// The backing fields are touched only by their own property pair, so a getter always
        /// returns exactly the last value set. Because of the Serializable attribute,
        /// formatter-based serialization captures these private fields, while XmlSerializer works
        /// through the public properties.
        /// </summary>
        private string _Invoice_Ind;
        
        /// <summary>
        /// Doc_Type and the other code-like strings are free text. The class holds no list of
        /// allowed values, so an unknown code is stored and serialized unchanged.
        /// </summary>
        private string _Doc_Type;
        
        /// <summary>
        /// Dates are held as strings, so nothing is parsed here. Text of any format, or an empty
        /// string, is stored and serialized as given, and a malformed date goes undetected by this
        /// class. The same holds for every other string date field below.
        /// </summary>
        private string _Doc_Date;
        
        private string _Pstng_Date;
        
        private string _Ref_Doc_No;
        
        /// <summary>
        /// Comp_Code and the other strings are neither trimmed nor padded, so a value with stray
        /// spaces is serialized with those spaces included.
        /// </summary>
        private string _Comp_Code;
        
        private string _Diff_Inv;
        
        /// <summary>
        /// Currency and Currency_Iso are separate fields with no link between them. Assigning one
        /// leaves the other untouched, so any agreement between the two codes must come from the
        /// caller.
        /// </summary>
        private string _Currency;
        
        private string _Currency_Iso;
        
        /// <summary>
        /// Exch_Rate and Exch_Rate_V are independent decimals that default to 0. The class neither
        /// derives one from the other nor checks sign or range, so a zero or negative rate is
        /// stored as given.
        /// </summary>
        private decimal _Exch_Rate;
        
        private decimal _Exch_Rate_V;
        
        /// <summary>
        /// Gross_Amount is not computed from any other value, including the rows kept in the
        /// separate item table. Unless the caller assigns it, it stays 0 and is written as 0.
        /// </summary>
        private decimal _Gross_Amount;
        
        /// <summary>
        /// Calc_Tax_Ind and the other fields ending in Ind are strings rather than bool, so any
        /// text is accepted and no true/false mapping happens here. Whatever character the
        /// receiving side expects must be assigned literally by the caller.
        /// </summary>
        private string _Calc_Tax_Ind;
        
        private string _Pmnttrms;
        
        private string _Bline_Date;
        
        /// <summary>
        /// Dsct_Days1 through Dsct_Pct2 are decimals, so fractional values such as 2.5 are kept
        /// exactly. No code here enforces whole numbers, bounds, or any relation between the first
        /// and second values of each pair.
        /// </summary>
        private decimal _Dsct_Days1;
        
        private decimal _Dsct_Days2;
        
        private decimal _Netterms;
        
        private decimal _Dsct_Pct1;
        
        private decimal _Dsct_Pct2;
        
        private string _Iv_Category;
        
        private string _Header_Txt;
        
        private string _Pmnt_Block;
        
        /// <summary>
        /// Del_Costs is a decimal, while the two strings that share its prefix are independent of
        /// it. Setting a nonzero amount neither requires nor fills them.
        /// </summary>
        private decimal _Del_Costs;
        
        private string _Del_Costs_Taxc;
        
        private string _Del_Costs_Taxj;
        
        private string _Person_Ext;
        
        private string _Pymt_Meth;
        
        private string _Pmtmthsupl;
        
        private string _Inv_Doc_No;
        
        private string _Scbank_Ind;
        
        private string _Supcountry;
        
        private string _Bllsrv_Ind;
        
        /// <summary>
        /// Ref_Doc_No_Long is stored apart from Ref_Doc_No, and nothing copies or truncates between
        /// them. Filling only one leaves the other null, so its element is omitted.
        /// </summary>
        private string _Ref_Doc_No_Long;
        
        /// <summary>
        /// Dsct_Amount is not derived from the percentage fields. Like every decimal here, it is
        /// serialized even when it was never set.
        /// </summary>
        private decimal _Dsct_Amount;
        
        private string _Po_Sub_No;
        
        private string _Po_Checkdg;
        
        private string _Po_Ref_No;
        
        private string _Payee_Payer;
        
        private string _Partner_Bk;
        
        private string _Housebankid;
        
        private string _Alloc_Nmbr;
        
        private string _Paymt_Ref;
        
        private string _Inv_Ref_No;
        
        /// <summary>
        /// Inv_Year is a string, so text with non-digits passes through without any numeric or
        /// range check.
        /// </summary>
        private string _Inv_Year;
        
        private string _Inv_Rec_Date;
        
        private string _Planning_Level;
        
        private string _Planning_Date;
        
        private string _Fixedterms;
        
        private string _Bus_Area;
        
        private string _Lot_Number;
        
        private string _Item_Text;
        
        private string _J_1bnftype;
        
        private string _Eu_Triang_Deal;
        
        private string _Repcountry;
        
        private string _Vat_Reg_No;
        
        /// <summary>
        /// XmlSerializer writes no element for a null string member when IsNullable is left at its
        /// default of false. A property that was never assigned therefore produces no INVOICE_IND
        /// element, while an empty string produces an empty element, so the receiver sees the two
        /// cases differently.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("INVOICE_IND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Invoice_Ind {
            get {
                return this._Invoice_Ind;
            }
            // The setter stores the value without any check. Assigning null puts the property back
            // into its never-set state, so its element is omitted again.
            set {
                this._Invoice_Ind = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("DOC_TYPE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Doc_Type {
            get {
                return this._Doc_Type;
            }
            set {
                this._Doc_Type = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("DOC_DATE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Doc_Date {
            get {
                return this._Doc_Date;
            }
            set {
                this._Doc_Date = value;
            }
        }
        
        /// <summary>
        /// Pstng_Date is independent of Doc_Date, and no ordering or consistency between the two
        /// dates is checked.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("PSTNG_DATE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Pstng_Date {
            get {
                return this._Pstng_Date;
            }
            set {
                this._Pstng_Date = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("REF_DOC_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ref_Doc_No {
            get {
                return this._Ref_Doc_No;
            }
            set {
                this._Ref_Doc_No = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute("DIFF_INV", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Diff_Inv {
            get {
                return this._Diff_Inv;
            }
            set {
                this._Diff_Inv = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("CURRENCY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Currency {
            get {
                return this._Currency;
            }
            set {
                this._Currency = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("CURRENCY_ISO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Currency_Iso {
            get {
                return this._Currency_Iso;
            }
            set {
                this._Currency_Iso = value;
            }
        }
        
        /// <summary>
        /// Decimal is a value type and there is no matching Specified flag, so XmlSerializer always
        /// writes EXCH_RATE, and an unset rate looks the same as an explicit 0. For example, a
        /// header with only Currency set to "EUR" serializes a CURRENCY element, one element
        /// holding 0 for each of the ten decimal properties, and no other string elements.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("EXCH_RATE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Exch_Rate {
            get {
                return this._Exch_Rate;
            }
            set {
                this._Exch_Rate = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("EXCH_RATE_V", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Exch_Rate_V {
            get {
                return this._Exch_Rate_V;
            }
            set {
                this._Exch_Rate_V = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("GROSS_AMOUNT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Gross_Amount {
            get {
                return this._Gross_Amount;
            }
            set {
                this._Gross_Amount = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("CALC_TAX_IND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Calc_Tax_Ind {
            get {
                return this._Calc_Tax_Ind;
            }
            set {
                this._Calc_Tax_Ind = value;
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
        
        /// <summary>
        /// Dsct_Pct2, like Dsct_Pct1, has no range check, so values above 100 or below 0 are stored
        /// and written unchanged.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("DSCT_PCT2", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Dsct_Pct2 {
            get {
                return this._Dsct_Pct2;
            }
            set {
                this._Dsct_Pct2 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IV_CATEGORY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Iv_Category {
            get {
                return this._Iv_Category;
            }
            set {
                this._Iv_Category = value;
            }
        }
        
        /// <summary>
        /// Header_Txt has no length limit in this class, so long text is serialized in full.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("HEADER_TXT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Header_Txt {
            get {
                return this._Header_Txt;
            }
            set {
                this._Header_Txt = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute("DEL_COSTS", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Del_Costs {
            get {
                return this._Del_Costs;
            }
            set {
                this._Del_Costs = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("DEL_COSTS_TAXC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Del_Costs_Taxc {
            get {
                return this._Del_Costs_Taxc;
            }
            set {
                this._Del_Costs_Taxc = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("DEL_COSTS_TAXJ", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Del_Costs_Taxj {
            get {
                return this._Del_Costs_Taxj;
            }
            set {
                this._Del_Costs_Taxj = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PERSON_EXT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Person_Ext {
            get {
                return this._Person_Ext;
            }
            set {
                this._Person_Ext = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute("PMTMTHSUPL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Pmtmthsupl {
            get {
                return this._Pmtmthsupl;
            }
            set {
                this._Pmtmthsupl = value;
            }
        }
        
        /// <summary>
        /// Inv_Doc_No is settable like any other property, and nothing in this class fills it. It
        /// stays null, and its element is omitted, unless it is assigned.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("INV_DOC_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Inv_Doc_No {
            get {
                return this._Inv_Doc_No;
            }
            set {
                this._Inv_Doc_No = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute("BLLSRV_IND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Bllsrv_Ind {
            get {
                return this._Bllsrv_Ind;
            }
            set {
                this._Bllsrv_Ind = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("REF_DOC_NO_LONG", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ref_Doc_No_Long {
            get {
                return this._Ref_Doc_No_Long;
            }
            set {
                this._Ref_Doc_No_Long = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("DSCT_AMOUNT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Dsct_Amount {
            get {
                return this._Dsct_Amount;
            }
            set {
                this._Dsct_Amount = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute("PAYEE_PAYER", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Payee_Payer {
            get {
                return this._Payee_Payer;
            }
            set {
                this._Payee_Payer = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PARTNER_BK", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Partner_Bk {
            get {
                return this._Partner_Bk;
            }
            set {
                this._Partner_Bk = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("HOUSEBANKID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Housebankid {
            get {
                return this._Housebankid;
            }
            set {
                this._Housebankid = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute("PAYMT_REF", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Paymt_Ref {
            get {
                return this._Paymt_Ref;
            }
            set {
                this._Paymt_Ref = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("INV_REF_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Inv_Ref_No {
            get {
                return this._Inv_Ref_No;
            }
            set {
                this._Inv_Ref_No = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("INV_YEAR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Inv_Year {
            get {
                return this._Inv_Year;
            }
            set {
                this._Inv_Year = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("INV_REC_DATE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Inv_Rec_Date {
            get {
                return this._Inv_Rec_Date;
            }
            set {
                this._Inv_Rec_Date = value;
            }
        }
        
        /// <summary>
        /// Planning_Level and Planning_Date are independent, so filling one neither requires nor
        /// sets the other.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("PLANNING_LEVEL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Planning_Level {
            get {
                return this._Planning_Level;
            }
            set {
                this._Planning_Level = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PLANNING_DATE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Planning_Date {
            get {
                return this._Planning_Date;
            }
            set {
                this._Planning_Date = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("FIXEDTERMS", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Fixedterms {
            get {
                return this._Fixedterms;
            }
            set {
                this._Fixedterms = value;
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
        
        [System.Xml.Serialization.XmlElementAttribute("LOT_NUMBER", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Lot_Number {
            get {
                return this._Lot_Number;
            }
            set {
                this._Lot_Number = value;
            }
        }
        
        /// <summary>
        /// Item_Text here is a separate field from the property of the same name on the item rows.
        /// Both map to an ITEM_TEXT element, but setting one has no effect on the other.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ITEM_TEXT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Item_Text {
            get {
                return this._Item_Text;
            }
            set {
                this._Item_Text = value;
            }
        }
        
        /// <summary>
        /// The written element name is exactly the attribute string J_1BNFTYPE, which differs in
        /// case from the property name. Only the attribute string decides what appears in the XML.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("J_1BNFTYPE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string J_1bnftype {
            get {
                return this._J_1bnftype;
            }
            set {
                this._J_1bnftype = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("EU_TRIANG_DEAL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Eu_Triang_Deal {
            get {
                return this._Eu_Triang_Deal;
            }
            set {
                this._Eu_Triang_Deal = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("REPCOUNTRY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Repcountry {
            get {
                return this._Repcountry;
            }
            set {
                this._Repcountry = value;
            }
        }
        
        /// <summary>
        /// To add a property, pair a private field with a get/set property and give it an
        /// XmlElementAttribute whose string is the exact element name required. XmlSerializer takes
        /// the name from that string and skips any property that lacks a public setter.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("VAT_REG_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Vat_Reg_No {
            get {
                return this._Vat_Reg_No;
            }
            set {
                this._Vat_Reg_No = value;
            }
        }
    }
}

#pragma warning restore 1591
