/*
 * Holds one row of the ABAP structure named in its BAPIInformation attribute as a plain data
 * object. It has no behaviour of its own. Each private field backs one public property, and each
 * property carries an XmlElement attribute that gives the uppercase element name used when
 * XmlSerializer reads or writes the row. Instances are usually collected in BAPIEKBETable, whose
 * CreateNewRow returns an empty BAPIEKBE. Nothing checks values, links fields to each other or
 * enforces an order of calls, so any combination of values can be set.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System;
    using System.Xml.Serialization;
    
    
    
    /// <summary>
    /// Serializable lets runtime binary serialization copy the private fields directly, while
    /// XmlSerializer goes only through the public properties. No constructor is declared, so the
    /// implicit public parameterless one exists, and XmlSerializer needs it to create rows while
    /// reading.
    /// </summary>
    [Serializable()]
    [BAPIInformation(ABAPName="BAPIEKBE")]
    public class BAPIEKBE : ISAPType
    {
        
        /// <summary>
        /// None of the backing fields has an initializer. String fields start as null and decimal
        /// fields start as 0 until a setter or the deserializer assigns them.
        /// </summary>
        private string _Po_Item;
        
        private string _Serial_No;
        
        private string _Process_Id;
        
        private string _Doc_Year;
        
        private string _Mat_Doc;
        
        private string _Matdoc_Itm;
        
        private string _Hist_Type;
        
        private string _Move_Type;
        
        private string _Pstng_Date;
        
        /// <summary>
        /// Quantities and amounts use decimal, so values such as 10.125 keep their exact decimal
        /// digits instead of picking up binary rounding. An unset field and a real zero both read
        /// as 0, so callers cannot tell whether a value arrived.
        /// </summary>
        private decimal _Quantity;
        
        private decimal _Val_Loccur;
        
        private decimal _Val_Forcur;
        
        /// <summary>
        /// The currency is kept as free text next to the amounts. Nothing ties it to Val_Loccur,
        /// Val_Forcur, Cl_Val_Loc, Ivval_Loc or Ivval_For, so changing it converts nothing.
        /// </summary>
        private string _Currency;
        
        private decimal _Cl_Val_Loc;
        
        private decimal _Blocked_Qy;
        
        /// <summary>
        /// This field is separate from _Blocked_Qy. The two are stored and serialized
        /// independently, and neither setter updates the other.
        /// </summary>
        private decimal _Bl_Qty;
        
        private string _Db_Cr_Ind;
        
        private string _Val_Type;
        
        private string _No_More_Gr;
        
        private string _Ref_Doc_No;
        
        private string _Ref_Doc_Yr;
        
        private string _Ref_Doc;
        
        private string _Ref_Doc_It;
        
        private string _Move_Reas;
        
        /// <summary>
        /// Entry date and entry time are kept in two separate strings and are never combined into
        /// one value.
        /// </summary>
        private string _Entry_Date;
        
        private string _Entry_Time;
        
        private decimal _Ivval_Loc;
        
        private decimal _Ivval_For;
        
        private string _Material;
        
        private string _Plant;
        
        private string _Conf_Ser;
        
        private string _Condition;
        
        private string _Tax_Code;
        
        private decimal _Deliv_Qty;
        
        private string _Deliv_Unit;
        
        private string _Pur_Mat;
        
        private string _Loc_Curr;
        
        private string _Batch;
        
        private string _Doc_Date;
        
        /// <summary>
        /// The ISO code fields sit beside _Currency, _Loc_Curr and _Deliv_Unit with no mapping
        /// between each pair, so a caller that changes one must keep its partner consistent itself.
        /// </summary>
        private string _Currency_Iso;
        
        private string _Loc_Curr_Iso;
        
        private string _Deliv_Unit_Iso;
        
        private string _Material_External;
        
        private string _Material_Guid;
        
        private string _Material_Version;
        
        private string _Pur_Mat_External;
        
        private string _Pur_Mat_Guid;
        
        private string _Pur_Mat_Version;

        /// <summary>
        /// This field is distinct from _Ref_Doc_No. Setting one leaves the other unchanged, so both
        /// can hold different text in the same row.
        /// </summary>
        private string _Ref_Doc_No_Long;
        
        /// <summary>
        /// Every property follows the same pattern: a getter and setter over its own field, with no
        /// trimming, padding, length check or null check. The XmlElement name is the uppercase form
        /// of the property name. Form Unqualified writes the element without a namespace prefix
        /// even when the enclosing document declares one.
        /// </summary>
        [XmlElement("PO_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Po_Item {
            get {
                return this._Po_Item;
            }
            // Any string is accepted here, including null and empty. When serialized, a null value
            // produces no PO_ITEM element, while an empty string produces an empty element.
            set {
                this._Po_Item = value;
            }
        }
        
        [XmlElement("SERIAL_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Serial_No {
            get {
                return this._Serial_No;
            }
            set {
                this._Serial_No = value;
            }
        }
        
        [XmlElement("PROCESS_ID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Process_Id {
            get {
                return this._Process_Id;
            }
            set {
                this._Process_Id = value;
            }
        }
        
        /// <summary>
        /// The year is stored as text, so values such as "2023" or "23" are both accepted as they
        /// stand.
        /// </summary>
        [XmlElement("DOC_YEAR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Doc_Year {
            get {
                return this._Doc_Year;
            }
            set {
                this._Doc_Year = value;
            }
        }
        
        [XmlElement("MAT_DOC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Mat_Doc {
            get {
                return this._Mat_Doc;
            }
            set {
                this._Mat_Doc = value;
            }
        }
        
        [XmlElement("MATDOC_ITM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Matdoc_Itm {
            get {
                return this._Matdoc_Itm;
            }
            set {
                this._Matdoc_Itm = value;
            }
        }
        
        [XmlElement("HIST_TYPE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Hist_Type {
            get {
                return this._Hist_Type;
            }
            set {
                this._Hist_Type = value;
            }
        }
        
        [XmlElement("MOVE_TYPE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Move_Type {
            get {
                return this._Move_Type;
            }
            set {
                this._Move_Type = value;
            }
        }
        
        /// <summary>
        /// The posting date is stored as raw text with no parsing. Its format is whatever the
        /// producer sent, and an impossible date is not rejected.
        /// </summary>
        [XmlElement("PSTNG_DATE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Pstng_Date {
            get {
                return this._Pstng_Date;
            }
            set {
                this._Pstng_Date = value;
            }
        }
        
        /// <summary>
        /// On reading, the QUANTITY text must be a valid XML Schema decimal using a period
        /// separator, such as "12.500". Empty or non-numeric text makes XmlSerializer throw
        /// InvalidOperationException. On writing, the element is always emitted, so an unset
        /// quantity appears as 0.
        /// </summary>
        [XmlElement("QUANTITY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Quantity {
            get {
                return this._Quantity;
            }
            set {
                this._Quantity = value;
            }
        }
        
        /// <summary>
        /// The local-currency value and the foreign-currency value below are set independently. No
        /// exchange rate is applied between them.
        /// </summary>
        [XmlElement("VAL_LOCCUR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Val_Loccur {
            get {
                return this._Val_Loccur;
            }
            set {
                this._Val_Loccur = value;
            }
        }
        
        [XmlElement("VAL_FORCUR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Val_Forcur {
            get {
                return this._Val_Forcur;
            }
            set {
                this._Val_Forcur = value;
            }
        }
        
        [XmlElement("CURRENCY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Currency {
            get {
                return this._Currency;
            }
            set {
                this._Currency = value;
            }
        }
        
        [XmlElement("CL_VAL_LOC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Cl_Val_Loc {
            get {
                return this._Cl_Val_Loc;
            }
            set {
                this._Cl_Val_Loc = value;
            }
        }
        
        /// <summary>
        /// Blocked_Qy and Bl_Qty are two different elements, BLOCKED_QY and BL_QTY. Renaming either
        /// XmlElement name would change which incoming element fills it.
        /// </summary>
        [XmlElement("BLOCKED_QY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Blocked_Qy {
            get {
                return this._Blocked_Qy;
            }
            set {
                this._Blocked_Qy = value;
            }
        }
        
        [XmlElement("BL_QTY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Bl_Qty {
            get {
                return this._Bl_Qty;
            }
            set {
                this._Bl_Qty = value;
            }
        }
        
        /// <summary>
        /// The indicator is a string, not a bool or enum, so any code the sender uses is stored
        /// unchanged and nothing is mapped.
        /// </summary>
        [XmlElement("DB_CR_IND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Db_Cr_Ind {
            get {
                return this._Db_Cr_Ind;
            }
            set {
                this._Db_Cr_Ind = value;
            }
        }
        
        [XmlElement("VAL_TYPE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Val_Type {
            get {
                return this._Val_Type;
            }
            set {
                this._Val_Type = value;
            }
        }
        
        [XmlElement("NO_MORE_GR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string No_More_Gr {
            get {
                return this._No_More_Gr;
            }
            set {
                this._No_More_Gr = value;
            }
        }
        
        /// <summary>
        /// REF_DOC_NO and REF_DOC_NO_LONG are read into separate properties. A sender that fills
        /// only one leaves the other null after deserialization.
        /// </summary>
        [XmlElement("REF_DOC_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ref_Doc_No {
            get {
                return this._Ref_Doc_No;
            }
            set {
                this._Ref_Doc_No = value;
            }
        }
        
        [XmlElement("REF_DOC_YR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ref_Doc_Yr {
            get {
                return this._Ref_Doc_Yr;
            }
            set {
                this._Ref_Doc_Yr = value;
            }
        }
        
        /// <summary>
        /// Ref_Doc, Ref_Doc_Yr and Ref_Doc_It are separate strings and are not validated against
        /// each other.
        /// </summary>
        [XmlElement("REF_DOC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ref_Doc {
            get {
                return this._Ref_Doc;
            }
            set {
                this._Ref_Doc = value;
            }
        }
        
        [XmlElement("REF_DOC_IT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ref_Doc_It {
            get {
                return this._Ref_Doc_It;
            }
            set {
                this._Ref_Doc_It = value;
            }
        }
        
        [XmlElement("MOVE_REAS", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Move_Reas {
            get {
                return this._Move_Reas;
            }
            set {
                this._Move_Reas = value;
            }
        }
        
        /// <summary>
        /// Like Pstng_Date and Doc_Date, this date is kept as unparsed text.
        /// </summary>
        [XmlElement("ENTRY_DATE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Entry_Date {
            get {
                return this._Entry_Date;
            }
            set {
                this._Entry_Date = value;
            }
        }
        
        [XmlElement("ENTRY_TIME", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Entry_Time {
            get {
                return this._Entry_Time;
            }
            set {
                this._Entry_Time = value;
            }
        }
        
        /// <summary>
        /// Ivval_Loc and Ivval_For follow the same decimal rules as Quantity: strict decimal text
        /// on read, and always written on output.
        /// </summary>
        [XmlElement("IVVAL_LOC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Ivval_Loc {
            get {
                return this._Ivval_Loc;
            }
            set {
                this._Ivval_Loc = value;
            }
        }
        
        [XmlElement("IVVAL_FOR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Ivval_For {
            get {
                return this._Ivval_For;
            }
            set {
                this._Ivval_For = value;
            }
        }
        
        /// <summary>
        /// Material and the Material_External, Material_Guid and Material_Version properties
        /// further down are independent. Setting one does not derive or clear the others.
        /// </summary>
        [XmlElement("MATERIAL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Material {
            get {
                return this._Material;
            }
            set {
                this._Material = value;
            }
        }
        
        [XmlElement("PLANT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Plant {
            get {
                return this._Plant;
            }
            set {
                this._Plant = value;
            }
        }
        
        [XmlElement("CONF_SER", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Conf_Ser {
            get {
                return this._Conf_Ser;
            }
            set {
                this._Conf_Ser = value;
            }
        }
        
        [XmlElement("CONDITION", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Condition {
            get {
                return this._Condition;
            }
            set {
                this._Condition = value;
            }
        }
        
        [XmlElement("TAX_CODE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Tax_Code {
            get {
                return this._Tax_Code;
            }
            set {
                this._Tax_Code = value;
            }
        }
        
        /// <summary>
        /// The delivered quantity is not converted by Deliv_Unit or Deliv_Unit_Iso. The unit fields
        /// are only stored alongside it.
        /// </summary>
        [XmlElement("DELIV_QTY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Deliv_Qty {
            get {
                return this._Deliv_Qty;
            }
            set {
                this._Deliv_Qty = value;
            }
        }
        
        [XmlElement("DELIV_UNIT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Deliv_Unit {
            get {
                return this._Deliv_Unit;
            }
            set {
                this._Deliv_Unit = value;
            }
        }
        
        /// <summary>
        /// Pur_Mat is separate from Material, and its own External, Guid and Version companions
        /// appear below.
        /// </summary>
        [XmlElement("PUR_MAT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Pur_Mat {
            get {
                return this._Pur_Mat;
            }
            set {
                this._Pur_Mat = value;
            }
        }
        
        [XmlElement("LOC_CURR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Loc_Curr {
            get {
                return this._Loc_Curr;
            }
            set {
                this._Loc_Curr = value;
            }
        }
        
        [XmlElement("BATCH", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Batch {
            get {
                return this._Batch;
            }
            set {
                this._Batch = value;
            }
        }
        
        [XmlElement("DOC_DATE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Doc_Date {
            get {
                return this._Doc_Date;
            }
            set {
                this._Doc_Date = value;
            }
        }
        
        /// <summary>
        /// Currency_Iso and Currency travel as two separate elements, and either may be missing
        /// while the other is present.
        /// </summary>
        [XmlElement("CURRENCY_ISO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Currency_Iso {
            get {
                return this._Currency_Iso;
            }
            set {
                this._Currency_Iso = value;
            }
        }
        
        [XmlElement("LOC_CURR_ISO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Loc_Curr_Iso {
            get {
                return this._Loc_Curr_Iso;
            }
            set {
                this._Loc_Curr_Iso = value;
            }
        }
        
        [XmlElement("DELIV_UNIT_ISO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Deliv_Unit_Iso {
            get {
                return this._Deliv_Unit_Iso;
            }
            set {
                this._Deliv_Unit_Iso = value;
            }
        }
        
        [XmlElement("MATERIAL_EXTERNAL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Material_External {
            get {
                return this._Material_External;
            }
            set {
                this._Material_External = value;
            }
        }
        
        /// <summary>
        /// The GUID is kept as a string, not System.Guid, so no format check happens and any text
        /// round-trips unchanged.
        /// </summary>
        [XmlElement("MATERIAL_GUID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Material_Guid {
            get {
                return this._Material_Guid;
            }
            set {
                this._Material_Guid = value;
            }
        }
        
        [XmlElement("MATERIAL_VERSION", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Material_Version {
            get {
                return this._Material_Version;
            }
            set {
                this._Material_Version = value;
            }
        }
        
        [XmlElement("PUR_MAT_EXTERNAL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Pur_Mat_External {
            get {
                return this._Pur_Mat_External;
            }
            set {
                this._Pur_Mat_External = value;
            }
        }
        
        [XmlElement("PUR_MAT_GUID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Pur_Mat_Guid {
            get {
                return this._Pur_Mat_Guid;
            }
            set {
                this._Pur_Mat_Guid = value;
            }
        }
        
        [XmlElement("PUR_MAT_VERSION", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Pur_Mat_Version {
            get {
                return this._Pur_Mat_Version;
            }
            set {
                this._Pur_Mat_Version = value;
            }
        }
        
        /// <summary>
        /// This property is serialized as REF_DOC_NO_LONG, independently of Ref_Doc_No. For
        /// example, a row with only Ref_Doc_No_Long set writes only this element and no REF_DOC_NO
        /// element.
        /// </summary>
        [XmlElement("REF_DOC_NO_LONG", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ref_Doc_No_Long {
            get {
                return this._Ref_Doc_No_Long;
            }
            set {
                this._Ref_Doc_No_Long = value;
            }
        }
    }
}
