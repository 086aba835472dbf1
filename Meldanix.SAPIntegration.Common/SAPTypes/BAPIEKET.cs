/*
 * Holds one row of the BAPIEKET structure as a record of settable values, plus a typed list of
 * such rows, both shaped for XmlSerializer and for binary serialization. Each public property maps
 * to an upper-case XML element with no namespace, so the attribute strings, not the C# names, set
 * the XML element names. BAPIEKETTable keeps its rows in CollectionBase's inner list. Its Add
 * method and int indexer let XmlSerializer treat it as a sequence of BAPIEKET items.
 * GetElementType and CreateNewRow let generic code find the row type and get blank rows to fill
 * and then Add.
 */
namespace Meldanix.SAPIntegration.Common.SAPTypes
{
    using System;
    using System.Xml.Serialization;
    using System.Collections;
    
    
    /// <summary>
    /// Data Structure for BAPIEKET
    /// </summary>
    [System.SerializableAttribute()]
    [BAPIInformationAttribute(ABAPName="BAPIEKET")]
    public class BAPIEKET : ISAPType
    {
        /// <summary>
        /// Each backing field keeps its value exactly as assigned, since no setter trims, pads or
        /// validates, so no length or format rules are enforced here. Binary serialization writes
        /// these private fields, while XmlSerializer reads the public properties, so renaming a
        /// field changes only the binary form.
        /// </summary>
        private string _Po_Item;
        private string _Serial_No;
        private string _Del_Datcat;
        /// <summary>
        /// Dates and times are kept as strings, not DateTime, so any assigned text passes through
        /// unparsed. An unset string stays null, and XmlSerializer then leaves its element out.
        /// </summary>
        private string _Deliv_Date;
        private string _Deliv_Time;
        /// <summary>
        /// Quantity is the only numeric field. As a decimal it defaults to 0 rather than null, so
        /// XmlSerializer always writes QUANTITY, and an unset row sends 0, which cannot be told
        /// apart from an explicit zero.
        /// </summary>
        private decimal _Quantity;
        private string _Preq_No;
        private string _Preq_Item;
        private string _Create_Ind;
        private string _Quota_No;
        private string _Quota_Item;
        private string _Bomexpl_No;
        private string _Reserv_No;
        private string _Batch;
        private string _Vend_Batch;
        private string _Version;
        private string _Del_Datcat_Ext;
        
