/*
 * Holds the values of one row tagged with the ABAP name BAPIESLLC as plain settable properties,
 * each backed by a private field and bound by an XmlElement attribute to an upper-case element
 * name. No member here validates, converts or derives a value: what a caller sets is what
 * XmlSerializer writes, and what it reads back is what the getters return. String members start as
 * null and are left out of the XML until set, while the decimal and byte members start at zero and
 * are always written. BAPIESLLCTable collects rows of this type and makes blank ones through
 * CreateNewRow.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System;
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// [Serializable] lets runtime formatters copy the private fields by their names, so renaming a
    /// field such as _Quantity changes that stored form even though the XML element names stay
    /// fixed by the attributes below.
    /// </summary>
    [System.SerializableAttribute()]
    [BAPIInformationAttribute(ABAPName = "BAPIESLLC")]
    public class BAPIESLLC : ISAPType {
        
        /// <summary>
        /// _Pckg_No and _Line_No are kept as strings, so any leading zeros or padding are written
        /// back exactly as set. The same PCKG_NO and LINE_NO element names recur in the BAPIESLLTX,
        /// BAPIESUC and BAPIESUCC rows.
        /// </summary>
        private string _Pckg_No;
        
        private string _Line_No;
        
        private string _Ext_Line;
        
        /// <summary>
        /// A byte holds only 0 to 255. Reading XML whose OUTL_LEVEL lies outside that range, or is
        /// not an integer, makes XmlSerializer throw. A missing element leaves 0, so an unset level
        /// and a level of 0 look the same.
        /// </summary>
        private byte _Outl_Level;
        
        private string _Outl_No;
        
        private string _Outl_Ind;
        
        /// <summary>
        /// _Subpckg_No is a separate string from _Pckg_No, so a row can carry both, and nothing
        /// here compares them.
        /// </summary>
        private string _Subpckg_No;
        
        private string _Service;
        
        private string _Serv_Type;
        
        private string _Edition;
        
        private string _Ssc_Item;
        
        private string _Ext_Serv;
        
        /// <summary>
        /// Like every decimal field here, _Quantity starts at 0 and has no null state, so
        /// XmlSerializer writes QUANTITY even for a row where only Short_Text was set. The value is
        /// formatted without regard to culture, so 12.5 goes out as "12.5" whatever the thread
        /// culture is.
        /// </summary>
        private decimal _Quantity;
        
        private string _Base_Uom;
        
        private string _Uom_Iso;
        
        /// <summary>
        /// _Ovf_Tol and _Ovf_Unlim are stored independently. Setting one never clears or checks the
        /// other.
        /// </summary>
        private decimal _Ovf_Tol;
        
        private string _Ovf_Unlim;
        
        /// <summary>
        /// _Price_Unit and _Gr_Price are only stored, and nothing here computes a value from them.
        /// An unset _Price_Unit is sent as 0 rather than left out.
        /// </summary>
        private decimal _Price_Unit;
        
        private decimal _Gr_Price;
        
        /// <summary>
        /// _From_Line and _To_Line are free text with no ordering check, so a To_Line lower than
        /// From_Line passes through unchanged.
        /// </summary>
        private string _From_Line;
        
        private string _To_Line;
        
        /// <summary>
        /// No length limit is applied to _Short_Text. Whatever string is set is the string that
        /// gets serialized.
        /// </summary>
        private string _Short_Text;
        
        private string _Distrib;
        
        private string _Pers_No;
        
        private string _Wagetype;
        
        /// <summary>
        /// The _Pln_, _Con_ and _Tmp_ fields come in pairs of a Pckg string and a Line string, each
        /// settable on its own. Nothing keeps the two halves of a pair filled together.
        /// </summary>
        private string _Pln_Pckg;
        
        private string _Pln_Line;
        
        private string _Con_Pckg;
        
        private string _Con_Line;
        
        private string _Tmp_Pckg;
        
        private string _Tmp_Line;
        
        private string _Ssc_Lim;
        
        private string _Limit_Line;
        
        /// <summary>
        /// _Target_Val, like the other decimals, is emitted as 0 when never set, so a receiver
        /// cannot tell an unset value from a real zero.
        /// </summary>
        private decimal _Target_Val;
        
        private string _Basline_No;
        
        private string _Basic_Line;
        
        /// <summary>
        /// _Alternat through _Eventual are strings set one by one. A null one is left out of the
        /// XML, so its element appears only after a caller fills it.
        /// </summary>
        private string _Alternat;
        
        private string _Bidder;
        
        private string _Supp_Line;
        
        /// <summary>
        /// _Open_Qty is held as a string, so its text is neither parsed nor formatted and goes out
        /// exactly as set.
        /// </summary>
        private string _Open_Qty;
        
        private string _Inform;
        
        private string _Blanket;
        
        private string _Eventual;
        
        /// <summary>
        /// _Tax_Code and _Taxjurcode are stored side by side with no check of one against the
        /// other.
        /// </summary>
        private string _Tax_Code;
        
        private string _Taxjurcode;
        
        private string _Price_Chg;
        
        private string _Matl_Group;
        
        /// <summary>
        /// _Date, _Begintime and _Endtime are plain strings with no date or time parsing, range
        /// check or formatting. The caller has to supply text already in the layout the receiving
        /// side expects.
        /// </summary>
        private string _Date;
        
        private string _Begintime;
        
        private string _Endtime;
        
        private string _Extpers_No;
        
        private string _Formula;
        
        /// <summary>
        /// The five _Form_Val fields are independent decimals rather than an array, so FORM_VAL1 to
        /// FORM_VAL5 are each written separately, with 0 for any left unset. _Formula is stored as
        /// text and is not evaluated against them here.
        /// </summary>
        private decimal _Form_Val1;
        
        private decimal _Form_Val2;
        
        private decimal _Form_Val3;
        
        private decimal _Form_Val4;
        
        private decimal _Form_Val5;
        
        /// <summary>
        /// _Userf1_Num is held as a string and _Userf2_Num as a decimal. As a result, USERF2_NUM is
        /// always written, while USERF1_NUM is left out as long as it stays null.
        /// </summary>
        private string _Userf1_Num;
        
        private decimal _Userf2_Num;
        
        private string _Userf1_Txt;
        
        private string _Userf2_Txt;
        
        /// <summary>
        /// _Hi_Line_No and _Extrefkey are plain strings, and nothing here looks them up against
        /// other rows.
        /// </summary>
        private string _Hi_Line_No;
        
        private string _Extrefkey;
        
        /// <summary>
        /// Setting _Delete_Ind only records a value. It removes nothing, and the row stays in any
        /// BAPIESLLCTable it was added to.
        /// </summary>
        private string _Delete_Ind;

        /// <summary>
        /// The attribute fixes the element name as PCKG_NO, so the property can be renamed without
        /// changing the XML. With no Form given, the element takes the namespace passed to the
        /// serializer, unlike BAPIESLLTX and BAPIESUC, whose elements are marked Unqualified. A
        /// null value is left out rather than written empty.
        /// </summary>
        [System.Xml.Serialization.XmlElement("PCKG_NO")]
        public string Pckg_No {
            get {
                return this._Pckg_No;
            }
            set {
                this._Pckg_No = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("LINE_NO")]
        public string Line_No {
            get {
                return this._Line_No;
            }
            set {
                this._Line_No = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("EXT_LINE")]
        public string Ext_Line {
            get {
                return this._Ext_Line;
            }
            set {
                this._Ext_Line = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("OUTL_LEVEL")]
        public byte Outl_Level {
            get {
                return this._Outl_Level;
            }
            set {
                this._Outl_Level = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("OUTL_NO")]
        public string Outl_No {
            get {
                return this._Outl_No;
            }
            set {
                this._Outl_No = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("OUTL_IND")]
        public string Outl_Ind {
            get {
                return this._Outl_Ind;
            }
            set {
                this._Outl_Ind = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("SUBPCKG_NO")]
        public string Subpckg_No {
            get {
                return this._Subpckg_No;
            }
            set {
                this._Subpckg_No = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("SERVICE")]
        public string Service {
            get {
                return this._Service;
            }
            set {
                this._Service = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("SERV_TYPE")]
        public string Serv_Type {
            get {
                return this._Serv_Type;
            }
            set {
                this._Serv_Type = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("EDITION")]
        public string Edition {
            get {
                return this._Edition;
            }
            set {
                this._Edition = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("SSC_ITEM")]
        public string Ssc_Item {
            get {
                return this._Ssc_Item;
            }
            set {
                this._Ssc_Item = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("EXT_SERV")]
        public string Ext_Serv {
            get {
                return this._Ext_Serv;
            }
            set {
                this._Ext_Serv = value;
            }
        }
        
        /// <summary>
        /// The setter accepts any decimal, including negatives. No rounding or scale change happens
        /// here, so 1.005 stays 1.005.
        /// </summary>
        [System.Xml.Serialization.XmlElement("QUANTITY")]
        public decimal Quantity {
            get {
                return this._Quantity;
            }
            set {
                this._Quantity = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("BASE_UOM")]
        public string Base_Uom {
            get {
                return this._Base_Uom;
            }
            set {
                this._Base_Uom = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("UOM_ISO")]
        public string Uom_Iso {
            get {
                return this._Uom_Iso;
            }
            set {
                this._Uom_Iso = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("OVF_TOL")]
        public decimal Ovf_Tol {
            get {
                return this._Ovf_Tol;
            }
            set {
                this._Ovf_Tol = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("OVF_UNLIM")]
        public string Ovf_Unlim {
            get {
                return this._Ovf_Unlim;
            }
            set {
                this._Ovf_Unlim = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("PRICE_UNIT")]
        public decimal Price_Unit {
            get {
                return this._Price_Unit;
            }
            set {
                this._Price_Unit = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("GR_PRICE")]
        public decimal Gr_Price {
            get {
                return this._Gr_Price;
            }
            set {
                this._Gr_Price = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("FROM_LINE")]
        public string From_Line {
            get {
                return this._From_Line;
            }
            set {
                this._From_Line = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("TO_LINE")]
        public string To_Line {
            get {
                return this._To_Line;
            }
            set {
                this._To_Line = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("SHORT_TEXT")]
        public string Short_Text {
            get {
                return this._Short_Text;
            }
            set {
                this._Short_Text = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("DISTRIB")]
        public string Distrib {
            get {
                return this._Distrib;
            }
            set {
                this._Distrib = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("PERS_NO")]
        public string Pers_No {
            get {
                return this._Pers_No;
            }
            set {
                this._Pers_No = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("WAGETYPE")]
        public string Wagetype {
            get {
                return this._Wagetype;
            }
            set {
                this._Wagetype = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("PLN_PCKG")]
        public string Pln_Pckg {
            get {
                return this._Pln_Pckg;
            }
            set {
                this._Pln_Pckg = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("PLN_LINE")]
        public string Pln_Line {
            get {
                return this._Pln_Line;
            }
            set {
                this._Pln_Line = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("CON_PCKG")]
        public string Con_Pckg {
            get {
                return this._Con_Pckg;
            }
            set {
                this._Con_Pckg = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("CON_LINE")]
        public string Con_Line {
            get {
                return this._Con_Line;
            }
            set {
                this._Con_Line = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("TMP_PCKG")]
        public string Tmp_Pckg {
            get {
                return this._Tmp_Pckg;
            }
            set {
                this._Tmp_Pckg = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("TMP_LINE")]
        public string Tmp_Line {
            get {
                return this._Tmp_Line;
            }
            set {
                this._Tmp_Line = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("SSC_LIM")]
        public string Ssc_Lim {
            get {
                return this._Ssc_Lim;
            }
            set {
                this._Ssc_Lim = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("LIMIT_LINE")]
        public string Limit_Line {
            get {
                return this._Limit_Line;
            }
            set {
                this._Limit_Line = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("TARGET_VAL")]
        public decimal Target_Val {
            get {
                return this._Target_Val;
            }
            set {
                this._Target_Val = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("BASLINE_NO")]
        public string Basline_No {
            get {
                return this._Basline_No;
            }
            set {
                this._Basline_No = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("BASIC_LINE")]
        public string Basic_Line {
            get {
                return this._Basic_Line;
            }
            set {
                this._Basic_Line = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("ALTERNAT")]
        public string Alternat {
            get {
                return this._Alternat;
            }
            set {
                this._Alternat = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("BIDDER")]
        public string Bidder {
            get {
                return this._Bidder;
            }
            set {
                this._Bidder = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("SUPP_LINE")]
        public string Supp_Line {
            get {
                return this._Supp_Line;
            }
            set {
                this._Supp_Line = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("OPEN_QTY")]
        public string Open_Qty {
            get {
                return this._Open_Qty;
            }
            set {
                this._Open_Qty = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("INFORM")]
        public string Inform {
            get {
                return this._Inform;
            }
            set {
                this._Inform = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("BLANKET")]
        public string Blanket {
            get {
                return this._Blanket;
            }
            set {
                this._Blanket = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("EVENTUAL")]
        public string Eventual {
            get {
                return this._Eventual;
            }
            set {
                this._Eventual = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("TAX_CODE")]
        public string Tax_Code {
            get {
                return this._Tax_Code;
            }
            set {
                this._Tax_Code = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("TAXJURCODE")]
        public string Taxjurcode {
            get {
                return this._Taxjurcode;
            }
            set {
                this._Taxjurcode = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("PRICE_CHG")]
        public string Price_Chg {
            get {
                return this._Price_Chg;
            }
            set {
                this._Price_Chg = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("MATL_GROUP")]
        public string Matl_Group {
            get {
                return this._Matl_Group;
            }
            set {
                this._Matl_Group = value;
            }
        }
        
        /// <summary>
        /// Date holds a string, not a DateTime, so the DATE element carries the raw text instead of
        /// a serializer-formatted date.
        /// </summary>
        [System.Xml.Serialization.XmlElement("DATE")]
        public string Date {
            get {
                return this._Date;
            }
            set {
                this._Date = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("BEGINTIME")]
        public string Begintime {
            get {
                return this._Begintime;
            }
            set {
                this._Begintime = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("ENDTIME")]
        public string Endtime {
            get {
                return this._Endtime;
            }
            set {
                this._Endtime = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("EXTPERS_NO")]
        public string Extpers_No {
            get {
                return this._Extpers_No;
            }
            set {
                this._Extpers_No = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("FORMULA")]
        public string Formula {
            get {
                return this._Formula;
            }
            set {
                this._Formula = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("FORM_VAL1")]
        public decimal Form_Val1 {
            get {
                return this._Form_Val1;
            }
            set {
                this._Form_Val1 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("FORM_VAL2")]
        public decimal Form_Val2 {
            get {
                return this._Form_Val2;
            }
            set {
                this._Form_Val2 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("FORM_VAL3")]
        public decimal Form_Val3 {
            get {
                return this._Form_Val3;
            }
            set {
                this._Form_Val3 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("FORM_VAL4")]
        public decimal Form_Val4 {
            get {
                return this._Form_Val4;
            }
            set {
                this._Form_Val4 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("FORM_VAL5")]
        public decimal Form_Val5 {
            get {
                return this._Form_Val5;
            }
            set {
                this._Form_Val5 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("USERF1_NUM")]
        public string Userf1_Num {
            get {
                return this._Userf1_Num;
            }
            set {
                this._Userf1_Num = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("USERF2_NUM")]
        public decimal Userf2_Num {
            get {
                return this._Userf2_Num;
            }
            set {
                this._Userf2_Num = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("USERF1_TXT")]
        public string Userf1_Txt {
            get {
                return this._Userf1_Txt;
            }
            set {
                this._Userf1_Txt = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("USERF2_TXT")]
        public string Userf2_Txt {
            get {
                return this._Userf2_Txt;
            }
            set {
                this._Userf2_Txt = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("HI_LINE_NO")]
        public string Hi_Line_No {
            get {
                return this._Hi_Line_No;
            }
            set {
                this._Hi_Line_No = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("EXTREFKEY")]
        public string Extrefkey {
            get {
                return this._Extrefkey;
            }
            set {
                this._Extrefkey = value;
            }
        }
        
        /// <summary>
        /// An unset Delete_Ind is omitted from the XML, while an empty string is written as an
        /// empty DELETE_IND element.
        /// </summary>
        [System.Xml.Serialization.XmlElement("DELETE_IND")]
        public string Delete_Ind {
            get {
                return this._Delete_Ind;
            }
            set {
                this._Delete_Ind = value;
            }
        }
    }
}
