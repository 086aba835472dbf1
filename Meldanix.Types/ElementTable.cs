/*
 * ElementTable is an ElementList that rebuilds rows from the compressed text CompressedResults
 * produces. CreateMasterStringList splits the length-prefixed dictionary into a list whose
 * positions are the @index values. AddElementsFromCompressedData reads the optional ~ column
 * header and each +...- record, turning typed values into a row array and special codes into
 * RowElement ids and reserved properties. Nested blocks are decoded by child tables that share the
 * parent's master values but build their own columns, and getNumber and getStringValue scan
 * forward from a caller-owned index.
 */
using System;
using Meldanix.Public;
using System.Collections.Generic;

namespace Meldanix.Types
{
	/// <summary>
	/// An element table is an element list that contains row data
	/// </summary>
	[Serializable]
	public class ElementTable :ElementList
	{
		
		/// <summary>
		/// Master value List used by all rows in this table
		/// </summary>
		private string[] _masterValueArray;

		/// <summary>
		/// Cached string array of property names, if it's null that means it needs to be created
		/// </summary>
		private string[] _propertyNames;

		/// <summary>
		/// Maps a string property name into an index.
		/// </summary>
		private Dictionary<string,long> _mapPropertyToIndex = new Dictionary<string,long>();

		/// <summary>
		/// Basic constructor
		/// </summary>
		public ElementTable()
		{
		}

		/// <summary>
		/// Creates an element table with the specified property list and master string table given.
		/// </summary>
		/// <param name="propertyList"></param>
		/// <param name="masterValues"></param>
		/// <param name="type"></param>
		public ElementTable( List<string> propertyList, List<string> masterValues, string type ) : base( type )
		{
            // Columns are numbered in list order starting at 0.
            long lIndex = 0;
            if( propertyList != null )
            {
                foreach( string prop in propertyList ) {
                    _mapPropertyToIndex.Add( prop, lIndex++ );
                }
            }

            _masterValueArray = masterValues.ToArray();
        }

        /// <summary>
        /// Child table for nested data: it shares the master value array by reference but starts
        /// with no columns, so the nested text must bring its own ~ header.
        /// </summary>
        public ElementTable(ElementTable parent, string type) : base(type)
        {
            _masterValueArray = parent._masterValueArray;
        }

        /// <summary>
        /// The collection of property properties that are in this.
        /// </summary>
        public Dictionary<string, long> PropertyIndexMap
        {
            get { return _mapPropertyToIndex; }
        }

        /// <summary>
        /// Built from the map keys on first access and cached afterwards.
        /// </summary>
        protected internal IEnumerable<string> PropertyNames
        {
            get {
                if( _propertyNames == null ) {
                    int index = 0;
                    _propertyNames = new string[ PropertyIndexMap.Keys.Count ];
                    foreach( string name in PropertyIndexMap.Keys ) {
                        _propertyNames[ index++ ] = name;
                    }
                }

                return _propertyNames;
            }
        }

        protected internal string GetMasterValue( long index )
        {
            return _masterValueArray[ index ];
        }

        #region ICloneable Members

        /// <summary>
        /// Creates a clone of the element table.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The clone shares the property map and master value array instances with this table
            // while each row is cloned, so adding a column to either table's map is seen by both.
            ElementTable cloned = new ElementTable
                {
                    IsChild = IsChild,
                    _xmlName = _xmlName,
                    _collectionType = _collectionType,
                    _mapPropertyToIndex = _mapPropertyToIndex,
                    _masterValueArray = _masterValueArray
                };

            foreach( IElement row in this )
            {
                cloned.Add( ( row as RowElement ).Clone() );
            }
            return cloned;
        }

        #endregion

