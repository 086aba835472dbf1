/*
 * Holds one row of the BAPIACCRPO structure as a plain object with a settable property per field,
 * plus a table of such rows, so the data can travel as XML. The XML element names come from the
 * XmlElement attributes, not from the property names. Every property reads and writes only its own
 * backing field, with no checks, conversion or shared state, so values come out exactly as they
 * were set. The table adds typed access on top of CollectionBase's list, and it can report its row
 * type and build blank rows. A row built that way joins the table only once it is passed to Add or
 * Insert.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{

    /*
     *  Structure to add amount to vendor line item
     *
     *      ___________________________________________________________
     *      | Field name    | Description                               |
     *      | -----------   | ----------------------------------------- |
     *      | OBJ_TYPE      | Ref.key for FI line items - BKPF-AWTYP    |
     *      | OBJ_KEY       | Ref.key for FI line items - BKPF-AWKEY    |
     *      | OBJ_SYS       | Ref.key for FI line items - BKPF-AWSYS    |
     *      | OBJ_POS       | Position in the accounting document       |
     *      | OBJ_ID        | ID as 3rd key field                       |
     *      | ORVALTYPE     | Exchange rate type for adding amounts     |
     *      | CURR_TYPE     | Currency type L                           |
     *      | CURRENCY      | Currency key                              |
     *      | CURRENCY_ISO  | Currency key                              |
     *      | AMT_ORIGIN    | Amount in document currency               |
     *      | AMT_OPEN      | Amount with clearings                     |
     *      | AMT_ACTUAL    | Amount in local currency                  |
     *      | EXCH_RATE     | Exchange rate                             |
     *      | EXCH_RATE_V   | Exchange rate type for adding amounts     |
     *      -----------------------------------------------------------
     */
    [System.Serializable]
    [BAPIInformationAttribute(ABAPName = "BAPIACCRPO")]
    public class BAPIACCRPO : Meldanix.SAPIntegration.Common.SAPTypes.ISAPType
    {
        
        /// <summary>
        /// Backing fields are what [Serializable] runtime serialization stores, so renaming one
        /// changes that format even though the XML names, fixed by the XmlElement attributes, stay
        /// the same. String fields start as null and decimal ones as 0.
        /// </summary>
        private string _Obj_Type;
        
        private string _Obj_Key;
        
        private string _Obj_Sys;
        
        private string _Obj_Pos;
        
        private string _Obj_Id;
        
        private string _Orvaltype;
        
        private string _Curr_Type;
        
        private string _Currency;
        
        private string _Currency_Iso;
        
        /// <summary>
        /// The five amounts and rates are decimal, so a value never set and one set to 0 look the
        /// same to any reader and both serialize as 0. A row cannot mark an amount as missing.
        /// </summary>
        private decimal _Amt_Origin;
        
        private decimal _Amt_Open;
        
        private decimal _Amt_Actual;
        
        private decimal _Exch_Rate;
        
        private decimal _Exch_Rate_V;
        
        /// <summary>
        /// The attribute string, not the property name, is the XML element name, and Unqualified
        /// writes the element without a namespace prefix. XmlSerializer leaves a null string out of
        /// the XML, while any set value is written as given, with no trimming or length check.
        /// </summary>
        [System.Xml.Serialization.XmlElement("OBJ_TYPE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Obj_Type
        {
            get
            {
                return this._Obj_Type;
            }
            set
            {
                this._Obj_Type = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("OBJ_KEY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Obj_Key
        {
            get
            {
                return this._Obj_Key;
            }
            set
            {
                this._Obj_Key = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("OBJ_SYS", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Obj_Sys
        {
            get
            {
                return this._Obj_Sys;
            }
            set
            {
                this._Obj_Sys = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("OBJ_POS", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Obj_Pos
        {
            get
            {
                return this._Obj_Pos;
            }
            set
            {
                this._Obj_Pos = value;
            }
        }

        [System.Xml.Serialization.XmlElement("OBJ_ID", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Obj_Id
        {
            get
            {
                return this._Obj_Id;
            }
            set
            {
                this._Obj_Id = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("ORVALTYPE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Orvaltype
        {
            get
            {
                return this._Orvaltype;
            }
            set
            {
                this._Orvaltype = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("CURR_TYPE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Curr_Type
        {
            get
            {
                return this._Curr_Type;
            }
            set
            {
                this._Curr_Type = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("CURRENCY", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Currency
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
        
        [System.Xml.Serialization.XmlElement("CURRENCY_ISO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Currency_Iso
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
        /// Decimals are written to XML with a point as the separator whatever the current culture,
        /// so 1234.5 is written as 1234.5 and never as 1234,5.
        /// </summary>
        [System.Xml.Serialization.XmlElement("AMT_ORIGIN", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Amt_Origin
        {
            get
            {
                return this._Amt_Origin;
            }
            set
            {
                this._Amt_Origin = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("AMT_OPEN", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Amt_Open
        {
            get
            {
                return this._Amt_Open;
            }
            set
            {
                this._Amt_Open = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("AMT_ACTUAL", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Amt_Actual
        {
            get
            {
                return this._Amt_Actual;
            }
            set
            {
                this._Amt_Actual = value;
            }
        }
        
        [System.Xml.Serialization.XmlElement("EXCH_RATE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Exch_Rate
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
        
        [System.Xml.Serialization.XmlElement("EXCH_RATE_V", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public decimal Exch_Rate_V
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
    }
    
    /*
     *  Structure to add amount to vendor line item
     *
     *      ___________________________________________________________
     *      | Field name    | Description                               |
     *      | -----------   | ----------------------------------------- |
     *      | OBJ_TYPE      | Ref.key for FI line items - BKPF-AWTYP    |
     *      | OBJ_KEY       | Ref.key for FI line items - BKPF-AWKEY    |
     *      | OBJ_SYS       | Ref.key for FI line items - BKPF-AWSYS    |
     *      | OBJ_POS       | Position in the accounting document       |
     *      | OBJ_ID        | ID as 3rd key field                       |
     *      | ORVALTYPE     | Exchange rate type for adding amounts     |
     *      | CURR_TYPE     | Currency type L                           |
     *      | CURRENCY      | Currency key                              |
     *      | CURRENCY_ISO  | Currency key                              |
     *      | AMT_ORIGIN    | Amount in document currency               |
     *      | AMT_OPEN      | Amount with clearings                     |
     *      | AMT_ACTUAL    | Amount in local currency                  |
     *      | EXCH_RATE     | Exchange rate                             |
     *      | EXCH_RATE_V   | Exchange rate type for adding amounts     |
     *      -----------------------------------------------------------
     */
    [System.Serializable]
    [BAPIInformationAttribute(ABAPName = "BAPIACCRPO")]
    public class BAPIACCRPOTable : System.Collections.CollectionBase, Meldanix.SAPIntegration.Common.SAPTypes.ISAPType
    {
        
        // Start the Table
        public System.Type GetElementType() 
        {
            // Gives code that holds the table only as an ISAPType the row type, here BAPIACCRPO,
            // without that code naming it.
            return typeof(BAPIACCRPO);
        }
        
        public object CreateNewRow() 
        {
            // Each call returns a fresh row with null strings and zero amounts. The row is not
            // added to the table, so the caller must pass it to Add or Insert.
            return new BAPIACCRPO();
        }
        
        /// <summary>
        /// Reads cast the stored object back to BAPIACCRPO, and an index below 0 or at or past
        /// Count throws ArgumentOutOfRangeException. This int indexer together with the typed Add
        /// is what lets XmlSerializer treat the table as a list of BAPIACCRPO rows.
        /// </summary>
        public BAPIACCRPO this[int index] 
        {
            get 
            {
                return ((BAPIACCRPO)(List[index]));
            }
            set 
            {
                List[index] = value;
            }
        }
        
        /// <summary>
        /// Returns the index the row was stored at, for example 0 for the first row and 2 for the
        /// third. CollectionBase rejects a null row with ArgumentNullException, but the same row
        /// object can be added more than once.
        /// </summary>
        public int Add(BAPIACCRPO value) 
        {
            return List.Add(value);
        }
        
        /// <summary>
        /// Index may equal Count, which appends; the row already at that index and all rows after
        /// it shift up by one.
        /// </summary>
        public void Insert(int index, BAPIACCRPO value) 
        {
            List.Insert(index, value);
        }
        
        public int IndexOf(BAPIACCRPO value) 
        {
            // Matching uses reference equality, since the row class has no Equals of its own, so a
            // different row holding identical values is not found and the result is -1.
            return List.IndexOf(value);
        }
        
        public bool Contains(BAPIACCRPO value) 
        {
            return List.Contains(value);
        }
        
        public void Remove(BAPIACCRPO value) 
        {
            // Removes the first occurrence only; CollectionBase throws ArgumentException when the
            // row is not in the table.
            List.Remove(value);
        }
        
        public void CopyTo(BAPIACCRPO[] array, int index) 
        {
            // Copies rows in table order into array starting at index; the array needs room for
            // Count rows from that position.
            List.CopyTo(array, index);
        }
    }
}
