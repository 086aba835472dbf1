/*
 * A flat data holder for one item record: each public property reads and writes its own private
 * backing field, and its XmlElement attribute gives that property an upper-case element name for
 * System.Xml.Serialization. Values get in through the setters, through XmlSerializer filling a new
 * instance made with the implicit parameterless constructor, or through runtime serialization of
 * the private fields. No member reads or writes another member, so there is no shared state and no
 * required order of calls. Some values are decimal and the rest are string, and that type alone
 * decides how absent, empty or malformed input behaves.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes {
    using System.Xml.Serialization;
    
    
    /// <summary>
    /// SerializableAttribute lets runtime serializers copy the private backing fields by their
    /// names. Renaming a field therefore changes that serialized form, while the XML form follows
    /// only the XmlElement strings on the properties. BAPIInformationAttribute pairs the class with
    /// the ABAP name BAPIMEPOITEM, which is the same text as the class name, so a rename of the
    /// class leaves that name unchanged. The class adds nothing to ISAPType beyond these
    /// properties.
    /// </summary>
    [System.SerializableAttribute()]
    [BAPIInformationAttribute(ABAPName="BAPIMEPOITEM")]
    public class BAPIMEPOITEM : ISAPType {
        
        /// <summary>
        /// Every backing field starts at its language default: null for each string and 0 for each
        /// decimal. No constructor or initializer changes that, so a fresh instance that
        /// XmlSerializer writes out has no elements for its strings and an element holding 0 for
        /// each of its decimals.
        /// </summary>
        private string _Po_Item;
        
        /// <summary>
        /// Like every string field here, this one keeps exactly what the setter receives. There is
        /// no trimming, padding, case change or length limit, so a value longer than the receiving
        /// side accepts is caught only outside this class.
        /// </summary>
        private string _Delete_Ind;
        
        private string _Short_Text;
        
        private string _Material;
        
        private string _Material_External;
        
        private string _Material_Guid;
        
        private string _Material_Version;
        
        private string _Ematerial;
        
        private string _Ematerial_External;
        
        private string _Ematerial_Guid;
        
        private string _Ematerial_Version;
        
        private string _Plant;
        
        private string _Stge_Loc;
        
        private string _Trackingno;
        
        private string _Matl_Group;
        
        private string _Info_Rec;
        
        private string _Vend_Mat;
        
        /// <summary>
        /// This is the first decimal field. Decimal is a value type, so it is never null, and
        /// "never set" looks the same as an explicit 0 both in memory and in the XML.
        /// </summary>
        private decimal _Quantity;
        
        private string _Po_Unit;
        
        private string _Po_Unit_Iso;
        
        private string _Orderpr_Un;
        
        private string _Orderpr_Un_Iso;
        
        /// <summary>
        /// Conv_Num1 and Conv_Den1 are stored side by side, but nothing in the class divides one by
        /// the other or links them. A 0 in either is kept and serialized as 0 without error.
        /// </summary>
        private decimal _Conv_Num1;
        
        private decimal _Conv_Den1;
        
        private decimal _Net_Price;
        
        private decimal _Price_Unit;
        
        private decimal _Gr_Pr_Time;
        
        private string _Tax_Code;
        
        private string _Bon_Grp1;
        
        private string _Qual_Insp;
        
        private string _Info_Upd;
        
        private string _Prnt_Price;
        
        private string _Est_Price;
        
        private decimal _Reminder1;
        
        private decimal _Reminder2;
        
        private decimal _Reminder3;
        
        private decimal _Over_Dlv_Tol;
        
        private string _Unlimited_Dlv;
        
        private decimal _Under_Dlv_Tol;
        
        private string _Val_Type;
        
        private string _No_More_Gr;
        
        private string _Final_Inv;
        
        private string _Item_Cat;
        
        private string _Acctasscat;
        
        private string _Distrib;
        
        private string _Part_Inv;
        
        private string _Gr_Ind;
        
        private string _Gr_Non_Val;
        
        private string _Ir_Ind;
        
        private string _Free_Item;
        
        private string _Gr_Basediv;
        
        private string _Ackn_Reqd;
        
        private string _Acknowl_No;
        
        private string _Agreement;
        
        private string _Agmt_Item;
        
        private string _Shipping;
        
        private string _Customer;
        
        private string _Cond_Group;
        
        private string _No_Disct;
        
        private decimal _Plan_Del;
        
        private decimal _Net_Weight;
        
        private string _Weightunit;
        
        private string _Weightunit_Iso;
        
        private string _Taxjurcode;
        
        private string _Ctrl_Key;
        
        private string _Conf_Ctrl;
        
        private string _Rev_Lev;
        
        private string _Fund;
        
        private string _Funds_Ctr;
        
        private string _Cmmt_Item;
        
        /// <summary>
        /// _Pricedate and _Price_Date are separate fields behind separate elements, PRICEDATE and
        /// PRICE_DATE. Writing one never touches the other, and an incoming document that carries
        /// only one of them leaves the other null.
        /// </summary>
        private string _Pricedate;
        
        private string _Price_Date;
        
        private decimal _Gross_Wt;
        
        private decimal _Volume;
        
        private string _Volumeunit;
        
        private string _Volumeunit_Iso;
        
        private string _Incoterms1;
        
        private string _Incoterms2;
        
        private string _Pre_Vendor;
        
        private string _Vend_Part;
        
        private string _Hl_Item;
        
        private string _Gr_To_Date;
        
        private string _Supp_Vendor;
        
        private string _Sc_Vendor;
        
        private string _Kanban_Ind;
        
        private string _Ers;
        
        private string _R_Promo;
        
        private decimal _Points;
        
        private string _Point_Unit;
        
        private string _Point_Unit_Iso;
        
        private string _Season;
        
        private string _Season_Yr;
        
        private string _Bon_Grp2;
        
        private string _Bon_Grp3;
        
        private string _Sett_Item;
        
        private decimal _Minremlife;
        
        private string _Rfq_No;
        
        private string _Rfq_Item;
        
        private string _Preq_No;
        
        private string _Preq_Item;
        
        private string _Ref_Doc;
        
        private string _Ref_Item;
        
        private string _Si_Cat;
        
        private string _Ret_Item;
        
        private string _At_Relev;
        
        private string _Order_Reason;
        
        private string _Bras_Nbm;
        
        private string _Matl_Usage;
        
        private string _Mat_Origin;
        
        private string _In_House;
        
        private string _Indus3;
        
        private string _Inf_Index;
        
        private string _Until_Date;
        
        private string _Deliv_Compl;
        
        private string _Part_Deliv;
        
        private string _Ship_Blocked;
        
        private string _Preq_Name;
        
        private string _Period_Ind_Expiration_Date;
        
        private string _Int_Obj_No;
        
        private string _Pckg_No;
        
        private string _Batch;
        
        private string _Vendrbatch;
        
        private string _Calctype;
        
        private string _Grant_Nbr;
        
        private string _Cmmt_Item_Long;
        
        private string _Func_Area_Long;
        
        private string _No_Rounding;
        
        private string _Po_Price;
        
        private string _Suppl_Stloc;
        
        private string _Srv_Based_Iv;
        
        private string _Funds_Res;
        
        private string _Res_Item;
        
        private string _Orig_Accept;
        
        private string _Alloc_Tbl;
        
        private string _Alloc_Tbl_Item;
        
        private string _Src_Stock_Type;
        
        private string _Reason_Rej;
        
        private string _Crm_Sales_Order_No;
        
        private string _Crm_Sales_Order_Item_No;
        
        private string _Crm_Ref_Sales_Order_No;
        
        private string _Crm_Ref_So_Item_No;
        
        private string _Prio_Urgency;
        
        private string _Prio_Requirement;
        
        private string _Reason_Code;

        /// <summary>
        /// The element name in the attribute, not the property name, fixes the XML. Renaming the
        /// property keeps the output the same, while changing "PO_ITEM" breaks every document
        /// already written with the old name. Because the value is a string and not a number,
        /// leading zeros survive a round trip: "00010" is written as
        /// &lt;PO_ITEM&gt;00010&lt;/PO_ITEM&gt; and read back as "00010", whereas an int would read
        /// back as 10.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("PO_ITEM")]
        public string Po_Item {
            get {
                return this._Po_Item;
            }
            set {
                this._Po_Item = value;
            }
        }
        
        /// <summary>
        /// For a string element with no IsNullable setting, XmlSerializer leaves out a null value
        /// entirely, but writes an empty string as an empty element. On reading, an absent element
        /// leaves the property null and an empty element gives "". Code that checks this value has
        /// to treat null and "" as two different cases.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("DELETE_IND")]
        public string Delete_Ind {
            get {
                return this._Delete_Ind;
            }
            set {
                this._Delete_Ind = value;
            }
        }
        
        /// <summary>
        /// The setter stores any text, including characters such as &lt; and &amp;. XmlSerializer
        /// escapes those on writing and unescapes them on reading, so the stored string comes back
        /// unchanged after a round trip.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("SHORT_TEXT")]
        public string Short_Text {
            get {
                return this._Short_Text;
            }
            set {
                this._Short_Text = value;
            }
        }
        
        /// <summary>
        /// Material, Material_External, Material_Guid and Material_Version are four independent
        /// strings. Setting one never fills or clears the others, so keeping them consistent is up
        /// to whoever assigns them.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("MATERIAL")]
        public string Material {
            get {
                return this._Material;
            }
            set {
                this._Material = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("MATERIAL_EXTERNAL")]
        public string Material_External {
            get {
                return this._Material_External;
            }
            set {
                this._Material_External = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("MATERIAL_GUID")]
        public string Material_Guid {
            get {
                return this._Material_Guid;
            }
            set {
                this._Material_Guid = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("MATERIAL_VERSION")]
        public string Material_Version {
            get {
                return this._Material_Version;
            }
            set {
                this._Material_Version = value;
            }
        }
        
        /// <summary>
        /// The Ematerial group repeats the Material pattern with its own four fields. No member
        /// copies values between the two groups, so assigning Material leaves Ematerial as it was,
        /// and the other way round.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("EMATERIAL")]
        public string Ematerial {
            get {
                return this._Ematerial;
            }
            set {
                this._Ematerial = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("EMATERIAL_EXTERNAL")]
        public string Ematerial_External {
            get {
                return this._Ematerial_External;
            }
            set {
                this._Ematerial_External = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("EMATERIAL_GUID")]
        public string Ematerial_Guid {
            get {
                return this._Ematerial_Guid;
            }
            set {
                this._Ematerial_Guid = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("EMATERIAL_VERSION")]
        public string Ematerial_Version {
            get {
                return this._Ematerial_Version;
            }
            set {
                this._Ematerial_Version = value;
            }
        }
        
        /// <summary>
        /// Plant is a free string with no lookup or format check. An empty string is written as
        /// &lt;PLANT /&gt; and a null leaves the element out.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("PLANT")]
        public string Plant {
            get {
                return this._Plant;
            }
            set {
                this._Plant = value;
            }
        }
        
        /// <summary>
        /// Stge_Loc is kept independently of Plant. Nothing here checks that the two belong
        /// together, so any pair of values can be stored and serialized.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("STGE_LOC")]
        public string Stge_Loc {
            get {
                return this._Stge_Loc;
            }
            set {
                this._Stge_Loc = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("TRACKINGNO")]
        public string Trackingno {
            get {
                return this._Trackingno;
            }
            set {
                this._Trackingno = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("MATL_GROUP")]
        public string Matl_Group {
            get {
                return this._Matl_Group;
            }
            set {
                this._Matl_Group = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("INFO_REC")]
        public string Info_Rec {
            get {
                return this._Info_Rec;
            }
            set {
                this._Info_Rec = value;
            }
        }
        
        /// <summary>
        /// The text is stored as given. Element matching on read is case-sensitive, so a document
        /// carrying &lt;vend_mat&gt; instead of &lt;VEND_MAT&gt; leaves this property null, and
        /// XmlSerializer skips the unknown element without failing.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("VEND_MAT")]
        public string Vend_Mat {
            get {
                return this._Vend_Mat;
            }
            set {
                this._Vend_Mat = value;
            }
        }
        
        /// <summary>
        /// Decimal properties always appear in the output, because the class has no
        /// ShouldSerializeQuantity method and no QuantitySpecified member. An instance that never
        /// had Quantity set still writes &lt;QUANTITY&gt;0&lt;/QUANTITY&gt;. When reading, an
        /// absent QUANTITY element leaves 0 in place, but an empty &lt;QUANTITY /&gt; element makes
        /// Deserialize throw, because an empty string cannot be parsed as a decimal.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("QUANTITY")]
        public decimal Quantity {
            get {
                return this._Quantity;
            }
            set {
                this._Quantity = value;
            }
        }
        
        /// <summary>
        /// Po_Unit and Po_Unit_Iso are two strings with no mapping between them. Setting one leaves
        /// the other null unless it is assigned as well.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("PO_UNIT")]
        public string Po_Unit {
            get {
                return this._Po_Unit;
            }
            set {
                this._Po_Unit = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PO_UNIT_ISO")]
        public string Po_Unit_Iso {
            get {
                return this._Po_Unit_Iso;
            }
            set {
                this._Po_Unit_Iso = value;
            }
        }
        
        /// <summary>
        /// Orderpr_Un and Orderpr_Un_Iso follow the same pattern as the Po_Unit pair. They are
        /// independent strings, and no code compares them with Po_Unit.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ORDERPR_UN")]
        public string Orderpr_Un {
            get {
                return this._Orderpr_Un;
            }
            set {
                this._Orderpr_Un = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ORDERPR_UN_ISO")]
        public string Orderpr_Un_Iso {
            get {
                return this._Orderpr_Un_Iso;
            }
            set {
                this._Orderpr_Un_Iso = value;
            }
        }
        
        /// <summary>
        /// The numerator is stored as given, and negatives and 0 pass through. Decimal holds about
        /// 28 to 29 significant digits, so an incoming value with more digits than that makes
        /// deserialization fail with an overflow instead of rounding.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("CONV_NUM1")]
        public decimal Conv_Num1 {
            get {
                return this._Conv_Num1;
            }
            set {
                this._Conv_Num1 = value;
            }
        }
        
        /// <summary>
        /// The denominator is held apart from Conv_Num1. Because no division happens in this class,
        /// a 0 here causes no exception in this class; it is simply written out as
        /// &lt;CONV_DEN1&gt;0&lt;/CONV_DEN1&gt;.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("CONV_DEN1")]
        public decimal Conv_Den1 {
            get {
                return this._Conv_Den1;
            }
            set {
                this._Conv_Den1 = value;
            }
        }
        
        /// <summary>
        /// XmlSerializer formats decimals with the invariant culture, so the output always uses "."
        /// as the separator whatever the thread culture is. Decimal keeps its scale, so 12.50m is
        /// written as "12.50", not "12.5". On reading, "12,50" or a value with a thousands
        /// separator such as "1,250.00" fails to parse.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("NET_PRICE")]
        public decimal Net_Price {
            get {
                return this._Net_Price;
            }
            set {
                this._Net_Price = value;
            }
        }
        
        /// <summary>
        /// Price_Unit is a separate decimal with no computed link to Net_Price. Changing one leaves
        /// the other as it was, and a 0 here is stored without complaint.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("PRICE_UNIT")]
        public decimal Price_Unit {
            get {
                return this._Price_Unit;
            }
            set {
                this._Price_Unit = value;
            }
        }
        
        /// <summary>
        /// Gr_Pr_Time is a decimal like the quantities above. A fractional value such as 1.5m is
        /// kept and written as "1.5", because the type does not force whole numbers.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("GR_PR_TIME")]
        public decimal Gr_Pr_Time {
            get {
                return this._Gr_Pr_Time;
            }
            set {
                this._Gr_Pr_Time = value;
            }
        }
        
        /// <summary>
        /// Tax_Code is a free string with no validation. Whitespace such as " A1 " is stored and
        /// written as is.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("TAX_CODE")]
        public string Tax_Code {
            get {
                return this._Tax_Code;
            }
            set {
                this._Tax_Code = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("BON_GRP1")]
        public string Bon_Grp1 {
            get {
                return this._Bon_Grp1;
            }
            set {
                this._Bon_Grp1 = value;
            }
        }
        
        /// <summary>
        /// Qual_Insp, Info_Upd, Prnt_Price and Est_Price are strings that the setters do not limit
        /// to any fixed set of characters. Any text, including multi-character text, is accepted
        /// and serialized.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("QUAL_INSP")]
        public string Qual_Insp {
            get {
                return this._Qual_Insp;
            }
            set {
                this._Qual_Insp = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("INFO_UPD")]
        public string Info_Upd {
            get {
                return this._Info_Upd;
            }
            set {
                this._Info_Upd = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PRNT_PRICE")]
        public string Prnt_Price {
            get {
                return this._Prnt_Price;
            }
            set {
                this._Prnt_Price = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("EST_PRICE")]
        public string Est_Price {
            get {
                return this._Est_Price;
            }
            set {
                this._Est_Price = value;
            }
        }
        
        /// <summary>
        /// Reminder1, Reminder2 and Reminder3 are three unrelated decimals. No order between them
        /// is enforced, so 10, 5 and 20 are all stored as given, and negatives are allowed as well.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("REMINDER1")]
        public decimal Reminder1 {
            get {
                return this._Reminder1;
            }
            set {
                this._Reminder1 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("REMINDER2")]
        public decimal Reminder2 {
            get {
                return this._Reminder2;
            }
            set {
                this._Reminder2 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("REMINDER3")]
        public decimal Reminder3 {
            get {
                return this._Reminder3;
            }
            set {
                this._Reminder3 = value;
            }
        }
        
        /// <summary>
        /// Over_Dlv_Tol is a decimal that is always serialized, so it appears as 0 even when unset.
        /// Setting Unlimited_Dlv does not clear or override it; both values travel together exactly
        /// as assigned.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("OVER_DLV_TOL")]
        public decimal Over_Dlv_Tol {
            get {
                return this._Over_Dlv_Tol;
            }
            set {
                this._Over_Dlv_Tol = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("UNLIMITED_DLV")]
        public string Unlimited_Dlv {
            get {
                return this._Unlimited_Dlv;
            }
            set {
                this._Unlimited_Dlv = value;
            }
        }
        
        /// <summary>
        /// Under_Dlv_Tol is independent of Over_Dlv_Tol. Nothing checks that either one is in a
        /// range or that one is smaller than the other.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("UNDER_DLV_TOL")]
        public decimal Under_Dlv_Tol {
            get {
                return this._Under_Dlv_Tol;
            }
            set {
                this._Under_Dlv_Tol = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("VAL_TYPE")]
        public string Val_Type {
            get {
                return this._Val_Type;
            }
            set {
                this._Val_Type = value;
            }
        }
        
        /// <summary>
        /// No_More_Gr and Final_Inv take any string. The class does no mapping from bool, so code
        /// that sets them has to supply the exact text the receiving side expects.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("NO_MORE_GR")]
        public string No_More_Gr {
            get {
                return this._No_More_Gr;
            }
            set {
                this._No_More_Gr = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("FINAL_INV")]
        public string Final_Inv {
            get {
                return this._Final_Inv;
            }
            set {
                this._Final_Inv = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ITEM_CAT")]
        public string Item_Cat {
            get {
                return this._Item_Cat;
            }
            set {
                this._Item_Cat = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ACCTASSCAT")]
        public string Acctasscat {
            get {
                return this._Acctasscat;
            }
            set {
                this._Acctasscat = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("DISTRIB")]
        public string Distrib {
            get {
                return this._Distrib;
            }
            set {
                this._Distrib = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PART_INV")]
        public string Part_Inv {
            get {
                return this._Part_Inv;
            }
            set {
                this._Part_Inv = value;
            }
        }
        
        /// <summary>
        /// Gr_Ind, Gr_Non_Val and Ir_Ind are separate strings with no rule between them. Setting
        /// Gr_Non_Val while Gr_Ind is null is accepted, and on writing only Gr_Non_Val appears.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("GR_IND")]
        public string Gr_Ind {
            get {
                return this._Gr_Ind;
            }
            set {
                this._Gr_Ind = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("GR_NON_VAL")]
        public string Gr_Non_Val {
            get {
                return this._Gr_Non_Val;
            }
            set {
                this._Gr_Non_Val = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IR_IND")]
        public string Ir_Ind {
            get {
                return this._Ir_Ind;
            }
            set {
                this._Ir_Ind = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("FREE_ITEM")]
        public string Free_Item {
            get {
                return this._Free_Item;
            }
            set {
                this._Free_Item = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("GR_BASEDIV")]
        public string Gr_Basediv {
            get {
                return this._Gr_Basediv;
            }
            set {
                this._Gr_Basediv = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ACKN_REQD")]
        public string Ackn_Reqd {
            get {
                return this._Ackn_Reqd;
            }
            set {
                this._Ackn_Reqd = value;
            }
        }
        
        /// <summary>
        /// Acknowl_No is kept even when Ackn_Reqd is null or empty. There is no coupling between
        /// the two in either the setters or the serialization.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ACKNOWL_NO")]
        public string Acknowl_No {
            get {
                return this._Acknowl_No;
            }
            set {
                this._Acknowl_No = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("AGREEMENT")]
        public string Agreement {
            get {
                return this._Agreement;
            }
            set {
                this._Agreement = value;
            }
        }
        
        /// <summary>
        /// Agmt_Item is stored independently of Agreement. A document that carries only AGMT_ITEM
        /// leaves Agreement null after reading.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("AGMT_ITEM")]
        public string Agmt_Item {
            get {
                return this._Agmt_Item;
            }
            set {
                this._Agmt_Item = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("SHIPPING")]
        public string Shipping {
            get {
                return this._Shipping;
            }
            set {
                this._Shipping = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("CUSTOMER")]
        public string Customer {
            get {
                return this._Customer;
            }
            set {
                this._Customer = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("COND_GROUP")]
        public string Cond_Group {
            get {
                return this._Cond_Group;
            }
            set {
                this._Cond_Group = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("NO_DISCT")]
        public string No_Disct {
            get {
                return this._No_Disct;
            }
            set {
                this._No_Disct = value;
            }
        }
        
        /// <summary>
        /// Plan_Del is a decimal, so it defaults to 0 and is always written. To leave it out of the
        /// XML, a ShouldSerializePlan_Del method or a Plan_DelSpecified member would have to exist,
        /// and none is declared here.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("PLAN_DEL")]
        public decimal Plan_Del {
            get {
                return this._Plan_Del;
            }
            set {
                this._Plan_Del = value;
            }
        }
        
        /// <summary>
        /// Net_Weight has no unit of its own; the unit text lives in the separate Weightunit and
        /// Weightunit_Iso strings. Changing one does not convert or touch the other.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("NET_WEIGHT")]
        public decimal Net_Weight {
            get {
                return this._Net_Weight;
            }
            set {
                this._Net_Weight = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("WEIGHTUNIT")]
        public string Weightunit {
            get {
                return this._Weightunit;
            }
            set {
                this._Weightunit = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("WEIGHTUNIT_ISO")]
        public string Weightunit_Iso {
            get {
                return this._Weightunit_Iso;
            }
            set {
                this._Weightunit_Iso = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("TAXJURCODE")]
        public string Taxjurcode {
            get {
                return this._Taxjurcode;
            }
            set {
                this._Taxjurcode = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("CTRL_KEY")]
        public string Ctrl_Key {
            get {
                return this._Ctrl_Key;
            }
            set {
                this._Ctrl_Key = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("CONF_CTRL")]
        public string Conf_Ctrl {
            get {
                return this._Conf_Ctrl;
            }
            set {
                this._Conf_Ctrl = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("REV_LEV")]
        public string Rev_Lev {
            get {
                return this._Rev_Lev;
            }
            set {
                this._Rev_Lev = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("FUND")]
        public string Fund {
            get {
                return this._Fund;
            }
            set {
                this._Fund = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("FUNDS_CTR")]
        public string Funds_Ctr {
            get {
                return this._Funds_Ctr;
            }
            set {
                this._Funds_Ctr = value;
            }
        }
        
        /// <summary>
        /// Cmmt_Item is a different element from CMMT_ITEM_LONG further down. The two are never
        /// synchronized, so reading a document that fills only one of them leaves the other null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("CMMT_ITEM")]
        public string Cmmt_Item {
            get {
                return this._Cmmt_Item;
            }
            set {
                this._Cmmt_Item = value;
            }
        }
        
        /// <summary>
        /// Pricedate and Price_Date are stored as strings, so no date parsing or format check
        /// happens in either direction of serialization. For example, "2x" is kept and written as
        /// is, and a reader of these values has to parse them itself.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("PRICEDATE")]
        public string Pricedate {
            get {
                return this._Pricedate;
            }
            set {
                this._Pricedate = value;
            }
        }
        
        /// <summary>
        /// PRICE_DATE differs from PRICEDATE only by the underscore, but to XmlSerializer they are
        /// two different element names. A document written with one spelling does not fill the
        /// other property.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("PRICE_DATE")]
        public string Price_Date {
            get {
                return this._Price_Date;
            }
            set {
                this._Price_Date = value;
            }
        }
        
        /// <summary>
        /// Gross_Wt is not compared with Net_Weight, so a gross value below the net value is stored
        /// and serialized without error.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("GROSS_WT")]
        public decimal Gross_Wt {
            get {
                return this._Gross_Wt;
            }
            set {
                this._Gross_Wt = value;
            }
        }
        
        /// <summary>
        /// Volume is a plain decimal. Its unit text lives in Volumeunit and Volumeunit_Iso, which
        /// are assigned separately and default to null, so they are left out of the XML unless
        /// someone sets them.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("VOLUME")]
        public decimal Volume {
            get {
                return this._Volume;
            }
            set {
                this._Volume = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("VOLUMEUNIT")]
        public string Volumeunit {
            get {
                return this._Volumeunit;
            }
            set {
                this._Volumeunit = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("VOLUMEUNIT_ISO")]
        public string Volumeunit_Iso {
            get {
                return this._Volumeunit_Iso;
            }
            set {
                this._Volumeunit_Iso = value;
            }
        }
        
        /// <summary>
        /// Incoterms1 and Incoterms2 are two independent strings. Neither setter fills or checks
        /// the other.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("INCOTERMS1")]
        public string Incoterms1 {
            get {
                return this._Incoterms1;
            }
            set {
                this._Incoterms1 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("INCOTERMS2")]
        public string Incoterms2 {
            get {
                return this._Incoterms2;
            }
            set {
                this._Incoterms2 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PRE_VENDOR")]
        public string Pre_Vendor {
            get {
                return this._Pre_Vendor;
            }
            set {
                this._Pre_Vendor = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("VEND_PART")]
        public string Vend_Part {
            get {
                return this._Vend_Part;
            }
            set {
                this._Vend_Part = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("HL_ITEM")]
        public string Hl_Item {
            get {
                return this._Hl_Item;
            }
            set {
                this._Hl_Item = value;
            }
        }
        
        /// <summary>
        /// Gr_To_Date is held as text with no parsing. An empty string produces an empty
        /// &lt;GR_TO_DATE /&gt; element, while null leaves the element out.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("GR_TO_DATE")]
        public string Gr_To_Date {
            get {
                return this._Gr_To_Date;
            }
            set {
                this._Gr_To_Date = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("SUPP_VENDOR")]
        public string Supp_Vendor {
            get {
                return this._Supp_Vendor;
            }
            set {
                this._Supp_Vendor = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("SC_VENDOR")]
        public string Sc_Vendor {
            get {
                return this._Sc_Vendor;
            }
            set {
                this._Sc_Vendor = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("KANBAN_IND")]
        public string Kanban_Ind {
            get {
                return this._Kanban_Ind;
            }
            set {
                this._Kanban_Ind = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ERS")]
        public string Ers {
            get {
                return this._Ers;
            }
            set {
                this._Ers = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("R_PROMO")]
        public string R_Promo {
            get {
                return this._R_Promo;
            }
            set {
                this._R_Promo = value;
            }
        }
        
        /// <summary>
        /// Points is a decimal and is always written. Point_Unit and Point_Unit_Iso beside it are
        /// strings that may stay null, so an output can carry a number with no unit element next to
        /// it.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("POINTS")]
        public decimal Points {
            get {
                return this._Points;
            }
            set {
                this._Points = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("POINT_UNIT")]
        public string Point_Unit {
            get {
                return this._Point_Unit;
            }
            set {
                this._Point_Unit = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("POINT_UNIT_ISO")]
        public string Point_Unit_Iso {
            get {
                return this._Point_Unit_Iso;
            }
            set {
                this._Point_Unit_Iso = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("SEASON")]
        public string Season {
            get {
                return this._Season;
            }
            set {
                this._Season = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("SEASON_YR")]
        public string Season_Yr {
            get {
                return this._Season_Yr;
            }
            set {
                this._Season_Yr = value;
            }
        }
        
        /// <summary>
        /// Bon_Grp2 and Bon_Grp3 are separate from Bon_Grp1 above. All three are independent
        /// strings with no shared value.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("BON_GRP2")]
        public string Bon_Grp2 {
            get {
                return this._Bon_Grp2;
            }
            set {
                this._Bon_Grp2 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("BON_GRP3")]
        public string Bon_Grp3 {
            get {
                return this._Bon_Grp3;
            }
            set {
                this._Bon_Grp3 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("SETT_ITEM")]
        public string Sett_Item {
            get {
                return this._Sett_Item;
            }
            set {
                this._Sett_Item = value;
            }
        }
        
        /// <summary>
        /// Minremlife is a decimal that defaults to 0, and an absent element on reading leaves it
        /// at 0. Fractions and negatives pass through unchanged.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("MINREMLIFE")]
        public decimal Minremlife {
            get {
                return this._Minremlife;
            }
            set {
                this._Minremlife = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("RFQ_NO")]
        public string Rfq_No {
            get {
                return this._Rfq_No;
            }
            set {
                this._Rfq_No = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("RFQ_ITEM")]
        public string Rfq_Item {
            get {
                return this._Rfq_Item;
            }
            set {
                this._Rfq_Item = value;
            }
        }
        
        /// <summary>
        /// Preq_No and Preq_Item are strings, so numbering text such as leading zeros is kept
        /// exactly. Neither setter requires the other to be set.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("PREQ_NO")]
        public string Preq_No {
            get {
                return this._Preq_No;
            }
            set {
                this._Preq_No = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PREQ_ITEM")]
        public string Preq_Item {
            get {
                return this._Preq_Item;
            }
            set {
                this._Preq_Item = value;
            }
        }
        
        /// <summary>
        /// Ref_Doc and Ref_Item, like Rfq_No and Rfq_Item above, are independent pairs of strings.
        /// The class does not check that a document number and its item number are set together.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("REF_DOC")]
        public string Ref_Doc {
            get {
                return this._Ref_Doc;
            }
            set {
                this._Ref_Doc = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("REF_ITEM")]
        public string Ref_Item {
            get {
                return this._Ref_Item;
            }
            set {
                this._Ref_Item = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("SI_CAT")]
        public string Si_Cat {
            get {
                return this._Si_Cat;
            }
            set {
                this._Si_Cat = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("RET_ITEM")]
        public string Ret_Item {
            get {
                return this._Ret_Item;
            }
            set {
                this._Ret_Item = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("AT_RELEV")]
        public string At_Relev {
            get {
                return this._At_Relev;
            }
            set {
                this._At_Relev = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ORDER_REASON")]
        public string Order_Reason {
            get {
                return this._Order_Reason;
            }
            set {
                this._Order_Reason = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("BRAS_NBM")]
        public string Bras_Nbm {
            get {
                return this._Bras_Nbm;
            }
            set {
                this._Bras_Nbm = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("MATL_USAGE")]
        public string Matl_Usage {
            get {
                return this._Matl_Usage;
            }
            set {
                this._Matl_Usage = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("MAT_ORIGIN")]
        public string Mat_Origin {
            get {
                return this._Mat_Origin;
            }
            set {
                this._Mat_Origin = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("IN_HOUSE")]
        public string In_House {
            get {
                return this._In_House;
            }
            set {
                this._In_House = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("INDUS3")]
        public string Indus3 {
            get {
                return this._Indus3;
            }
            set {
                this._Indus3 = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("INF_INDEX")]
        public string Inf_Index {
            get {
                return this._Inf_Index;
            }
            set {
                this._Inf_Index = value;
            }
        }
        
        /// <summary>
        /// Until_Date is a string and is not parsed, so any text survives serialization. Comparing
        /// it with other values is left to the calling code.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("UNTIL_DATE")]
        public string Until_Date {
            get {
                return this._Until_Date;
            }
            set {
                this._Until_Date = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("DELIV_COMPL")]
        public string Deliv_Compl {
            get {
                return this._Deliv_Compl;
            }
            set {
                this._Deliv_Compl = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PART_DELIV")]
        public string Part_Deliv {
            get {
                return this._Part_Deliv;
            }
            set {
                this._Part_Deliv = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("SHIP_BLOCKED")]
        public string Ship_Blocked {
            get {
                return this._Ship_Blocked;
            }
            set {
                this._Ship_Blocked = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PREQ_NAME")]
        public string Preq_Name {
            get {
                return this._Preq_Name;
            }
            set {
                this._Preq_Name = value;
            }
        }
        
        /// <summary>
        /// The element name PERIOD_IND_EXPIRATION_DATE has to match incoming XML exactly, including
        /// case and every underscore. Any difference leaves the property null without an error.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("PERIOD_IND_EXPIRATION_DATE")]
        public string Period_Ind_Expiration_Date {
            get {
                return this._Period_Ind_Expiration_Date;
            }
            set {
                this._Period_Ind_Expiration_Date = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("INT_OBJ_NO")]
        public string Int_Obj_No {
            get {
                return this._Int_Obj_No;
            }
            set {
                this._Int_Obj_No = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PCKG_NO")]
        public string Pckg_No {
            get {
                return this._Pckg_No;
            }
            set {
                this._Pckg_No = value;
            }
        }
        
        /// <summary>
        /// Batch and Vendrbatch are separate strings. Setting one never copies into the other.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("BATCH")]
        public string Batch {
            get {
                return this._Batch;
            }
            set {
                this._Batch = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("VENDRBATCH")]
        public string Vendrbatch {
            get {
                return this._Vendrbatch;
            }
            set {
                this._Vendrbatch = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("CALCTYPE")]
        public string Calctype {
            get {
                return this._Calctype;
            }
            set {
                this._Calctype = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("GRANT_NBR")]
        public string Grant_Nbr {
            get {
                return this._Grant_Nbr;
            }
            set {
                this._Grant_Nbr = value;
            }
        }
        
        /// <summary>
        /// Cmmt_Item_Long is its own element, CMMT_ITEM_LONG. It is not derived from Cmmt_Item, and
        /// filling one does not fill the other.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("CMMT_ITEM_LONG")]
        public string Cmmt_Item_Long {
            get {
                return this._Cmmt_Item_Long;
            }
            set {
                this._Cmmt_Item_Long = value;
            }
        }
        
        /// <summary>
        /// Func_Area_Long stands alone. No shorter counterpart of it appears in this class.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("FUNC_AREA_LONG")]
        public string Func_Area_Long {
            get {
                return this._Func_Area_Long;
            }
            set {
                this._Func_Area_Long = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("NO_ROUNDING")]
        public string No_Rounding {
            get {
                return this._No_Rounding;
            }
            set {
                this._No_Rounding = value;
            }
        }
        
        /// <summary>
        /// Po_Price is a string even though other price values here are decimal. Its text passes
        /// through without decimal parsing, so an empty string or a non-numeric value causes no
        /// deserialization error.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("PO_PRICE")]
        public string Po_Price {
            get {
                return this._Po_Price;
            }
            set {
                this._Po_Price = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("SUPPL_STLOC")]
        public string Suppl_Stloc {
            get {
                return this._Suppl_Stloc;
            }
            set {
                this._Suppl_Stloc = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("SRV_BASED_IV")]
        public string Srv_Based_Iv {
            get {
                return this._Srv_Based_Iv;
            }
            set {
                this._Srv_Based_Iv = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("FUNDS_RES")]
        public string Funds_Res {
            get {
                return this._Funds_Res;
            }
            set {
                this._Funds_Res = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("RES_ITEM")]
        public string Res_Item {
            get {
                return this._Res_Item;
            }
            set {
                this._Res_Item = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ORIG_ACCEPT")]
        public string Orig_Accept {
            get {
                return this._Orig_Accept;
            }
            set {
                this._Orig_Accept = value;
            }
        }
        
        /// <summary>
        /// Alloc_Tbl and Alloc_Tbl_Item follow the same independent document-and-item pattern as
        /// the other reference pairs. There is no check that both are set together.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("ALLOC_TBL")]
        public string Alloc_Tbl {
            get {
                return this._Alloc_Tbl;
            }
            set {
                this._Alloc_Tbl = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("ALLOC_TBL_ITEM")]
        public string Alloc_Tbl_Item {
            get {
                return this._Alloc_Tbl_Item;
            }
            set {
                this._Alloc_Tbl_Item = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("SRC_STOCK_TYPE")]
        public string Src_Stock_Type {
            get {
                return this._Src_Stock_Type;
            }
            set {
                this._Src_Stock_Type = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("REASON_REJ")]
        public string Reason_Rej {
            get {
                return this._Reason_Rej;
            }
            set {
                this._Reason_Rej = value;
            }
        }
        
        /// <summary>
        /// The four Crm_* properties are free strings with no cross-checks between them. Each one
        /// is left out of the output while it is null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("CRM_SALES_ORDER_NO")]
        public string Crm_Sales_Order_No {
            get {
                return this._Crm_Sales_Order_No;
            }
            set {
                this._Crm_Sales_Order_No = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("CRM_SALES_ORDER_ITEM_NO")]
        public string Crm_Sales_Order_Item_No {
            get {
                return this._Crm_Sales_Order_Item_No;
            }
            set {
                this._Crm_Sales_Order_Item_No = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("CRM_REF_SALES_ORDER_NO")]
        public string Crm_Ref_Sales_Order_No {
            get {
                return this._Crm_Ref_Sales_Order_No;
            }
            set {
                this._Crm_Ref_Sales_Order_No = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("CRM_REF_SO_ITEM_NO")]
        public string Crm_Ref_So_Item_No {
            get {
                return this._Crm_Ref_So_Item_No;
            }
            set {
                this._Crm_Ref_So_Item_No = value;
            }
        }
        
        /// <summary>
        /// Prio_Urgency and Prio_Requirement are strings, so no numeric range applies. Text such as
        /// "01" keeps its leading zero.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("PRIO_URGENCY")]
        public string Prio_Urgency {
            get {
                return this._Prio_Urgency;
            }
            set {
                this._Prio_Urgency = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("PRIO_REQUIREMENT")]
        public string Prio_Requirement {
            get {
                return this._Prio_Requirement;
            }
            set {
                this._Prio_Requirement = value;
            }
        }
        
        /// <summary>
        /// Reason_Code is the last element of the class and behaves like every other string
        /// property: null is left out, "" gives an empty element, and an absent element leaves null
        /// after reading. A new field added to this class needs a backing field, a property and its
        /// own XmlElement name, or XmlSerializer will write it under the property name.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("REASON_CODE")]
        public string Reason_Code {
            get {
                return this._Reason_Code;
            }
            set {
                this._Reason_Code = value;
            }
        }
    }
}
