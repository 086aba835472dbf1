/*
 * Holds one record of the ABAP structure named in the class attribute as plain data: one private
 * field per element, each behind a get/set property that only stores and returns it. XmlSerializer
 * maps each public property to an unqualified XML element with the upper-case name given in its
 * XmlElement attribute. The Serializable attribute lets runtime serialization copy the private
 * fields directly. Numeric columns are decimal and all others are string, so dates, times, flags,
 * keys and units pass through as raw text, never parsed or checked. No member reads another, so
 * properties can be set and read in any order.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System;
    using System.Xml.Serialization;

    /// <summary>
    /// Data Structure for BAPIEKPO
    /// </summary>
    [System.SerializableAttribute()]
    [BAPIInformationAttribute(ABAPName="BAPIEKPO")]
    public class BAPIEKPO : ISAPType
    {
        /// <summary>
        /// String backing fields start as null until set. Runtime serialization writes these
        /// private fields by name, so renaming or retyping one changes that form even though the
        /// XML element name, fixed on the property, stays the same.
        /// </summary>
        private string _Po_Number;
        private string _Po_Item;
        private string _Delete_Ind;
        private string _Status;
        /// <summary>
        /// Held as text, not DateTime, so no date parsing or culture rules apply here. Whatever
        /// format the source sends is kept exactly and must be parsed by the caller.
        /// </summary>
        private string _Changed_On;
        private string _Short_Text;
        private string _Material;
        private string _Pur_Mat;
        private string _Co_Code;
        private string _Plant;
        private string _Store_Loc;
        private string _Trackingno;
        private string _Mat_Grp;
        private string _Info_Rec;
        private string _Vend_Mat;
        /// <summary>
        /// Decimal backing fields start at 0, so a quantity that was never set cannot be told apart
        /// from one set to zero.
        /// </summary>
        private decimal _Target_Qty;
        /// <summary>
        /// Independent of _Target_Qty; neither value limits or updates the other.
        /// </summary>
        private decimal _Quantity;
        private string _Unit;
        private string _Orderpr_Un;
        /// <summary>
        /// The two numerator and denominator pairs are four separate fields and are never combined
        /// here. With Conv_Num1 = 3 and Conv_Den1 = 2 the class keeps 3 and 2, not 1.5, so a caller
        /// that divides them must handle a zero denominator itself.
        /// </summary>
        private decimal _Conv_Num1;
        private decimal _Conv_Den1;
        private decimal _Conv_Num2;
        private decimal _Conv_Den2;
        /// <summary>
        /// Price, price unit, net value and gross value are each stored as given and none is
        /// derived from another. With Net_Price = 100 and Price_Unit = 10, nothing here computes 10
        /// or any total.
        /// </summary>
        private decimal _Net_Price;
        private decimal _Price_Unit;
        /// <summary>
        /// Not recalculated from Quantity or Net_Price: setting Quantity to 5 after Net_Value is
        /// 500 leaves Net_Value at 500.
        /// </summary>
        private decimal _Net_Value;
        private decimal _Gros_Value;
        private string _Quot_Dead;
        private decimal _Gr_Pr_Time;
        private string _Tax_Code;
        private string _Sett_Grp1;
        private string _Qual_Insp;
        private string _Info_Upd;
        private string _Prnt_Price;
        private string _Est_Price;
        /// <summary>
        /// A decimal count that nothing here ties to Reminder1 through Reminder3; setting it to 2
        /// leaves all three reminder fields as they were.
        /// </summary>
        private decimal _Num_Remind;
        private decimal _Reminder1;
        private decimal _Reminder2;
        private decimal _Reminder3;
        /// <summary>
        /// The two tolerances are separate decimals and are not linked to the _Unlimited text, so
        /// setting one never clears or changes the others.
        /// </summary>
        private decimal _Overdeltol;
        /// <summary>
        /// Kept as text rather than bool, so no true/false mapping takes place in this class.
        /// </summary>
        private string _Unlimited;
        private decimal _Under_Tol;
        private string _Val_Type;
        private string _Val_Cat;
        private string _Rej_Ind;
        /// <summary>
        /// Free text of any length; no length limit is enforced here.
        /// </summary>
        private string _Comment;
        private string _Del_Compl;
        private string _Final_Inv;
        private string _Item_Cat;
        private string _Acctasscat;
        private string _Consumpt;
        private string _Distrib;
        private string _Part_Inv;
        private string _Gr_Ind;
        private string _Gr_Non_Val;
        private string _Ir_Ind;
        private string _Gr_Basediv;
        private string _Ackn_Reqd;
        private string _Acknowl_No;
        private string _Agreement;
        private string _Agmt_Item;
        private string _Recon_Date;
        private decimal _Agrcumqty;
        private decimal _Firm_Zone;
        private decimal _Trade_Off;
        private string _Bom_Expl;
        private string _Exclusion;
        private string _Base_Unit;
        private string _Shipping;
        private decimal _Outl_Targv;
        private decimal _Nond_Itax;
        private decimal _Relord_Qty;
        private string _Price_Date;
        private string _Doc_Cat;
        private decimal _Eff_Value;
        private string _Commitment;
        private string _Customer;
        private string _Address;
        private string _Cond_Group;
        private string _No_C_Disc;
        private string _Update_Grp;
        private decimal _Plan_Del;
        private decimal _Net_Weight;
        private string _Weightunit;
        private string _Tax_Jur_Cd;
        private string _Print_Rel;
        private string _Spec_Stock;
        private string _Setreserno;
        private string _Settlitmno;
        private string _Not_Chgbl;
        private string _Ctr_Key_Qm;
        private string _Cert_Type;
        private string _Ean_Upc;
        private string _Conf_Ctrl;
        private string _Rev_Lev;
        private string _Fund;
        private string _Funds_Ctr;
        private string _Cmmt_Item;
        private string _Ba_Partner;
        private string _Ptr_Ass_Ba;
        private string _Profit_Ctr;
        private string _Partner_Pc;
        private string _Price_Ctr;
        private decimal _Gross_Wght;
        private decimal _Volume;
        private string _Volumeunit;
        private string _Incoterms1;
        private string _Incoterms2;
        private string _Advance;
        private string _Prior_Vend;
        private string _Sub_Range;
        private string _Pckg_No;
        private string _Statistic;
        private string _Hl_Item;
        private string _Gr_To_Date;
        private string _Suppl_Vend;
        private string _Sc_Vendor;
        private string _Conf_Matl;
        private string _Mat_Cat;
        private string _Kanban_Ind;
        /// <summary>
        /// Unrelated to _Address; the two are stored and serialized separately.
        /// </summary>
        private string _Address2;
        private string _Int_Obj_No;
        private string _Ers;
        private string _Grsettfrom;
        private string _Last_Trans;
        private string _Trans_Time;
        private string _Ser_No;
        private string _Promotion;
        private string _Alloc_Tbl;
        private string _At_Item;
        private decimal _Points;
        private string _Points_Un;
        private string _Season_Ty;
        private string _Season_Yr;
        private string _Sett_Grp_2;
        private string _Sett_Grp_3;
        private string _Sett_Item;
        private string _Ml_Akt;
        private decimal _Remshlife;
        private string _Rfq;
        private string _Rfq_Item;
        private string _Config_Org;
        private string _Quotausage;
        private string _Spstck_Phy;
        private string _Preq_No;
        private string _Preq_Item;
        private string _Mat_Type;
        private string _Si_Cat;
        private string _Sub_Items;
        /// <summary>
        /// Six independent subtotal fields; nothing sums them or keeps them in order.
        /// </summary>
        private decimal _Subtotal_1;
        private decimal _Subtotal_2;
        private decimal _Subtotal_3;
        private decimal _Subtotal_4;
        private decimal _Subtotal_5;
        private decimal _Subtotal_6;
        /// <summary>
        /// A key held as text, so leading zeros survive, unlike the decimal fields.
        /// </summary>
        private string _Subitm_Key;
        private decimal _Max_Cmg;
        private decimal _Max_Cpgo;
        private string _Ret_Item;
        private string _At_Relev;
        private string _Ord_Reas;
        private string _Del_Typ_Rt;
        private string _Prdte_Ctrl;
        private string _Manuf_Prof;
        private string _Manu_Mat;
        private string _Mfr_No;
        private string _Mfr_No_Ext;
        private string _Item_Cat_Ext;
        /// <summary>
        /// The ISO unit fields are not kept in step with their plain counterparts: setting Unit
        /// leaves Po_Unit_Iso unchanged, and the reverse also holds.
        /// </summary>
        private string _Po_Unit_Iso;
        private string _Orderpr_Un_Iso;
        private string _Base_Uom_Iso;
        private string _Weightunit_Iso;
        private string _Volumeunit_Iso;
        private string _Points_Un_Iso;
        private string _Conf_Matl_External;
        /// <summary>
        /// A plain string, not System.Guid, so no GUID format check runs on set or on XML read.
        /// </summary>
        private string _Conf_Matl_Guid;
        private string _Conf_Matl_Version;
        private string _Material_External;
        private string _Material_Guid;
        private string _Material_Version;
        private string _Pur_Mat_External;
        private string _Pur_Mat_Guid;
        private string _Pur_Mat_Version;
        /// <summary>
        /// Like every string field, null here means the element is absent from written XML, while
        /// an empty string is written as an empty element.
        /// </summary>
        private string _Grant_Nbr;
        /// <summary>
        /// Separate from _Cmmt_Item; setting either leaves the other as it was.
        /// </summary>
        private string _Cmmt_Item_Long;
        /// <summary>
        /// Last backing field; new fields must be paired with a property carrying an XmlElement
        /// attribute, or XmlSerializer will not see them.
        /// </summary>
        private string _Func_Area_Long;

        /// <remarks/>
        [XmlElement("PO_NUMBER", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Po_Number
        {
            // XmlSerializer reads through this getter when writing PO_NUMBER; a null result means
            // no PO_NUMBER element is written, because IsNullable is left at its default of false.
            get
            {
                // Strings are immutable, so returning the field directly gives callers no way to
                // change the stored value.
                return this._Po_Number;
            }
            // XmlSerializer only maps read/write properties, so removing this setter would drop
            // PO_NUMBER from both reading and writing.
            set
            {
                // Stored as text, so an item key such as "00010" stays "00010"; a numeric type
                // would turn it into 10.
                this._Po_Number = value;
            }
        }

        /// <remarks/>
        [XmlElement("PO_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Po_Item
        {
            // Paired with Po_Number only by the caller; this class does not check that both are
            // set.
            get
            {
                return this._Po_Item;
            }
            set
            {
                // Any string is accepted, including null and empty; the two are written
                // differently, null as no element and "" as an empty PO_ITEM element.
                this._Po_Item = value;
            }
        }

        /// <remarks/>
        [XmlElement("DELETE_IND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Delete_Ind
        {
            // Getter returns the stored indicator text unchanged; no mapping to bool takes place.
            get
            {
                return this._Delete_Ind;
            }
            set
            {
                // No check on length or allowed characters; whatever text is set is written to
                // DELETE_IND as is.
                this._Delete_Ind = value;
            }
        }

        /// <remarks/>
        [XmlElement("STATUS", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Status
        {
            // Returns the raw status text; callers compare strings rather than an enum.
            get
            {
                return this._Status;
            }
            set
            {
                this._Status = value;
            }
        }

        /// <remarks/>
        [XmlElement("CHANGED_ON", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Changed_On
        {
            // Returns the date as the same text that was set or read from XML, with no
            // reformatting.
            get
            {
                return this._Changed_On;
            }
            set
            {
                // No date validation: an empty or malformed date string is kept and written to
                // CHANGED_ON unchanged.
                this._Changed_On = value;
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
                // Characters such as < and & are escaped by XmlSerializer on write and restored on
                // read, so this property always holds the unescaped text.
                this._Short_Text = value;
            }
        }

        /// <remarks/>
        [XmlElement("MATERIAL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Material
        {
            get
            {
                return this._Material;
            }
            set
            {
                // Not linked to Material_External, Material_Guid or Material_Version; setting
                // Material leaves those three unchanged.
                this._Material = value;
            }
        }

        /// <remarks/>
        [XmlElement("PUR_MAT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Pur_Mat
        {
            get
            {
                return this._Pur_Mat;
            }
            set
            {
                // Independent of Material; the two properties can hold different values and
                // neither is copied from the other.
                this._Pur_Mat = value;
            }
        }

        /// <remarks/>
        [XmlElement("CO_CODE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Co_Code
        {
            get
            {
                return this._Co_Code;
            }
            set
            {
                this._Co_Code = value;
            }
        }

        /// <remarks/>
        [XmlElement("PLANT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Plant
        {
            get
            {
                return this._Plant;
            }
            set
            {
                // Stored verbatim; no trimming, so padding spaces in the source text are kept as
                // part of the value.
                this._Plant = value;
            }
        }

        /// <remarks/>
        [XmlElement("STORE_LOC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Store_Loc
        {
            get
            {
                return this._Store_Loc;
            }
            set
            {
                this._Store_Loc = value;
            }
        }

        /// <remarks/>
        [XmlElement("TRACKINGNO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Trackingno
        {
            get
            {
                return this._Trackingno;
            }
            set
            {
                // Text, not a number, so any leading zeros in the source are kept.
                this._Trackingno = value;
            }
        }

        /// <remarks/>
        [XmlElement("MAT_GRP", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Mat_Grp
        {
            get
            {
                return this._Mat_Grp;
            }
            set
            {
                this._Mat_Grp = value;
            }
        }

        /// <remarks/>
        [XmlElement("INFO_REC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Info_Rec
        {
            get
            {
                return this._Info_Rec;
            }
            set
            {
                this._Info_Rec = value;
            }
        }

        /// <remarks/>
        [XmlElement("VEND_MAT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Vend_Mat
        {
            get
            {
                return this._Vend_Mat;
            }
            set
            {
                this._Vend_Mat = value;
            }
        }

        /// <remarks/>
        [XmlElement("TARGET_QTY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Target_Qty
        {
            // Returns 0 when never set; XmlSerializer writes a value type even at its default, so
            // TARGET_QTY appears as 0 in output.
            get
            {
                return this._Target_Qty;
            }
            set
            {
                // Any decimal is accepted, negative included; no range check is made.
                this._Target_Qty = value;
            }
        }

        /// <remarks/>
        [XmlElement("QUANTITY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Quantity
        {
            // When the QUANTITY element is missing from input XML, this property is never called
            // and keeps its default of 0.
            get
            {
                return this._Quantity;
            }
            set
            {
                // Setting Quantity does not touch Net_Value, Gros_Value or Target_Qty.
                this._Quantity = value;
            }
        }

        /// <remarks/>
        [XmlElement("UNIT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Unit
        {
            get
            {
                return this._Unit;
            }
            set
            {
                // Independent of Po_Unit_Iso; changing one never updates the other.
                this._Unit = value;
            }
        }

        /// <remarks/>
        [XmlElement("ORDERPR_UN", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Orderpr_Un
        {
            get
            {
                return this._Orderpr_Un;
            }
            set
            {
                // Stored separately from Unit and Orderpr_Un_Iso with no conversion between them.
                this._Orderpr_Un = value;
            }
        }

        /// <remarks/>
        [XmlElement("CONV_NUM1", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Conv_Num1
        {
            // Read on XML write; the decimal is written in invariant form, so 1.5 becomes "1.5"
            // whatever the current culture is.
            get
            {
                return this._Conv_Num1;
            }
            set
            {
                // On XML read, text that is not a valid invariant-culture decimal, such as "1,5",
                // makes deserialization fail before this setter is called.
                this._Conv_Num1 = value;
            }
        }

        /// <remarks/>
        [XmlElement("CONV_DEN1", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Conv_Den1
        {
            get
            {
                return this._Conv_Den1;
            }
            set
            {
                // A zero is stored like any other value; nothing in this class divides by it.
                this._Conv_Den1 = value;
            }
        }

        /// <remarks/>
        [XmlElement("CONV_NUM2", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Conv_Num2
        {
            get
            {
                return this._Conv_Num2;
            }
            set
            {
                // The second pair is unrelated to the first: setting Conv_Num2 leaves Conv_Num1
                // and Conv_Den1 unchanged.
                this._Conv_Num2 = value;
            }
        }

        /// <remarks/>
        [XmlElement("CONV_DEN2", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Conv_Den2
        {
            get
            {
                return this._Conv_Den2;
            }
            set
            {
                // Stored as given; no reduction of the ratio, so 4 over 2 stays 4 and 2.
                this._Conv_Den2 = value;
            }
        }

        /// <remarks/>
        [XmlElement("NET_PRICE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Net_Price
        {
            get
            {
                return this._Net_Price;
            }
            set
            {
                // Setting Net_Price recalculates nothing; Net_Value and Gros_Value keep their old
                // values.
                this._Net_Price = value;
            }
        }

        /// <remarks/>
        [XmlElement("PRICE_UNIT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Price_Unit
        {
            get
            {
                return this._Price_Unit;
            }
            set
            {
                // Kept alongside Net_Price without being applied to it.
                this._Price_Unit = value;
            }
        }

        /// <remarks/>
        [XmlElement("NET_VALUE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Net_Value
        {
            get
            {
                return this._Net_Value;
            }
            set
            {
                // Purely stored; a caller that changes Quantity or Net_Price must update this
                // itself if the values need to agree.
                this._Net_Value = value;
            }
        }

        /// <remarks/>
        [XmlElement("GROS_VALUE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Gros_Value
        {
            get
            {
                return this._Gros_Value;
            }
            set
            {
                // Independent of Net_Value; the class keeps no rule that one is at least the
                // other.
                this._Gros_Value = value;
            }
        }

        /// <remarks/>
        [XmlElement("QUOT_DEAD", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Quot_Dead
        {
            get
            {
                return this._Quot_Dead;
            }
            set
            {
                // A date held as text, with no parsing or check on set.
                this._Quot_Dead = value;
            }
        }

        /// <remarks/>
        [XmlElement("GR_PR_TIME", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Gr_Pr_Time
        {
            get
            {
                return this._Gr_Pr_Time;
            }
            set
            {
                // Decimal, so a value read from XML keeps its scale: "3.0" and "3" both give 3,
                // and the stored scale may show in later output.
                this._Gr_Pr_Time = value;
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
                // No lookup or validation of the code happens here.
                this._Tax_Code = value;
            }
        }

        /// <remarks/>
        [XmlElement("SETT_GRP1", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Sett_Grp1
        {
            get
            {
                return this._Sett_Grp1;
            }
            set
            {
                // The XML name is SETT_GRP1 with no underscore before the digit, while Sett_Grp_2
                // and Sett_Grp_3 use SETT_GRP_2 and SETT_GRP_3; names must match exactly on read.
                this._Sett_Grp1 = value;
            }
        }

        /// <remarks/>
        [XmlElement("QUAL_INSP", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Qual_Insp
        {
            get
            {
                return this._Qual_Insp;
            }
            set
            {
                this._Qual_Insp = value;
            }
        }

        /// <remarks/>
        [XmlElement("INFO_UPD", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Info_Upd
        {
            get
            {
                return this._Info_Upd;
            }
            set
            {
                this._Info_Upd = value;
            }
        }

        /// <remarks/>
        [XmlElement("PRNT_PRICE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Prnt_Price
        {
            get
            {
                return this._Prnt_Price;
            }
            set
            {
                this._Prnt_Price = value;
            }
        }

        /// <remarks/>
        [XmlElement("EST_PRICE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Est_Price
        {
            get
            {
                return this._Est_Price;
            }
            set
            {
                this._Est_Price = value;
            }
        }

        /// <remarks/>
        [XmlElement("NUM_REMIND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Num_Remind
        {
            get
            {
                return this._Num_Remind;
            }
            set
            {
                // A decimal count that does not limit or check the three reminder properties.
                this._Num_Remind = value;
            }
        }

        /// <remarks/>
        [XmlElement("REMINDER1", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Reminder1
        {
            get
            {
                return this._Reminder1;
            }
            set
            {
                // Reminder1, Reminder2 and Reminder3 are separate; the class does not keep them in
                // ascending order.
                this._Reminder1 = value;
            }
        }

        /// <remarks/>
        [XmlElement("REMINDER2", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Reminder2
        {
            get
            {
                return this._Reminder2;
            }
            set
            {
                this._Reminder2 = value;
            }
        }

        /// <remarks/>
        [XmlElement("REMINDER3", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Reminder3
        {
            get
            {
                return this._Reminder3;
            }
            set
            {
                this._Reminder3 = value;
            }
        }

        /// <remarks/>
        [XmlElement("OVERDELTOL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Overdeltol
        {
            get
            {
                return this._Overdeltol;
            }
            set
            {
                // Not tied to Unlimited; setting a tolerance of 10 leaves the Unlimited text as it
                // was.
                this._Overdeltol = value;
            }
        }

        /// <remarks/>
        [XmlElement("UNLIMITED", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Unlimited
        {
            get
            {
                return this._Unlimited;
            }
            set
            {
                // Indicator text only; it does not override Overdeltol in this class.
                this._Unlimited = value;
            }
        }

        /// <remarks/>
        [XmlElement("UNDER_TOL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Under_Tol
        {
            get
            {
                return this._Under_Tol;
            }
            set
            {
                // Any decimal is stored, including values above Overdeltol; nothing compares the
                // two tolerances.
                this._Under_Tol = value;
            }
        }

        /// <remarks/>
        [XmlElement("VAL_TYPE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Val_Type
        {
            get
            {
                return this._Val_Type;
            }
            set
            {
                this._Val_Type = value;
            }
        }

        /// <remarks/>
        [XmlElement("VAL_CAT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Val_Cat
        {
            get
            {
                return this._Val_Cat;
            }
            set
            {
                this._Val_Cat = value;
            }
        }

        /// <remarks/>
        [XmlElement("REJ_IND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Rej_Ind
        {
            get
            {
                return this._Rej_Ind;
            }
            set
            {
                this._Rej_Ind = value;
            }
        }

        /// <remarks/>
        [XmlElement("COMMENT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Comment
        {
            get
            {
                return this._Comment;
            }
            set
            {
                // Free text written to the COMMENT element with XML escaping applied by the
                // serializer.
                this._Comment = value;
            }
        }

        /// <remarks/>
        [XmlElement("DEL_COMPL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Del_Compl
        {
            get
            {
                return this._Del_Compl;
            }
            set
            {
                this._Del_Compl = value;
            }
        }

        /// <remarks/>
        [XmlElement("FINAL_INV", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Final_Inv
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

        /// <remarks/>
        [XmlElement("ITEM_CAT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Item_Cat
        {
            get
            {
                return this._Item_Cat;
            }
            set
            {
                // Independent of Item_Cat_Ext; neither is derived from the other.
                this._Item_Cat = value;
            }
        }

        /// <remarks/>
        [XmlElement("ACCTASSCAT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Acctasscat
        {
            get
            {
                return this._Acctasscat;
            }
            set
            {
                this._Acctasscat = value;
            }
        }

        /// <remarks/>
        [XmlElement("CONSUMPT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Consumpt
        {
            get
            {
                return this._Consumpt;
            }
            set
            {
                this._Consumpt = value;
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
        [XmlElement("PART_INV", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Part_Inv
        {
            get
            {
                return this._Part_Inv;
            }
            set
            {
                this._Part_Inv = value;
            }
        }

        /// <remarks/>
        [XmlElement("GR_IND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Gr_Ind
        {
            get
            {
                return this._Gr_Ind;
            }
            set
            {
                this._Gr_Ind = value;
            }
        }

        /// <remarks/>
        [XmlElement("GR_NON_VAL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Gr_Non_Val
        {
            get
            {
                return this._Gr_Non_Val;
            }
            set
            {
                this._Gr_Non_Val = value;
            }
        }

        /// <remarks/>
        [XmlElement("IR_IND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ir_Ind
        {
            get
            {
                return this._Ir_Ind;
            }
            set
            {
                this._Ir_Ind = value;
            }
        }

        /// <remarks/>
        [XmlElement("GR_BASEDIV", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Gr_Basediv
        {
            get
            {
                return this._Gr_Basediv;
            }
            set
            {
                this._Gr_Basediv = value;
            }
        }

        /// <remarks/>
        [XmlElement("ACKN_REQD", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ackn_Reqd
        {
            get
            {
                return this._Ackn_Reqd;
            }
            set
            {
                this._Ackn_Reqd = value;
            }
        }

        /// <remarks/>
        [XmlElement("ACKNOWL_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Acknowl_No
        {
            get
            {
                return this._Acknowl_No;
            }
            set
            {
                this._Acknowl_No = value;
            }
        }

        /// <remarks/>
        [XmlElement("AGREEMENT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Agreement
        {
            get
            {
                return this._Agreement;
            }
            set
            {
                this._Agreement = value;
            }
        }

        /// <remarks/>
        [XmlElement("AGMT_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Agmt_Item
        {
            get
            {
                return this._Agmt_Item;
            }
            set
            {
                this._Agmt_Item = value;
            }
        }

        /// <remarks/>
        [XmlElement("RECON_DATE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Recon_Date
        {
            get
            {
                return this._Recon_Date;
            }
            set
            {
                // Date text stored verbatim, with no parsing.
                this._Recon_Date = value;
            }
        }

        /// <remarks/>
        [XmlElement("AGRCUMQTY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Agrcumqty
        {
            get
            {
                return this._Agrcumqty;
            }
            set
            {
                // Stored as given, not accumulated: setting it twice keeps only the last value.
                this._Agrcumqty = value;
            }
        }

        /// <remarks/>
        [XmlElement("FIRM_ZONE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Firm_Zone
        {
            get
            {
                return this._Firm_Zone;
            }
            set
            {
                this._Firm_Zone = value;
            }
        }

        /// <remarks/>
        [XmlElement("TRADE_OFF", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Trade_Off
        {
            get
            {
                return this._Trade_Off;
            }
            set
            {
                this._Trade_Off = value;
            }
        }

        /// <remarks/>
        [XmlElement("BOM_EXPL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Bom_Expl
        {
            get
            {
                return this._Bom_Expl;
            }
            set
            {
                this._Bom_Expl = value;
            }
        }

        /// <remarks/>
        [XmlElement("EXCLUSION", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Exclusion
        {
            get
            {
                return this._Exclusion;
            }
            set
            {
                this._Exclusion = value;
            }
        }

        /// <remarks/>
        [XmlElement("BASE_UNIT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Base_Unit
        {
            get
            {
                return this._Base_Unit;
            }
            set
            {
                this._Base_Unit = value;
            }
        }

        /// <remarks/>
        [XmlElement("SHIPPING", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Shipping
        {
            get
            {
                return this._Shipping;
            }
            set
            {
                this._Shipping = value;
            }
        }

        /// <remarks/>
        [XmlElement("OUTL_TARGV", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Outl_Targv
        {
            get
            {
                return this._Outl_Targv;
            }
            set
            {
                this._Outl_Targv = value;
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
        [XmlElement("RELORD_QTY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Relord_Qty
        {
            get
            {
                return this._Relord_Qty;
            }
            set
            {
                this._Relord_Qty = value;
            }
        }

        /// <remarks/>
        [XmlElement("PRICE_DATE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Price_Date
        {
            get
            {
                return this._Price_Date;
            }
            set
            {
                // Date held as a string; comparison or ordering of dates must be done by the
                // caller after parsing.
                this._Price_Date = value;
            }
        }

        /// <remarks/>
        [XmlElement("DOC_CAT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Doc_Cat
        {
            get
            {
                return this._Doc_Cat;
            }
            set
            {
                this._Doc_Cat = value;
            }
        }

        /// <remarks/>
        [XmlElement("EFF_VALUE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Eff_Value
        {
            get
            {
                return this._Eff_Value;
            }
            set
            {
                // Stored value only; it is not computed from Net_Value or Quantity.
                this._Eff_Value = value;
            }
        }

        /// <remarks/>
        [XmlElement("COMMITMENT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Commitment
        {
            get
            {
                return this._Commitment;
            }
            set
            {
                this._Commitment = value;
            }
        }

        /// <remarks/>
        [XmlElement("CUSTOMER", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Customer
        {
            get
            {
                return this._Customer;
            }
            set
            {
                this._Customer = value;
            }
        }

        /// <remarks/>
        [XmlElement("ADDRESS", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Address
        {
            get
            {
                return this._Address;
            }
            set
            {
                // Separate from Address2; setting Address leaves Address2 unchanged.
                this._Address = value;
            }
        }

        /// <remarks/>
        [XmlElement("COND_GROUP", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Cond_Group
        {
            get
            {
                return this._Cond_Group;
            }
            set
            {
                this._Cond_Group = value;
            }
        }

        /// <remarks/>
        [XmlElement("NO_C_DISC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string No_C_Disc
        {
            get
            {
                return this._No_C_Disc;
            }
            set
            {
                this._No_C_Disc = value;
            }
        }

        /// <remarks/>
        [XmlElement("UPDATE_GRP", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Update_Grp
        {
            get
            {
                return this._Update_Grp;
            }
            set
            {
                this._Update_Grp = value;
            }
        }

        /// <remarks/>
        [XmlElement("PLAN_DEL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Plan_Del
        {
            get
            {
                return this._Plan_Del;
            }
            set
            {
                // Decimal with default 0, so a missing PLAN_DEL element in input reads as 0.
                this._Plan_Del = value;
            }
        }

        /// <remarks/>
        [XmlElement("NET_WEIGHT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Net_Weight
        {
            get
            {
                return this._Net_Weight;
            }
            set
            {
                // Not checked against Gross_Wght; a net weight above the gross weight is stored
                // without complaint.
                this._Net_Weight = value;
            }
        }

        /// <remarks/>
        [XmlElement("WEIGHTUNIT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Weightunit
        {
            get
            {
                return this._Weightunit;
            }
            set
            {
                // Unit text kept apart from Weightunit_Iso, with no mapping between them.
                this._Weightunit = value;
            }
        }

        /// <remarks/>
        [XmlElement("TAX_JUR_CD", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Tax_Jur_Cd
        {
            get
            {
                return this._Tax_Jur_Cd;
            }
            set
            {
                this._Tax_Jur_Cd = value;
            }
        }

        /// <remarks/>
        [XmlElement("PRINT_REL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Print_Rel
        {
            get
            {
                return this._Print_Rel;
            }
            set
            {
                this._Print_Rel = value;
            }
        }

        /// <remarks/>
        [XmlElement("SPEC_STOCK", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Spec_Stock
        {
            get
            {
                return this._Spec_Stock;
            }
            set
            {
                this._Spec_Stock = value;
            }
        }

        /// <remarks/>
        [XmlElement("SETRESERNO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Setreserno
        {
            get
            {
                return this._Setreserno;
            }
            set
            {
                this._Setreserno = value;
            }
        }

        /// <remarks/>
        [XmlElement("SETTLITMNO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Settlitmno
        {
            get
            {
                return this._Settlitmno;
            }
            set
            {
                this._Settlitmno = value;
            }
        }

        /// <remarks/>
        [XmlElement("NOT_CHGBL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Not_Chgbl
        {
            get
            {
                return this._Not_Chgbl;
            }
            set
            {
                this._Not_Chgbl = value;
            }
        }

        /// <remarks/>
        [XmlElement("CTR_KEY_QM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ctr_Key_Qm
        {
            get
            {
                return this._Ctr_Key_Qm;
            }
            set
            {
                this._Ctr_Key_Qm = value;
            }
        }

        /// <remarks/>
        [XmlElement("CERT_TYPE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Cert_Type
        {
            get
            {
                return this._Cert_Type;
            }
            set
            {
                this._Cert_Type = value;
            }
        }

        /// <remarks/>
        [XmlElement("EAN_UPC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ean_Upc
        {
            get
            {
                return this._Ean_Upc;
            }
            set
            {
                // Text, so leading zeros in the code are preserved exactly.
                this._Ean_Upc = value;
            }
        }

        /// <remarks/>
        [XmlElement("CONF_CTRL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Conf_Ctrl
        {
            get
            {
                return this._Conf_Ctrl;
            }
            set
            {
                this._Conf_Ctrl = value;
            }
        }

        /// <remarks/>
        [XmlElement("REV_LEV", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Rev_Lev
        {
            get
            {
                return this._Rev_Lev;
            }
            set
            {
                this._Rev_Lev = value;
            }
        }

        /// <remarks/>
        [XmlElement("FUND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Fund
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

        /// <remarks/>
        [XmlElement("FUNDS_CTR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Funds_Ctr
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

        /// <remarks/>
        [XmlElement("CMMT_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Cmmt_Item
        {
            get
            {
                return this._Cmmt_Item;
            }
            set
            {
                // Stored independently of Cmmt_Item_Long; a caller that fills one does not fill
                // the other.
                this._Cmmt_Item = value;
            }
        }

        /// <remarks/>
        [XmlElement("BA_PARTNER", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ba_Partner
        {
            get
            {
                return this._Ba_Partner;
            }
            set
            {
                this._Ba_Partner = value;
            }
        }

        /// <remarks/>
        [XmlElement("PTR_ASS_BA", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ptr_Ass_Ba
        {
            get
            {
                return this._Ptr_Ass_Ba;
            }
            set
            {
                this._Ptr_Ass_Ba = value;
            }
        }

        /// <remarks/>
        [XmlElement("PROFIT_CTR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Profit_Ctr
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

        /// <remarks/>
        [XmlElement("PARTNER_PC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Partner_Pc
        {
            get
            {
                return this._Partner_Pc;
            }
            set
            {
                this._Partner_Pc = value;
            }
        }

        /// <remarks/>
        [XmlElement("PRICE_CTR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Price_Ctr
        {
            get
            {
                return this._Price_Ctr;
            }
            set
            {
                this._Price_Ctr = value;
            }
        }

        /// <remarks/>
        [XmlElement("GROSS_WGHT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Gross_Wght
        {
            get
            {
                return this._Gross_Wght;
            }
            set
            {
                // Independent of Net_Weight; no sum or difference is computed.
                this._Gross_Wght = value;
            }
        }

        /// <remarks/>
        [XmlElement("VOLUME", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Volume
        {
            get
            {
                return this._Volume;
            }
            set
            {
                // Decimal volume; its unit lives separately in Volumeunit and Volumeunit_Iso.
                this._Volume = value;
            }
        }

        /// <remarks/>
        [XmlElement("VOLUMEUNIT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Volumeunit
        {
            get
            {
                return this._Volumeunit;
            }
            set
            {
                this._Volumeunit = value;
            }
        }

        /// <remarks/>
        [XmlElement("INCOTERMS1", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Incoterms1
        {
            get
            {
                return this._Incoterms1;
            }
            set
            {
                // Incoterms1 and Incoterms2 are separate strings and neither is checked against
                // the other.
                this._Incoterms1 = value;
            }
        }

        /// <remarks/>
        [XmlElement("INCOTERMS2", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Incoterms2
        {
            get
            {
                return this._Incoterms2;
            }
            set
            {
                this._Incoterms2 = value;
            }
        }

        /// <remarks/>
        [XmlElement("ADVANCE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Advance
        {
            get
            {
                return this._Advance;
            }
            set
            {
                this._Advance = value;
            }
        }

        /// <remarks/>
        [XmlElement("PRIOR_VEND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Prior_Vend
        {
            get
            {
                return this._Prior_Vend;
            }
            set
            {
                this._Prior_Vend = value;
            }
        }

        /// <remarks/>
        [XmlElement("SUB_RANGE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Sub_Range
        {
            get
            {
                return this._Sub_Range;
            }
            set
            {
                this._Sub_Range = value;
            }
        }

        /// <remarks/>
        [XmlElement("PCKG_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Pckg_No
        {
            get
            {
                return this._Pckg_No;
            }
            set
            {
                this._Pckg_No = value;
            }
        }

        /// <remarks/>
        [XmlElement("STATISTIC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Statistic
        {
            get
            {
                return this._Statistic;
            }
            set
            {
                this._Statistic = value;
            }
        }

        /// <remarks/>
        [XmlElement("HL_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Hl_Item
        {
            get
            {
                return this._Hl_Item;
            }
            set
            {
                this._Hl_Item = value;
            }
        }

        /// <remarks/>
        [XmlElement("GR_TO_DATE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Gr_To_Date
        {
            get
            {
                return this._Gr_To_Date;
            }
            set
            {
                // A date kept as text, written to GR_TO_DATE unchanged.
                this._Gr_To_Date = value;
            }
        }

        /// <remarks/>
        [XmlElement("SUPPL_VEND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Suppl_Vend
        {
            get
            {
                return this._Suppl_Vend;
            }
            set
            {
                this._Suppl_Vend = value;
            }
        }

        /// <remarks/>
        [XmlElement("SC_VENDOR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Sc_Vendor
        {
            get
            {
                return this._Sc_Vendor;
            }
            set
            {
                this._Sc_Vendor = value;
            }
        }

        /// <remarks/>
        [XmlElement("CONF_MATL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Conf_Matl
        {
            get
            {
                return this._Conf_Matl;
            }
            set
            {
                this._Conf_Matl = value;
            }
        }

        /// <remarks/>
        [XmlElement("MAT_CAT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Mat_Cat
        {
            get
            {
                return this._Mat_Cat;
            }
            set
            {
                this._Mat_Cat = value;
            }
        }

        /// <remarks/>
        [XmlElement("KANBAN_IND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Kanban_Ind
        {
            get
            {
                return this._Kanban_Ind;
            }
            set
            {
                this._Kanban_Ind = value;
            }
        }

        /// <remarks/>
        [XmlElement("ADDRESS2", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Address2
        {
            get
            {
                return this._Address2;
            }
            set
            {
                // Written to its own ADDRESS2 element, separate from ADDRESS.
                this._Address2 = value;
            }
        }

        /// <remarks/>
        [XmlElement("INT_OBJ_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Int_Obj_No
        {
            get
            {
                return this._Int_Obj_No;
            }
            set
            {
                this._Int_Obj_No = value;
            }
        }

        /// <remarks/>
        [XmlElement("ERS", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ers
        {
            get
            {
                return this._Ers;
            }
            set
            {
                this._Ers = value;
            }
        }

        /// <remarks/>
        [XmlElement("GRSETTFROM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Grsettfrom
        {
            get
            {
                return this._Grsettfrom;
            }
            set
            {
                this._Grsettfrom = value;
            }
        }

        /// <remarks/>
        [XmlElement("LAST_TRANS", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Last_Trans
        {
            get
            {
                return this._Last_Trans;
            }
            set
            {
                // Held as text; it is not combined with Trans_Time into a timestamp.
                this._Last_Trans = value;
            }
        }

        /// <remarks/>
        [XmlElement("TRANS_TIME", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Trans_Time
        {
            get
            {
                return this._Trans_Time;
            }
            set
            {
                // Time text kept as is, so any format the source uses is preserved.
                this._Trans_Time = value;
            }
        }

        /// <remarks/>
        [XmlElement("SER_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ser_No
        {
            get
            {
                return this._Ser_No;
            }
            set
            {
                this._Ser_No = value;
            }
        }

        /// <remarks/>
        [XmlElement("PROMOTION", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Promotion
        {
            get
            {
                return this._Promotion;
            }
            set
            {
                this._Promotion = value;
            }
        }

        /// <remarks/>
        [XmlElement("ALLOC_TBL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Alloc_Tbl
        {
            get
            {
                return this._Alloc_Tbl;
            }
            set
            {
                this._Alloc_Tbl = value;
            }
        }

        /// <remarks/>
        [XmlElement("AT_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string At_Item
        {
            get
            {
                return this._At_Item;
            }
            set
            {
                this._At_Item = value;
            }
        }

        /// <remarks/>
        [XmlElement("POINTS", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Points
        {
            get
            {
                return this._Points;
            }
            set
            {
                // Decimal default 0; the unit sits in Points_Un and Points_Un_Iso, not here.
                this._Points = value;
            }
        }

        /// <remarks/>
        [XmlElement("POINTS_UN", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Points_Un
        {
            get
            {
                return this._Points_Un;
            }
            set
            {
                this._Points_Un = value;
            }
        }

        /// <remarks/>
        [XmlElement("SEASON_TY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Season_Ty
        {
            get
            {
                return this._Season_Ty;
            }
            set
            {
                this._Season_Ty = value;
            }
        }

        /// <remarks/>
        [XmlElement("SEASON_YR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Season_Yr
        {
            get
            {
                return this._Season_Yr;
            }
            set
            {
                this._Season_Yr = value;
            }
        }

        /// <remarks/>
        [XmlElement("SETT_GRP_2", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Sett_Grp_2
        {
            get
            {
                return this._Sett_Grp_2;
            }
            set
            {
                // Element name SETT_GRP_2 carries an underscore before the digit, unlike
                // SETT_GRP1.
                this._Sett_Grp_2 = value;
            }
        }

        /// <remarks/>
        [XmlElement("SETT_GRP_3", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Sett_Grp_3
        {
            get
            {
                return this._Sett_Grp_3;
            }
            set
            {
                this._Sett_Grp_3 = value;
            }
        }

        /// <remarks/>
        [XmlElement("SETT_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Sett_Item
        {
            get
            {
                return this._Sett_Item;
            }
            set
            {
                this._Sett_Item = value;
            }
        }

        /// <remarks/>
        [XmlElement("ML_AKT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ml_Akt
        {
            get
            {
                return this._Ml_Akt;
            }
            set
            {
                this._Ml_Akt = value;
            }
        }

        /// <remarks/>
        [XmlElement("REMSHLIFE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Remshlife
        {
            get
            {
                return this._Remshlife;
            }
            set
            {
                // Any decimal is stored, negative included; there is no range check.
                this._Remshlife = value;
            }
        }

        /// <remarks/>
        [XmlElement("RFQ", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Rfq
        {
            get
            {
                return this._Rfq;
            }
            set
            {
                this._Rfq = value;
            }
        }

        /// <remarks/>
        [XmlElement("RFQ_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Rfq_Item
        {
            get
            {
                return this._Rfq_Item;
            }
            set
            {
                this._Rfq_Item = value;
            }
        }

        /// <remarks/>
        [XmlElement("CONFIG_ORG", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Config_Org
        {
            get
            {
                return this._Config_Org;
            }
            set
            {
                this._Config_Org = value;
            }
        }

        /// <remarks/>
        [XmlElement("QUOTAUSAGE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Quotausage
        {
            get
            {
                return this._Quotausage;
            }
            set
            {
                this._Quotausage = value;
            }
        }

        /// <remarks/>
        [XmlElement("SPSTCK_PHY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Spstck_Phy
        {
            get
            {
                return this._Spstck_Phy;
            }
            set
            {
                this._Spstck_Phy = value;
            }
        }

        /// <remarks/>
        [XmlElement("PREQ_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Preq_No
        {
            get
            {
                return this._Preq_No;
            }
            set
            {
                // Stored as text, so leading zeros in the number are kept.
                this._Preq_No = value;
            }
        }

        /// <remarks/>
        [XmlElement("PREQ_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Preq_Item
        {
            get
            {
                return this._Preq_Item;
            }
            set
            {
                this._Preq_Item = value;
            }
        }

        /// <remarks/>
        [XmlElement("MAT_TYPE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Mat_Type
        {
            get
            {
                return this._Mat_Type;
            }
            set
            {
                this._Mat_Type = value;
            }
        }

        /// <remarks/>
        [XmlElement("SI_CAT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Si_Cat
        {
            get
            {
                return this._Si_Cat;
            }
            set
            {
                this._Si_Cat = value;
            }
        }

        /// <remarks/>
        [XmlElement("SUB_ITEMS", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Sub_Items
        {
            get
            {
                return this._Sub_Items;
            }
            set
            {
                this._Sub_Items = value;
            }
        }

        /// <remarks/>
        [XmlElement("SUBTOTAL_1", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Subtotal_1
        {
            get
            {
                return this._Subtotal_1;
            }
            set
            {
                // Subtotals are stored one by one; no total of Subtotal_1 through Subtotal_6
                // exists in this class.
                this._Subtotal_1 = value;
            }
        }

        /// <remarks/>
        [XmlElement("SUBTOTAL_2", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Subtotal_2
        {
            get
            {
                return this._Subtotal_2;
            }
            set
            {
                this._Subtotal_2 = value;
            }
        }

        /// <remarks/>
        [XmlElement("SUBTOTAL_3", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Subtotal_3
        {
            get
            {
                return this._Subtotal_3;
            }
            set
            {
                this._Subtotal_3 = value;
            }
        }

        /// <remarks/>
        [XmlElement("SUBTOTAL_4", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Subtotal_4
        {
            get
            {
                return this._Subtotal_4;
            }
            set
            {
                this._Subtotal_4 = value;
            }
        }

        /// <remarks/>
        [XmlElement("SUBTOTAL_5", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Subtotal_5
        {
            get
            {
                return this._Subtotal_5;
            }
            set
            {
                this._Subtotal_5 = value;
            }
        }

        /// <remarks/>
        [XmlElement("SUBTOTAL_6", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Subtotal_6
        {
            get
            {
                return this._Subtotal_6;
            }
            set
            {
                // The last of six independent subtotals; each must be set separately.
                this._Subtotal_6 = value;
            }
        }

        /// <remarks/>
        [XmlElement("SUBITM_KEY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Subitm_Key
        {
            get
            {
                return this._Subitm_Key;
            }
            set
            {
                this._Subitm_Key = value;
            }
        }

        /// <remarks/>
        [XmlElement("MAX_CMG", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Max_Cmg
        {
            get
            {
                return this._Max_Cmg;
            }
            set
            {
                // Stored as given; no comparison with any quantity is made.
                this._Max_Cmg = value;
            }
        }

        /// <remarks/>
        [XmlElement("MAX_CPGO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Max_Cpgo
        {
            get
            {
                return this._Max_Cpgo;
            }
            set
            {
                this._Max_Cpgo = value;
            }
        }

        /// <remarks/>
        [XmlElement("RET_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ret_Item
        {
            get
            {
                return this._Ret_Item;
            }
            set
            {
                this._Ret_Item = value;
            }
        }

        /// <remarks/>
        [XmlElement("AT_RELEV", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string At_Relev
        {
            get
            {
                return this._At_Relev;
            }
            set
            {
                this._At_Relev = value;
            }
        }

        /// <remarks/>
        [XmlElement("ORD_REAS", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ord_Reas
        {
            get
            {
                return this._Ord_Reas;
            }
            set
            {
                this._Ord_Reas = value;
            }
        }

        /// <remarks/>
        [XmlElement("DEL_TYP_RT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Del_Typ_Rt
        {
            get
            {
                return this._Del_Typ_Rt;
            }
            set
            {
                this._Del_Typ_Rt = value;
            }
        }

        /// <remarks/>
        [XmlElement("PRDTE_CTRL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Prdte_Ctrl
        {
            get
            {
                return this._Prdte_Ctrl;
            }
            set
            {
                this._Prdte_Ctrl = value;
            }
        }

        /// <remarks/>
        [XmlElement("MANUF_PROF", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Manuf_Prof
        {
            get
            {
                return this._Manuf_Prof;
            }
            set
            {
                this._Manuf_Prof = value;
            }
        }

        /// <remarks/>
        [XmlElement("MANU_MAT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Manu_Mat
        {
            get
            {
                return this._Manu_Mat;
            }
            set
            {
                this._Manu_Mat = value;
            }
        }

        /// <remarks/>
        [XmlElement("MFR_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Mfr_No
        {
            get
            {
                return this._Mfr_No;
            }
            set
            {
                this._Mfr_No = value;
            }
        }

        /// <remarks/>
        [XmlElement("MFR_NO_EXT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Mfr_No_Ext
        {
            get
            {
                return this._Mfr_No_Ext;
            }
            set
            {
                this._Mfr_No_Ext = value;
            }
        }

        /// <remarks/>
        [XmlElement("ITEM_CAT_EXT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Item_Cat_Ext
        {
            get
            {
                return this._Item_Cat_Ext;
            }
            set
            {
                this._Item_Cat_Ext = value;
            }
        }

        /// <remarks/>
        [XmlElement("PO_UNIT_ISO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Po_Unit_Iso
        {
            get
            {
                return this._Po_Unit_Iso;
            }
            set
            {
                // Changing Po_Unit_Iso does not change Unit, and no conversion between unit codes
                // happens here.
                this._Po_Unit_Iso = value;
            }
        }

        /// <remarks/>
        [XmlElement("ORDERPR_UN_ISO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Orderpr_Un_Iso
        {
            get
            {
                return this._Orderpr_Un_Iso;
            }
            set
            {
                this._Orderpr_Un_Iso = value;
            }
        }

        /// <remarks/>
        [XmlElement("BASE_UOM_ISO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Base_Uom_Iso
        {
            get
            {
                return this._Base_Uom_Iso;
            }
            set
            {
                this._Base_Uom_Iso = value;
            }
        }

        /// <remarks/>
        [XmlElement("WEIGHTUNIT_ISO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Weightunit_Iso
        {
            get
            {
                return this._Weightunit_Iso;
            }
            set
            {
                this._Weightunit_Iso = value;
            }
        }

        /// <remarks/>
        [XmlElement("VOLUMEUNIT_ISO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Volumeunit_Iso
        {
            get
            {
                return this._Volumeunit_Iso;
            }
            set
            {
                this._Volumeunit_Iso = value;
            }
        }

        /// <remarks/>
        [XmlElement("POINTS_UN_ISO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Points_Un_Iso
        {
            get
            {
                return this._Points_Un_Iso;
            }
            set
            {
                this._Points_Un_Iso = value;
            }
        }

        /// <remarks/>
        [XmlElement("CONF_MATL_EXTERNAL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Conf_Matl_External
        {
            get
            {
                return this._Conf_Matl_External;
            }
            set
            {
                this._Conf_Matl_External = value;
            }
        }

        /// <remarks/>
        [XmlElement("CONF_MATL_GUID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Conf_Matl_Guid
        {
            get
            {
                return this._Conf_Matl_Guid;
            }
            set
            {
                // Plain text, so any string is accepted and is not checked as a GUID.
                this._Conf_Matl_Guid = value;
            }
        }

        /// <remarks/>
        [XmlElement("CONF_MATL_VERSION", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Conf_Matl_Version
        {
            get
            {
                return this._Conf_Matl_Version;
            }
            set
            {
                this._Conf_Matl_Version = value;
            }
        }

        /// <remarks/>
        [XmlElement("MATERIAL_EXTERNAL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Material_External
        {
            get
            {
                return this._Material_External;
            }
            set
            {
                this._Material_External = value;
            }
        }

        /// <remarks/>
        [XmlElement("MATERIAL_GUID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Material_Guid
        {
            get
            {
                return this._Material_Guid;
            }
            set
            {
                // Not linked to Material; the class does not check that the two refer to the same
                // item.
                this._Material_Guid = value;
            }
        }

        /// <remarks/>
        [XmlElement("MATERIAL_VERSION", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Material_Version
        {
            get
            {
                return this._Material_Version;
            }
            set
            {
                // Version text stored verbatim, with no numeric comparison.
                this._Material_Version = value;
            }
        }

        /// <remarks/>
        [XmlElement("PUR_MAT_EXTERNAL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Pur_Mat_External
        {
            get
            {
                return this._Pur_Mat_External;
            }
            set
            {
                this._Pur_Mat_External = value;
            }
        }

        /// <remarks/>
        [XmlElement("PUR_MAT_GUID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Pur_Mat_Guid
        {
            get
            {
                return this._Pur_Mat_Guid;
            }
            set
            {
                this._Pur_Mat_Guid = value;
            }
        }

        /// <remarks/>
        [XmlElement("PUR_MAT_VERSION", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Pur_Mat_Version
        {
            get
            {
                return this._Pur_Mat_Version;
            }
            set
            {
                this._Pur_Mat_Version = value;
            }
        }

        /// <remarks/>
        [XmlElement("GRANT_NBR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Grant_Nbr
        {
            get
            {
                return this._Grant_Nbr;
            }
            set
            {
                // No format check; any text, including empty, is written to GRANT_NBR.
                this._Grant_Nbr = value;
            }
        }

        /// <remarks/>
        [XmlElement("CMMT_ITEM_LONG", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Cmmt_Item_Long
        {
            get
            {
                return this._Cmmt_Item_Long;
            }
            set
            {
                // No length limit is enforced, so a long value is written in full; the target
                // field size is not checked here.
                this._Cmmt_Item_Long = value;
            }
        }

        /// <remarks/>
        [XmlElement("FUNC_AREA_LONG", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Func_Area_Long
        {
            get
            {
                // Returns null until set, in which case FUNC_AREA_LONG is left out of written XML.
                return this._Func_Area_Long;
            }
            set
            {
                // Last property; like every other setter it only stores the value and affects no
                // other member.
                this._Func_Area_Long = value;
            }
        }
    }
}