        /// <summary>
        /// Returns the master string list from the given source.
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static List<string> CreateMasterStringList( string source )
        {
            // Each entry is length, comma, text; for example 5,Alice6,Robert gives [Alice,
            // Robert]. The length prefix is what separates entries, since the text itself is not
            // delimited.
            var list = new List<string>();
            int index = 0;
            while( index < source.Length ) {
                int length = (int)getNumber( source, ref index );
                index++; // skip the comma
                list.Add(source.Substring(index, length));
                index += length;
            }

            return list;
        }
        /// <summary>
        /// Read a list of elements from a raw list.
        /// </summary>
        /// <param name="rowData"></param>
        public void AddElementsFromCompressedData(string rowData)
        {
            if (rowData.Length == 0)
            {
                return;
            }

            int index = 0;

            // Read the column names that lead the data
            if (rowData[0] == '~')
            {
                // Each header entry is ~len,name, and the loop stops at the first other character,
                // the '-' separator, which the index++ has already consumed. Example:
                // ~4,Name~3,Age- maps Name to 0 and Age to 1 and leaves index on the first '+'.
                while (index < rowData.Length)
                {
                    if (rowData[index++] != '~')
                    {
                        break;
                    }

                    int nameLength = (int)ElementTable.getNumber(rowData, ref index);
                    string columnName = rowData.Substring(++index, nameLength);
                    _mapPropertyToIndex.Add(columnName, this._mapPropertyToIndex.Keys.Count);
                    index += nameLength;
                }
            }

            // See if we're reloading the table with columns
            var bHasHeaders = this._mapPropertyToIndex.Count > 0;

            // Create a container for any parsed values
            var elemData = new object[this.PropertyIndexMap.Keys.Count + 2]; // Add in two extra spaces for the _ObjectName and _DeleteKey

            var curData = string.Empty;
            while (index < rowData.Length)
            {
                // Any character other than + ends record parsing.
                if (rowData[index++] != '+')
                {
                    break;
                }

                long deleteId = 0;
                long id = 0;
                string compKey = string.Empty;
                long lRights = -1;
                bool bHasLRights = false;
                long curClassId = -1;
                string strObjectName = string.Empty;
                string strSummaryName = string.Empty;
                long lSummaryCount = 0;

                decimal dSummaryPercentage;
                dSummaryPercentage = default(System.Decimal);

                // index2 is the column position the next value fills, so values must arrive in
                // column order.
                int index2 = 0;

                string deleteKey = null;
                char code;
                // Codes are read up to the record's '-'; a negative number such as =-5 does not
                // end the record because getNumber consumes its minus sign. A record without its
                // closing '-' runs past the end of the string and throws.
                while ((code = rowData[index++]) != '-')
                {
                    switch (code)
                    {
                        // Inline string *len,text, where ++index skips the comma. Example: *2,30
                        // stores "30".
                        case '*':
                            {  // Regular String
                                int denominator2 = (int)ElementTable.getNumber(rowData, ref index);
                                curData = rowData.Substring(++index, denominator2);
                                elemData[index2++] = curData;
                                index += denominator2;
                                break;
                            }
                        // Example: @0 stores the first master value.
                        case '@':
                            { // Master Value
                                int num = (int)ElementTable.getNumber(rowData, ref index);
                                curData = this.GetMasterValue((long)num);
                                elemData[index2++] = curData;
                                break;
                        }
                        // Any nonzero number becomes the string True and zero becomes False, so
                        // the value is stored as text, not as a bool.
                        case '!':
                            { // Boolean
                                long booleanValue = ElementTable.getNumber(rowData, ref index);
                                elemData[index2++] = ((booleanValue == 0L) ? "False" : "True");
                                break;
                            }
                        case '=':
                            { // Integer
                                long integerValue = ElementTable.getNumber(rowData, ref index);
                                elemData[index2++] = integerValue;
                                break;
                            }
                        // / gives an empty string while \ below gives null, preserving the
                        // writer's difference between an empty value and a missing property.
                        case '/':
                            { // Null Value
                                elemData[index2++] = "";
                                break;
                            }
                        case '\\':
                            { // "Hard" Null Value
                                elemData[index2++] = null;
                                break;
                            }
                        // A single nested element is decoded as a one-row child table and only its
                        // first row is kept; an empty block yields a placeholder Element named x.
                        case ')':
                            { // Child Element
                                int denominator3 = (int)ElementTable.getNumber(rowData, ref index);
                                curData = rowData.Substring(++index, denominator3);
                                var rxTest = this.makeElementListFromValue(curData);
                                elemData[index2++] = rxTest.Count > 0 ? rxTest[0] : new Element("x");
                                index += denominator3;
                                break;
                            }
                        case '(':
                            {  // RowElement List
                                int denominator4 = (int)ElementTable.getNumber(rowData, ref index);
                                curData = rowData.Substring(++index, denominator4);
                                elemData[index2++] = makeElementListFromValue(curData);
                                index += denominator4;
                                break;
                            }
                        case '#':
                            { // Id
                                id = ElementTable.getNumber(rowData, ref index);
                                break;
                            }
                        case '%':
                            {  // Composite Key
                                int denominator = (int)ElementTable.getNumber(rowData, ref index);
                                compKey = rowData.Substring(++index, denominator);
                                index += denominator;
                                break;
                            }
                        // :*len,key gives a string delete key, and :number gives a numeric delete
                        // id.
                        case ':':
                            {  // Delete ID or the Id list
                                if (rowData[index] == '*')
                                {
                                    index++; // skip the *
                                    int denominator3 = (int)ElementTable.getNumber(rowData, ref index);
                                    ++index; // skip the ,
                                    deleteKey = rowData.Substring(index, denominator3);
                                    index += denominator3;
                                }
                                else
                                {
                                    deleteId = ElementTable.getNumber(rowData, ref index);
                                }
                                break;
                            }
                        case '$':
                            {  // Row Rights Map
                                lRights = ElementTable.getNumber(rowData, ref index);
                                bHasLRights = true;
                                break;
                            }
                        case '?':
                            {  // Class ID
                                curClassId = ElementTable.getNumber(rowData, ref index);
                                break;
                            }
                        // Column names may also appear inside record data; they are added only
                        // when the table had no columns before this record, and once the run of
                        // names ends the value array is reallocated to the new column count plus
                        // two.
                        case '~':
                            { // This is a column name
                                int columnNameLength = (int)ElementTable.getNumber(rowData, ref index);
                                curData = rowData.Substring(++index, columnNameLength);

                                if (!bHasHeaders)
                                {
                                    _mapPropertyToIndex.Add(curData, this._mapPropertyToIndex.Keys.Count);
                                }

                                index += columnNameLength;

                                if (rowData[index] != '~')
                                {
                                    elemData = new object[this.PropertyIndexMap.Keys.Count + 2];
                                }
                            }
                            break;
                        case '`':
                            {  // ObjectName
                                int denominator5 = (int)ElementTable.getNumber(rowData, ref index);
                                strObjectName = rowData.Substring(++index, denominator5);
                                index += denominator5;
                            }
                            break;
                        case '^':
                            {  // SummaryName
                                int denominator6 = (int)ElementTable.getNumber(rowData, ref index);
                                strSummaryName = rowData.Substring(++index, denominator6);
                                index += denominator6;
                            }
                            break;
                        case '<':
                            {  // summaryCount
                                lSummaryCount = ElementTable.getNumber(rowData, ref index);
                            }
                            break;
                        case '>':
                            {  // summaryPercentage
                                // The percentage text runs up to '-' or a Unicode symbol character
                                // and is parsed with the invariant culture, so 12.5 uses a dot as
                                // its decimal separator.
                                dSummaryPercentage = Convert.ToDecimal(ElementTable.getStringValue(rowData, ref index, '-'), System.Globalization.CultureInfo.InvariantCulture);
                            }
                            break;
                    }
                }

                // Create a new element and add it to the list
                var re = new RowElement(this, elemData);
                re.ID = id;
                re.DeleteID = deleteId;
                re.Rights = lRights;

                //Need to allow setting of all the userRights via the prop bag here
                if (bHasLRights)
                {
                    // _userRights is set only when the record carried a $ code; the reserved
                    // properties below are set on every row, with defaults such as 0 or an empty
                    // string when their codes were absent.
                    re.SetPropertyDirect("_userRights", lRights);
                }

                re.SetPropertyDirect("_objectID", id);
                re.SetPropertyDirect("_deleteID", deleteId);
                re.SetPropertyDirect("_compositeKey", compKey);
                re.SetPropertyDirect("_objectName", strObjectName);
                re.SetPropertyDirect("_summaryName", strSummaryName);
                re.SetPropertyDirect("_summaryCount", lSummaryCount);
                re.SetPropertyDirect("_summaryPercentage", dSummaryPercentage);

                // _deleteKey and _classID are added only when their codes appeared in the record.
                if (deleteKey != null)
                {
                    re.SetPropertyDirect("_deleteKey", deleteKey);
                }

                if (curClassId != -1)
                {
                    re.SetPropertyDirect("_classID", curClassId);
                }

                this.AddFast(re);
            }
        }