        /// <remarks/>
        [XmlElement("PO_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Po_Item
        {
            // The XmlElement string above fixes the element name. Renaming this property leaves
            // the XML unchanged, but editing the attribute string does not.
            get
            {
                return this._Po_Item;
            }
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
        [XmlElement("DEL_DATCAT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Del_Datcat
        {
            get
            {
                return this._Del_Datcat;
            }
            set
            {
                this._Del_Datcat = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("DELIV_DATE", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Deliv_Date
        {
            get
            {
                return this._Deliv_Date;
            }
            set
            {
                this._Deliv_Date = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("DELIV_TIME", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Deliv_Time
        {
            get
            {
                return this._Deliv_Time;
            }
            set
            {
                this._Deliv_Time = value;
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
            // Nothing bounds the value, so a negative quantity or any scale is stored as given.
            set
            {
                this._Quantity = value;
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
        [XmlElement("CREATE_IND", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Create_Ind
        {
            get
            {
                return this._Create_Ind;
            }
            set
            {
                this._Create_Ind = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("QUOTA_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Quota_No
        {
            get
            {
                return this._Quota_No;
            }
            set
            {
                this._Quota_No = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("QUOTA_ITEM", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Quota_Item
        {
            get
            {
                return this._Quota_Item;
            }
            set
            {
                this._Quota_Item = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("BOMEXPL_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Bomexpl_No
        {
            get
            {
                return this._Bomexpl_No;
            }
            set
            {
                this._Bomexpl_No = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("RESERV_NO", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Reserv_No
        {
            get
            {
                return this._Reserv_No;
            }
            set
            {
                this._Reserv_No = value;
            }
        }

        /// <remarks/>
        [XmlElement("BATCH", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Batch
        {
            get
            {
                return this._Batch;
            }
            set
            {
                this._Batch = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("VEND_BATCH", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Vend_Batch
        {
            get
            {
                return this._Vend_Batch;
            }
            set
            {
                this._Vend_Batch = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("VERSION", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Version
        {
            get
            {
                return this._Version;
            }
            set
            {
                this._Version = value;
            }
        }
        
        /// <remarks/>
        [XmlElement("DEL_DATCAT_EXT", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string Del_Datcat_Ext
        {
            get
            {
                return this._Del_Datcat_Ext;
            }
            set
            {
                this._Del_Datcat_Ext = value;
            }
        }
    }

    /// <summary>
    /// Collection Class for BAPIEKET
    /// </summary>
    [System.SerializableAttribute()]
    [BAPIInformationAttribute(ABAPName="BAPIEKET")]
    public class BAPIEKETTable : CollectionBase, ISAPType
    {
        /// <summary>
        /// Returns the type of the elements that are in the collection
        /// </summary>
        public Type GetElementType()
        {
            // Returns the same type the indexer casts to, so rows built from this type are
            // accepted by the typed methods below.
            return typeof(BAPIEKET);
        }
        
        /// <summary>
        /// Creates a new row for this table
        /// </summary>
        public object CreateNewRow()
        {
            // Each call yields a fresh row with null strings and Quantity 0. The row is not added
            // here, so the caller must pass it to Add after filling it.
            return new BAPIEKET();
        }
        
        /// <summary>
        /// Indexer
        /// </summary>
        public BAPIEKET this[int index] 
        {
            // The cast assumes every stored item is a BAPIEKET. The typed methods ensure that, but
            // CollectionBase's untyped IList members accept any object, and such an item makes
            // this getter throw InvalidCastException. An index outside 0..Count-1 throws
            // ArgumentOutOfRangeException.
            get { return (BAPIEKET)List[index]; }
            // CollectionBase checks values on set, so assigning null throws ArgumentNullException.
            set { List[index] = value; }
        }
        
        /// <summary>
        /// Adds an entry to the CollectionBase
        /// </summary>
        public int Add(BAPIEKET value)
        {
            // Returns the new row's position, which equals the old Count: on a table with 2 rows
            // the result is 2. CollectionBase rejects null with ArgumentNullException, and the
            // same instance may be added more than once.
            return List.Add(value);
        }
        
        /// <summary>
        /// Inserts an entry to the CollectionBase at the given index
        /// </summary>
        public void Insert(int index, BAPIEKET value)
        {
            // The index may equal Count, which appends. An index above Count or below 0 throws
            // ArgumentOutOfRangeException, and later rows shift up by one.
            List.Insert(index, value);
        }
        
        /// <summary>
        /// Returns the index of the specific item
        /// </summary>
        public int IndexOf(BAPIEKET value)
        {
            // Matching uses Equals, which BAPIEKET does not override, so only the same instance is
            // found. A second row with identical field values returns -1.
            return List.IndexOf(value);
        }
        
        /// <summary>
        /// Checks if an item exists within the collection
        /// </summary>
        public bool Contains(BAPIEKET value)
        {
            return List.Contains(value);
        }
        
        /// <summary>
        /// Removes an item from the collection
        /// </summary>
        public void Remove(BAPIEKET value)
        {
            // Removes the first occurrence of the same instance. A row that is not in the table
            // makes CollectionBase throw ArgumentException.
            List.Remove(value);
        }
        
        /// <summary>
        /// Copies items from this collection to another
        /// </summary>
        public void CopyTo(BAPIEKET[] array, int index)
        {
            // Copies rows in list order starting at array[index]. The array needs at least index +
            // Count slots, so 3 rows copied at index 2 need length 5; with less room it throws
            // ArgumentException.
            List.CopyTo(array, index);
        }
    }
}
