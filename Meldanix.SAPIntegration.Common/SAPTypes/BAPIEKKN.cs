/*
 * Models one row of the BAPIEKKN structure, a flat record of 41 settable values, together with a
 * typed table of such rows for XmlSerializer and binary serialization. Rows have no behaviour:
 * each property stores and returns its value unchanged. XML element names come from the upper-case
 * XmlElement strings, with no namespace. BAPIEKKNTable stores rows in CollectionBase's inner list
 * and relies on CollectionBase for null and range checks. It exposes the row type and a blank-row
 * factory, so generic code can build rows, fill them and Add them in order.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System;
    using System.Xml.Serialization;
    using System.Collections;
    
    
    /// <summary>
    /// Data Structure for BAPIEKKN
    /// </summary>
    [System.SerializableAttribute()]
    [BAPIInformationAttribute(ABAPName="BAPIEKKN")]
    public class BAPIEKKN : ISAPType
    {
        /// <summary>
        /// Item and serial values are plain strings. Nothing here checks that serial numbers are
        /// unique across the rows of a table or keeps rows sorted by them.
        /// </summary>
        private string _Po_Item;
        private string _Serial_No;
        /// <summary>
        /// The two decimals default to 0, and XmlSerializer always writes them, even for a freshly
        /// created row. No code ties Quantity to Distr_Perc, so setting one leaves the other
        /// untouched; for example, Quantity 5 with Distr_Perc 0 is stored exactly as given.
        /// </summary>
        private decimal _Quantity;
        private decimal _Distr_Perc;
        /// <summary>
        /// All the other fields are strings whose default is null. XmlSerializer skips a null
        /// string entirely but writes any non-null one, so an unset field and an assigned one look
        /// different in the XML.
        /// </summary>
        private string _G_L_Acct;
        private string _Bus_Area;
        private string _Cost_Ctr;
        private string _Proj_Ext;
        private string _Sd_Doc;
        private string _Sdoc_Item;
        private string _Sched_Line;
        private string _Asset_No;
        private string _Sub_Number;
        private string _Order_No;
        private string _Gr_Rcpt;
        private string _Unload_Pt;
        private string _Co_Area;
        private string _To_Costctr;
        private string _To_Order;
        private string _To_Project;
        private string _Cost_Obj;
        private string _Prof_Segm;
        private string _Profit_Ctr;
        private string _Wbs_Elem_E;
        private string _Network;
        private string _Routing_No;
        private string _Rl_Est_Key;
        /// <summary>
        /// Stored as text; nothing in this class increments or parses it.
        /// </summary>
        private string _Counter;
        private string _Part_Acct;
        private string _Cmmt_Item;
        private string _Rec_Ind;
        private string _Funds_Ctr;
        private string _Fund;
        private string _Func_Area;
        /// <summary>
        /// A date kept as a string, so assignment does no parsing or range check and any text
        /// round-trips unchanged.
        /// </summary>
        private string _Ref_Date;
        private string _Activity;
        private string _Grant_Nbr;
        /// <summary>
        /// The two long-form fields are separate from _Cmmt_Item and _Func_Area. Setting one of a
        /// pair never copies into the other, and each is serialized on its own.
        /// </summary>
        private string _Cmmt_Item_Long;
        private string _Func_Area_Long;
        private string _Funds_Res;
        /// <summary>
        /// Binary serialization writes every private field in this class. Adding, removing or
        /// renaming a field therefore changes the binary form, while the XML form depends only on
        /// the XmlElement strings.
        /// </summary>
        private string _Res_Item;
        
        /// <remarks/>
        [XmlElement("PO_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Po_Item
        {
            // Returns the stored reference; strings are immutable, so a caller cannot change the
            // row through the returned value.
            get
            {
                return this._Po_Item;
            }
            // Accepts null, which drops PO_ITEM from the XML output, and applies no length or
            // format check.
            set
            {
                this._Po_Item = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("SERIAL_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Serial_No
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
        
        /// <remarks/>
        [XmlElement("QUANTITY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Quantity
        {
            get
            {
                return this._Quantity;
            }
            // No sign or scale limit applies; a negative quantity is kept as assigned.
            set
            {
                this._Quantity = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("DISTR_PERC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Distr_Perc
        {
            get
            {
                return this._Distr_Perc;
            }
            // No 0 to 100 range is enforced, so 150 or -10 is stored as given.
            set
            {
                this._Distr_Perc = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("G_L_ACCT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string G_L_Acct
        {
            // The element name G_L_ACCT comes only from the attribute string. Renaming this
            // property keeps the XML the same.
            get
            {
                return this._G_L_Acct;
            }
            set
            {
                this._G_L_Acct = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("BUS_AREA", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Bus_Area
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
        
        /// <remarks/>
        [XmlElement("COST_CTR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Cost_Ctr
        {
            get
            {
                return this._Cost_Ctr;
            }
            set
            {
                this._Cost_Ctr = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("PROJ_EXT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Proj_Ext
        {
            get
            {
                return this._Proj_Ext;
            }
            set
            {
                this._Proj_Ext = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("SD_DOC", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Sd_Doc
        {
            get
            {
                return this._Sd_Doc;
            }
            // No setter reads or writes any other field, so the order in which fields are assigned
            // does not matter.
            set
            {
                this._Sd_Doc = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("SDOC_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Sdoc_Item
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
        
        /// <remarks/>
        [XmlElement("SCHED_LINE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Sched_Line
        {
            get
            {
                return this._Sched_Line;
            }
            set
            {
                this._Sched_Line = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("ASSET_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Asset_No
        {
            get
            {
                return this._Asset_No;
            }
            set
            {
                this._Asset_No = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("SUB_NUMBER", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Sub_Number
        {
            get
            {
                return this._Sub_Number;
            }
            set
            {
                this._Sub_Number = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("ORDER_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Order_No
        {
            get
            {
                return this._Order_No;
            }
            set
            {
                this._Order_No = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("GR_RCPT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Gr_Rcpt
        {
            get
            {
                return this._Gr_Rcpt;
            }
            set
            {
                this._Gr_Rcpt = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("UNLOAD_PT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Unload_Pt
        {
            get
            {
                return this._Unload_Pt;
            }
            set
            {
                this._Unload_Pt = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("CO_AREA", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Co_Area
        {
            get
            {
                return this._Co_Area;
            }
            set
            {
                this._Co_Area = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("TO_COSTCTR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string To_Costctr
        {
            get
            {
                return this._To_Costctr;
            }
            set
            {
                this._To_Costctr = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("TO_ORDER", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string To_Order
        {
            get
            {
                return this._To_Order;
            }
            set
            {
                this._To_Order = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("TO_PROJECT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string To_Project
        {
            get
            {
                return this._To_Project;
            }
            set
            {
                this._To_Project = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("COST_OBJ", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Cost_Obj
        {
            get
            {
                return this._Cost_Obj;
            }
            set
            {
                this._Cost_Obj = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("PROF_SEGM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Prof_Segm
        {
            get
            {
                return this._Prof_Segm;
            }
            set
            {
                this._Prof_Segm = value;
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
        [XmlElement("WBS_ELEM_E", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Wbs_Elem_E
        {
            get
            {
                return this._Wbs_Elem_E;
            }
            set
            {
                this._Wbs_Elem_E = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("NETWORK", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Network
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
        
        /// <remarks/>
        [XmlElement("ROUTING_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Routing_No
        {
            get
            {
                return this._Routing_No;
            }
            set
            {
                this._Routing_No = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("RL_EST_KEY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Rl_Est_Key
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
        
        /// <remarks/>
        [XmlElement("COUNTER", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Counter
        {
            get
            {
                return this._Counter;
            }
            set
            {
                this._Counter = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("PART_ACCT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Part_Acct
        {
            get
            {
                return this._Part_Acct;
            }
            set
            {
                this._Part_Acct = value;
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
                this._Cmmt_Item = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("REC_IND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Rec_Ind
        {
            get
            {
                return this._Rec_Ind;
            }
            set
            {
                this._Rec_Ind = value;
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
        [XmlElement("FUNC_AREA", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Func_Area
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
        
        /// <remarks/>
        [XmlElement("REF_DATE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Ref_Date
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

        /// <remarks/>
        [XmlElement("ACTIVITY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Activity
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
        
        /// <remarks/>
        [XmlElement("GRANT_NBR", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Grant_Nbr
        {
            get
            {
                return this._Grant_Nbr;
            }
            // Whitespace is not trimmed, so leading or trailing blanks are stored and serialized
            // as given.
            set
            {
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
                this._Cmmt_Item_Long = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("FUNC_AREA_LONG", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Func_Area_Long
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
        
        /// <remarks/>
        [XmlElement("FUNDS_RES", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Funds_Res
        {
            get
            {
                return this._Funds_Res;
            }
            set
            {
                this._Funds_Res = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("RES_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Res_Item
        {
            get
            {
                return this._Res_Item;
            }
            set
            {
                this._Res_Item = value;
            }
        }
    }

    /// <summary>
    /// Collection Class for BAPIEKKN
    /// </summary>
    [System.SerializableAttribute()]
    [BAPIInformationAttribute(ABAPName="BAPIEKKN")]
    public class BAPIEKKNTable : CollectionBase, ISAPType
    {
        
        /// <summary>
        /// Returns the type of the elements that are in the collection
        /// </summary>
        public Type GetElementType()
        {
            // Gives the same type the indexer casts to, so a row created from it is accepted by
            // every typed method in this table.
            return typeof(BAPIEKKN);
        }
        
        /// <summary>
        /// Creates a new row for this table
        /// </summary>
        public object CreateNewRow()
        {
            // Returns a new BAPIEKKN with 39 null strings and both decimals at 0. It stays outside
            // the table until it is passed to Add or Insert.
            return new BAPIEKKN();
        }
        
        /// <summary>
        /// Indexer
        /// </summary>
        public BAPIEKKN this[int index] 
        {
            // Valid indexes run from 0 to Count-1, so with 4 rows, index 4 throws
            // ArgumentOutOfRangeException. The cast throws InvalidCastException if an object other
            // than a BAPIEKKN entered through CollectionBase's untyped IList interface.
            get { return (BAPIEKKN)List[index]; }
            // CollectionBase range-checks the index first and then rejects null with
            // ArgumentNullException. Replacing a row leaves Count unchanged.
            set { List[index] = value; }
        }
        
        /// <summary>
        /// Adds an entry to the CollectionBase
        /// </summary>
        public int Add(BAPIEKKN value)
        {
            // Appends at the end and returns the index the row landed on, so the first Add on an
            // empty table returns 0. Adding the same instance twice stores two entries pointing to
            // one object, so editing it changes both.
            return List.Add(value);
        }
        
        /// <summary>
        /// Inserts an entry to the CollectionBase at the given index
        /// </summary>
        public void Insert(int index, BAPIEKKN value)
        {
            // Valid positions run from 0 through Count. Inserting at 1 into rows [a, b] gives [a,
            // new, b], and null throws ArgumentNullException.
            List.Insert(index, value);
        }
        
        /// <summary>
        /// Returns the index of the specific item
        /// </summary>
        public int IndexOf(BAPIEKKN value)
        {
            // Compares by reference, because BAPIEKKN keeps object's Equals, and returns the first
            // matching position or -1.
            return List.IndexOf(value);
        }
        
        /// <summary>
        /// Checks if an item exists within the collection
        /// </summary>
        public bool Contains(BAPIEKKN value)
        {
            // True only for the very instance that is stored; a field-for-field copy is not found.
            // Null returns false rather than throwing, because this path does no null check.
            return List.Contains(value);
        }
        
        /// <summary>
        /// Removes an item from the collection
        /// </summary>
        public void Remove(BAPIEKKN value)
        {
            // Drops the first entry that is the same instance and shifts later rows down. A row
            // that is not present raises ArgumentException from CollectionBase, so call Contains
            // first when the row may be absent.
            List.Remove(value);
        }
        
        /// <summary>
        /// Copies items from this collection to another
        /// </summary>
        public void CopyTo(BAPIEKKN[] array, int index)
        {
            // Copies rows in table order into the array starting at the given index. A null array
            // throws ArgumentNullException, and too little room throws ArgumentException; for
            // example, 4 rows into a length-5 array at index 2 need 6 slots.
            List.CopyTo(array, index);
        }
    }
}