        /// <summary>
        /// Create an element list based on the compressed data
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private ElementList makeElementListFromValue(string value) 
        {
            // Nested text is parsed into a child table that shares this table's master values.
            var list = new ElementTable(this, "");
            list.AddElementsFromCompressedData(value);
            return list;
        }

        /// <summary>
        /// Reads a string value from the given place up to the end character or the next symbol
        /// </summary>
        /// <param name="rowData">Row Data Buffer</param>
        /// <param name="index">Current Index</param>
        /// <param name="endChar">End character</param>
        /// <returns>A string</returns>
        private static string getStringValue(string rowData, ref int index, char endChar)
        {
            // Stops before endChar or before any character char.IsSymbol reports true for, without
            // consuming it; reaching the end of the string first throws IndexOutOfRangeException.
            var sb = new System.Text.StringBuilder( 50 );

            while(!char.IsSymbol(rowData[index]))
            {
                if(rowData[index] == endChar)
                    break;

                sb.Append(rowData[index]);
                index++;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Reads a number value from the string
        /// </summary>
        /// <param name="rowData">Row data</param>
        /// <param name="index">Current Index</param>
        /// <returns></returns>
        private static long getNumber(string rowData, ref int index)
        {
            // Reads an optional '-' and a run of decimal digits, leaving index on the first
            // non-digit. Example: at the start of 12,abc it returns 12 with index on the comma;
            // with no digits it returns 0 and only skips a minus.
            long retval=0;
            bool isNeg = false;
            
            if(rowData[index] == '-')
            {
                isNeg = true;
                index++;
            }
            char c;
            while(((c= rowData[index]) >= '0') && (c <='9'))
            {
                retval = (retval * 10) + (c - ((char)'0'));
                index++;
            }

            return isNeg ? (0-retval) : retval;
        }
    }
}
