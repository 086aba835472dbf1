/*
 * Defines one row type of string and decimal properties bound to uppercase XML elements, plus a
 * typed collection that holds such rows. Rows come from CreateNewRow or the constructor, are
 * filled through their setters and are stored with Add or Insert. The indexer casts them back from
 * the untyped base list. Both classes carry the same ABAP name in BAPIInformation and implement
 * ISAPType, so the table and its row type describe the same structure. Apart from what
 * CollectionBase itself enforces on null items and index ranges, no value checks or conversions
 * happen anywhere.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System.Xml.Serialization;
    using System;
    using System.Linq;
    using System.Collections;

    /// <summary>
    /// The row is serializable through its fields and XML-serializable through its properties, and
    /// the element attributes fix the XML names independently of the property names.
    /// </summary>
    [System.Serializable()]
    [BAPIInformationAttribute(ABAPName = "BAPI_INCINV_CREATE_GL_ACCOUNT")]
    public class BAPI_INCINV_CREATE_GL_ACCOUNT : ISAPType
    {
        /// <summary>
        /// String members start as null and are omitted from XmlSerializer output until set; an
        /// empty string is written as an empty element instead.
        /// </summary>
        private System.String _Invoice_Doc_Item;

        [System.Xml.Serialization.XmlElementAttribute("INVOICE_DOC_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Invoice_Doc_Item
        {
            get { return _Invoice_Doc_Item; }
            set { _Invoice_Doc_Item = value; }
        }
        
        private System.String _Gl_Account;

        [System.Xml.Serialization.XmlElementAttribute("GL_ACCOUNT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Gl_Account
        {
            get { return _Gl_Account; }
            set { _Gl_Account = value; }
        }
        
        /// <summary>
        /// As a decimal value type, Item_Amount starts at 0 and XmlSerializer always writes it, so
        /// an untouched row still emits &lt;ITEM_AMOUNT&gt;0&lt;/ITEM_AMOUNT&gt;. Values are
        /// written in culture-invariant form, so 1234.5m becomes 1234.5 whatever the thread culture
        /// is. On reading, an empty ITEM_AMOUNT element cannot be parsed as a decimal and makes
        /// deserialization fail. No sign or scale rule is enforced, so negative values and any
        /// number of decimals pass through.
        /// </summary>
        private System.Decimal _Item_Amount;

        [System.Xml.Serialization.XmlElementAttribute("ITEM_AMOUNT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Decimal Item_Amount
        {
            get { return _Item_Amount; }
            set { _Item_Amount = value; }
        }
        
        private System.String _Db_Cr_Ind;

        [System.Xml.Serialization.XmlElementAttribute("DB_CR_IND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Db_Cr_Ind
        {
            get { return _Db_Cr_Ind; }
            set { _Db_Cr_Ind = value; }
        }
        
        /// <summary>
        /// Neg_Postng and Db_Cr_Ind are independent strings; nothing here checks them against each
        /// other or against the sign of Item_Amount.
        /// </summary>
        private System.String _Neg_Postng;

        [System.Xml.Serialization.XmlElementAttribute("NEG_POSTNG", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Neg_Postng
        {
            get { return _Neg_Postng; }
            set { _Neg_Postng = value; }
        }
        
        private System.String _Comp_Code;

        [System.Xml.Serialization.XmlElementAttribute("COMP_CODE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Comp_Code
        {
            get { return _Comp_Code; }
            set { _Comp_Code = value; }
        }
        
        private System.String _Tax_Code;

        [System.Xml.Serialization.XmlElementAttribute("TAX_CODE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Tax_Code
        {
            get { return _Tax_Code; }
            set { _Tax_Code = value; }
        }
        
        private System.String _Taxjurcode;

        [System.Xml.Serialization.XmlElementAttribute("TAXJURCODE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Taxjurcode
        {
            get { return _Taxjurcode; }
            set { _Taxjurcode = value; }
        }
        
        private System.String _Item_Text;

        [System.Xml.Serialization.XmlElementAttribute("ITEM_TEXT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Item_Text
        {
            get { return _Item_Text; }
            set { _Item_Text = value; }
        }
        
        private System.String _Costcenter;

        [System.Xml.Serialization.XmlElementAttribute("COSTCENTER", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Costcenter
        {
            get { return _Costcenter; }
            set { _Costcenter = value; }
        }
        
        private System.String _Sd_Doc;

        [System.Xml.Serialization.XmlElementAttribute("SD_DOC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Sd_Doc
        {
            get { return _Sd_Doc; }
            set { _Sd_Doc = value; }
        }
        
        private System.String _Sdoc_Item;

        [System.Xml.Serialization.XmlElementAttribute("SDOC_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Sdoc_Item
        {
            get { return _Sdoc_Item; }
            set { _Sdoc_Item = value; }
        }
        
        private System.String _Orderid;

        [System.Xml.Serialization.XmlElementAttribute("ORDERID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Orderid
        {
            get { return _Orderid; }
            set { _Orderid = value; }
        }
        
        /// <summary>
        /// Ref_Date is a plain string with no date parsing or formatting, so whatever text the
        /// caller supplies is written unchanged; its format is up to the caller.
        /// </summary>
        private System.String _Ref_Date;

        [System.Xml.Serialization.XmlElementAttribute("REF_DATE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Ref_Date
        {
            get { return _Ref_Date; }
            set { _Ref_Date = value; }
        }
        
        private System.String _Cmmt_Item;

        [System.Xml.Serialization.XmlElementAttribute("CMMT_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Cmmt_Item
        {
            get { return _Cmmt_Item; }
            set { _Cmmt_Item = value; }
        }
        
        private System.String _Funds_Ctr;

        [System.Xml.Serialization.XmlElementAttribute("FUNDS_CTR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Funds_Ctr
        {
            get { return _Funds_Ctr; }
            set { _Funds_Ctr = value; }
        }
        
        private System.String _Func_Area;

        [System.Xml.Serialization.XmlElementAttribute("FUNC_AREA", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Func_Area
        {
            get { return _Func_Area; }
            set { _Func_Area = value; }
        }
        
        private System.String _Profit_Ctr;

        [System.Xml.Serialization.XmlElementAttribute("PROFIT_CTR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Profit_Ctr
        {
            get { return _Profit_Ctr; }
            set { _Profit_Ctr = value; }
        }
        
        private System.String _Fund;

        [System.Xml.Serialization.XmlElementAttribute("FUND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Fund
        {
            get { return _Fund; }
            set { _Fund = value; }
        }
        
        private System.String _Bus_Area;

        [System.Xml.Serialization.XmlElementAttribute("BUS_AREA", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Bus_Area
        {
            get { return _Bus_Area; }
            set { _Bus_Area = value; }
        }
        
        private System.String _Tr_Part_Ba;

        [System.Xml.Serialization.XmlElementAttribute("TR_PART_BA", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Tr_Part_Ba
        {
            get { return _Tr_Part_Ba; }
            set { _Tr_Part_Ba = value; }
        }
        
        private System.String _Costobject;

        [System.Xml.Serialization.XmlElementAttribute("COSTOBJECT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Costobject
        {
            get { return _Costobject; }
            set { _Costobject = value; }
        }
        
        private System.String _Network;

        [System.Xml.Serialization.XmlElementAttribute("NETWORK", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Network
        {
            get { return _Network; }
            set { _Network = value; }
        }
        
        private System.String _Activity;

        [System.Xml.Serialization.XmlElementAttribute("ACTIVITY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Activity
        {
            get { return _Activity; }
            set { _Activity = value; }
        }
        
        private System.String _Wbs_Elem;

        [System.Xml.Serialization.XmlElementAttribute("WBS_ELEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Wbs_Elem
        {
            get { return _Wbs_Elem; }
            set { _Wbs_Elem = value; }
        }
        
        private System.String _Acttype;

        [System.Xml.Serialization.XmlElementAttribute("ACTTYPE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Acttype
        {
            get { return _Acttype; }
            set { _Acttype = value; }
        }
        
        private System.String _Rl_Est_Key;

        [System.Xml.Serialization.XmlElementAttribute("RL_EST_KEY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Rl_Est_Key
        {
            get { return _Rl_Est_Key; }
            set { _Rl_Est_Key = value; }
        }
        
        private System.String _Person_No;

        [System.Xml.Serialization.XmlElementAttribute("PERSON_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Person_No
        {
            get { return _Person_No; }
            set { _Person_No = value; }
        }
        
        private System.String _Co_Busproc;

        [System.Xml.Serialization.XmlElementAttribute("CO_BUSPROC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Co_Busproc
        {
            get { return _Co_Busproc; }
            set { _Co_Busproc = value; }
        }
        
        private System.String _Grant_Nbr;

        [System.Xml.Serialization.XmlElementAttribute("GRANT_NBR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Grant_Nbr
        {
            get { return _Grant_Nbr; }
            set { _Grant_Nbr = value; }
        }
        
        /// <summary>
        /// Cmmt_Item_Long and Cmmt_Item are separate elements with no link between them. Setting
        /// one leaves the other null unless it is also assigned, and the same holds for
        /// Func_Area_Long and Func_Area.
        /// </summary>
        private System.String _Cmmt_Item_Long;

        [System.Xml.Serialization.XmlElementAttribute("CMMT_ITEM_LONG", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Cmmt_Item_Long
        {
            get { return _Cmmt_Item_Long; }
            set { _Cmmt_Item_Long = value; }
        }
        
        private System.String _Func_Area_Long;

        [System.Xml.Serialization.XmlElementAttribute("FUNC_AREA_LONG", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Func_Area_Long
        {
            get { return _Func_Area_Long; }
            set { _Func_Area_Long = value; }
        }
        
        /// <summary>
        /// Quantity behaves like Item_Amount: it is 0 and still written when never set, and it
        /// cannot be read from an empty element.
        /// </summary>
        private System.Decimal _Quantity;

        [System.Xml.Serialization.XmlElementAttribute("QUANTITY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Decimal Quantity
        {
            get { return _Quantity; }
            set { _Quantity = value; }
        }
        
        private System.String _Base_Uom;

        [System.Xml.Serialization.XmlElementAttribute("BASE_UOM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Base_Uom
        {
            get { return _Base_Uom; }
            set { _Base_Uom = value; }
        }
        
        private System.String _Alloc_Nmbr;

        [System.Xml.Serialization.XmlElementAttribute("ALLOC_NMBR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Alloc_Nmbr
        {
            get { return _Alloc_Nmbr; }
            set { _Alloc_Nmbr = value; }
        }
        
        private System.String _Cshdis_Ind;

        [System.Xml.Serialization.XmlElementAttribute("CSHDIS_IND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Cshdis_Ind
        {
            get { return _Cshdis_Ind; }
            set { _Cshdis_Ind = value; }
        }
        
        /// <summary>
        /// Tax_Base_Amount is also a decimal that is always written, so a row that leaves it unset
        /// sends 0 rather than omitting the element.
        /// </summary>
        private System.Decimal _Tax_Base_Amount;

        [System.Xml.Serialization.XmlElementAttribute("TAX_BASE_AMOUNT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.Decimal Tax_Base_Amount
        {
            get { return _Tax_Base_Amount; }
            set { _Tax_Base_Amount = value; }
        }
        
        private System.String _Profit_Segm_No;

        [System.Xml.Serialization.XmlElementAttribute("PROFIT_SEGM_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public System.String Profit_Segm_No
        {
            get { return _Profit_Segm_No; }
            set { _Profit_Segm_No = value; }
        }
    }
    
    /// <summary>
    /// A typed wrapper over CollectionBase that holds rows of the class above. It uses the same
    /// ABAP name as the row type. Items go through the base List property, so the base class
    /// validation runs and rejects null items on add, insert and set.
    /// </summary>
    [System.Serializable()]
    [BAPIInformationAttribute(ABAPName = "BAPI_INCINV_CREATE_GL_ACCOUNT")]
    public class BAPI_INCINV_CREATE_GL_ACCOUNTTable : System.Collections.CollectionBase, ISAPType
    {
        /// <summary>
        /// Reports the row type the table holds, so generic code can learn it without an instance.
        /// </summary>
        public System.Type GetElementType()
        {
            return typeof(BAPI_INCINV_CREATE_GL_ACCOUNT);
        }

        /// <summary>
        /// Returns a fresh row with every string null and every decimal 0. The row is not added to
        /// the table; the caller has to pass it to Add or Insert afterwards.
        /// </summary>
        public object CreateNewRow()
        {
            return new BAPI_INCINV_CREATE_GL_ACCOUNT();
        }

        /// <summary>
        /// The index must be between 0 and Count - 1; anything outside that range makes the base
        /// list throw ArgumentOutOfRangeException.
        /// </summary>
        public BAPI_INCINV_CREATE_GL_ACCOUNT this[int index]
        {
            get
            {
                // The cast throws InvalidCastException if an object of another type was stored
                // through the base class's untyped IList interface, which the typed methods here
                // cannot prevent.
                return ((BAPI_INCINV_CREATE_GL_ACCOUNT)(this.List[index]));
            }
            set
            {
                // Assignment replaces the row at that position, and a null value is rejected by
                // the base class validation with ArgumentNullException.
                this.List[index] = value;
            }
        }
        
        /// <summary>
        /// Appends the row and returns its new position. On an empty table the first call returns 0
        /// and the next returns 1, and passing null throws ArgumentNullException.
        /// </summary>
        public int Add(BAPI_INCINV_CREATE_GL_ACCOUNT value)
        {
            return this.List.Add(value);
        }
        
        /// <summary>
        /// Index may run from 0 to Count inclusive, so inserting at Count appends; items at or
        /// after the index shift up by one.
        /// </summary>
        public void Insert(int index, BAPI_INCINV_CREATE_GL_ACCOUNT value)
        {
            this.List.Insert(index, value);
        }
        
        /// <summary>
        /// Lookup uses Equals, and the row class does not override it, so only the same instance is
        /// found. A separately built row with identical values returns -1.
        /// </summary>
        public int IndexOf(BAPI_INCINV_CREATE_GL_ACCOUNT value)
        {
            return this.List.IndexOf(value);
        }
        
        /// <summary>
        /// Like IndexOf, this matches by reference, so it is true only for the very instance that
        /// was added.
        /// </summary>
        public bool Contains(BAPI_INCINV_CREATE_GL_ACCOUNT value)
        {
            return this.List.Contains(value);
        }
        
        /// <summary>
        /// Removes the first occurrence of that instance. If it is not in the table, the base list
        /// throws ArgumentException instead of ignoring the call.
        /// </summary>
        public void Remove(BAPI_INCINV_CREATE_GL_ACCOUNT value)
        {
            this.List.Remove(value);
        }
        
        /// <summary>
        /// Copies the rows in order, starting at the given position in array. The array needs room
        /// for Count elements from that index onward, or the base list throws.
        /// </summary>
        public void CopyTo(BAPI_INCINV_CREATE_GL_ACCOUNT[] array, int index)
        {
            this.List.CopyTo(array, index);
        }
    }
}
