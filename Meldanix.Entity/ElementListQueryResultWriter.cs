/*
 * Turns a query's results into one Element tree named result, which holds class information, a
 * DisplayColumns list describing each column for a client grid, and a Results list with one
 * element per row. The constructor adds two hidden ID columns and, for secured types, loads the
 * user's rights map. WriteQueryClassInformation then records the base type, and WriteDisplayColumn
 * runs once per column, building the column metadata and ColumnInfo records keyed by address,
 * heading and alias. WriteResultItem runs once per row: it matches the row's keys by position to a
 * ColumnInfo array and converts the values, turning dates into epoch numbers or locale strings and
 * data set codes into display text, as the option bits select.
 */
using System;
using System.Collections.Generic;
using Meldanix.Types;
using Meldanix.Logging.Legacy;
using Meldanix.Public;
using Meldanix.Entity.Common;

namespace Meldanix.Entity
{
    public class ElementListQueryResultWriter : QueryResultWriter
    {
        protected Element _result;
        protected EntityType _baseType;
        protected Results _queryResults;
        protected long _options;
        /// <summary>
        /// Maps item ID to the session user's rights value; it stays null for types without a
        /// security type, and rows then carry no _userRights.
        /// </summary>
        protected Dictionary<long, long> _rightsMap = null;
        protected static bool _debugStringMode = false;
        protected bool _performActionSpecified;
        protected string _performActionName;

        /// <summary>
        /// Holds ColumnInfo records by raw data address, by heading when it differs from the
        /// address, and by result alias, so several keys can point at one record.
        /// </summary>
        protected Dictionary<string, ColumnInfo> _columnInfo = new Dictionary<string, ColumnInfo>();
        protected Dictionary<string, EntityFieldType> _typeMap = new Dictionary<string, EntityFieldType>();
        /// <summary>
        /// Maps each data set name to a table from stored numeric value to translated display text;
        /// each table is loaded once and shared by every column that uses the set.
        /// </summary>
        protected Dictionary<string, Dictionary<long, string>> _dataSetLookupMap = new Dictionary<string, Dictionary<long, string>>();
        protected Dictionary<string, string> _addressToDSMap = new Dictionary<string, string>();
        /// <summary>
        /// Counts DisplayColumn positions from 1; the two ID columns added by the constructor and
        /// any _key column do not advance it.
        /// </summary>
        protected long _ixColumn = 1;
        /// <summary>
        /// Positions of static columns, checked when the per-row column array is built.
        /// </summary>
        protected List<long> _staticColumnIndices = new List<long>();
        protected Dictionary<string, string> _addressToAliasMap = new Dictionary<string, string>();

        /// <summary>
        /// Indexed by row key position and filled from a row's key order by buildColumnInfoArray.
        /// </summary>
        protected ColumnInfo[] _columnInfoArray = null;

        /// <summary>
        /// Per-column conversion data: the type that drives date or data set conversion, the data
        /// set to translate through, whether the value is read by position, and the key written
        /// into each result element.
        /// </summary>
        protected class ColumnInfo
        {
            public EntityFieldType fieldType = EntityFieldType.Int;
            public string dataSetName;
            public bool isStaticColumn = false;
            public bool hasDataSetName = false;
            public string elementKey;
        }

        #region Construction
        public ElementListQueryResultWriter(Results queryResults)
            : this(queryResults, 0)
        {
        }

        public ElementListQueryResultWriter(Results queryResults, long options)
        {
            _queryResults = queryResults;
            _performActionSpecified = false;
            _options = options;

            // DisplayColumns must exist before writeIDColumn appends to it, so the two hidden ID
            // columns always come first.
            _result = new Element("result");
            _result.SetProperty("Class", new Element("Class"));
            _result.SetProperty("DisplayColumns", new ElementList("DisplayColumn"));
            writeIDColumn("_objectID");
            writeIDColumn("_deleteID");
            _result.SetProperty("Results", new ElementList("R"));
            _result.SetProperty("EntityResults", true);
            if (queryResults.Type.SecurityTypeID != 0)
            {
                _rightsMap = SessionData.GetUsersRightsMap(queryResults.Query.Session, queryResults.Type);
            }
        }
        #endregion

        #region Internal Properties

        internal string PerformActionName
        {
            get { return _performActionName; }

            // A null or empty name turns the action off, and WriteResultItem then caches column
            // info from the first row.
            set {
                _performActionName = value;
                _performActionSpecified = !string.IsNullOrEmpty(_performActionName);
            }
        }
        #endregion

        #region Protected Properties
        protected Element ClassInformation
        {
            get { return _result.GetProperty("Class") as Element; }
        }

        #endregion

        #region Public Properties
        public ElementList DisplayColumns
        {
            get { return _result.GetProperty("DisplayColumns") as ElementList; }
        }

        public Element Result
        {
            get { return _result; }
        }

        public ElementList Results
        {
            get { return _result.GetProperty("Results") as ElementList; }
        }

        /// <summary>
        /// Option bit 8; e.g. options 10 (8 | 2) translates data sets and formats dates for the
        /// client locale but leaves timestamps unshifted.
        /// </summary>
        protected bool TranslateDataSets
        {
            get
            {
                return (_options & 8L) != 0;
            }
        }

        /// <summary>
        /// Option bit 2 writes dates as strings in the current culture instead of epoch numbers,
        /// and it turns date-only DateTime columns into Date.
        /// </summary>
        protected bool FormatDatesForClientLocale
        {
            get
            {
                return (_options & 2L) != 0;
            }
        }

        /// <summary>
        /// Option bit 1 adds the session's client time offset to DateTime values, but not to Date
        /// values.
        /// </summary>
        protected bool AdjustTimeStampsForClient
        {
            get
            {
                return (_options & 1L) != 0;
            }
        }
        #endregion

        #region QueryResultWriter Implementation

        /// <summary>
        /// Registers a ColumnInfo for the column and appends one DisplayColumn element carrying
        /// name, label, width, sizing, type flags, data set and filter settings; a column headed
        /// _key gets only the ColumnInfo.
        /// </summary>
        public override void WriteDisplayColumn(Column column)
        {
            ColumnInfo colInfoRec = new ColumnInfo();

            string elementKey = column.DataAddress;
            _columnInfo[elementKey] = colInfoRec;
            colInfoRec.elementKey = column.DataAddress;

            // Row keys use dots, so colons become dots and a leading dot is dropped; e.g.
            // :owner:name becomes owner.name.
            colInfoRec.elementKey = colInfoRec.elementKey.Replace(":", ".");
            if (colInfoRec.elementKey[0] == '.')
            { 
                // datasets ???
                colInfoRec.elementKey = colInfoRec.elementKey.Substring(1);
            }

            if (column.HeadingName == "_key")
            {
                // don't add the extra info for the "primary key column"
                return;
            }

            // A distinct heading is registered as well, so a row key equal to the heading finds
            // this record.
            if (StringUtils.IsNotNullOrEmpty(column.HeadingName) && column.HeadingName != column.DataAddress)
            {
                _columnInfo[column.HeadingName] = colInfoRec;
            }

            string dataSetName = "";
            bool isDataSet = false;
            // With bit 8 set, only field-path columns are resolved, and addresses starting with an
            // underscore and static columns are skipped. Resolution uses _baseType, so
            // WriteQueryClassInformation is expected to run first.
            if (TranslateDataSets && column.DataAddress[0] != '_' && !column.isStatic)
            {
                TypeRepository tr = _queryResults.Repository;
                FieldAddress addr = new FieldAddress(_baseType, column.DataAddress);
                EntityField field = addr.ResolveFinalField(tr);
                if (!string.IsNullOrEmpty(field.DataSetName))
                {
                    isDataSet = true;
                    dataSetName = field.DataSetName;
                    DataSet dataSet = tr.DataSets[dataSetName] as DataSet;
                    // Each data set is loaded once. When the set excludes parented values, items
                    // with a nonzero etparentvalue are left out, and a repeated numeric value
                    // within one set makes map.Add throw.
                    if (!_dataSetLookupMap.ContainsKey(dataSetName))
                    {
                        EntityItemList values = tr.GetDataSetValues(dataSetName);
                        Dictionary<long, string> map = new Dictionary<long, string>(); // need to get key value which is actual value stored in db
                        _dataSetLookupMap.Add(dataSetName, map);
                        foreach (EntityItem item in values)
                        {
                            if (dataSet.ExcludeValuesWithParentWhenNoParentIsSpecified && item.GetLongValue("etparentvalue") != 0)
                            {
                                continue;
                            }
                            long idVal = item.GetLongValue("etnumericvalue");
                            string val = item.GetStringValue("etdatasetname");
                            val = Utility.CheckForStringTranslation(val);
                            map.Add(idVal, val);
                        }
                    }
                    // Dictionary.Add throws if the same address is written twice as a data set
                    // column.
                    _addressToDSMap.Add(column.DataAddress, dataSetName);
                    colInfoRec.dataSetName = dataSetName;
                    colInfoRec.hasDataSetName = true;
                }
            }

            // Justification 3 hides the column.
            bool isVisible = column.Justification != 3;
            bool isAutoSized = false;
            bool isStarSized = false;
            long width = column.Width;
            // A hidden column gets width 0. Width -1 marks star sizing and -2 auto sizing, and any
            // negative or zero width becomes 100; e.g. -2 yields isautosized true with width 100,
            // while 250 passes through unchanged.
            if (isVisible == false)
            {
                width = 0;
            }
            else if (width < 0)
            {
                if (width == -1)
                {
                    isStarSized = true;
                }
                else if (width == -2)
                {
                    isAutoSized = true;
                }
                width = 100;
            }
            else if (width == 0)
            {
                width = 100;
            }

            Element elem = new Element("DisplayColumn");
            addSizeInfo(elem, isStarSized, isAutoSized);

            string name;
            // A static column holds a literal with no field path, so it gets a positional name
            // from GetStaticColumnName and is flagged to be read by position.
            if (column.isStatic)
            {
                name = GetStaticColumnName(column);
                _staticColumnIndices.Add(_ixColumn);
                colInfoRec.isStaticColumn = true;
            }
            else
            {
                name = column.DataAddress.Replace(":", ".");
                if (name[0] == '.')
                {
                    name = name.Substring(1);
                }
            }
            elem.SetProperty("name", name);

            string label = column.HeadingName;
            // Outside debug string mode the heading is translated, and when
            // Query.StripTrailingColonFromHeadingTranslations is set a trailing ASCII or
            // full-width colon is cut, e.g. Name: becomes Name.
            if (!_debugStringMode)
            {
                label = Utility.CheckForStringTranslation(label);

                if (Query.StripTrailingColonFromHeadingTranslations && label.Length > 0)
                {
                    char last = label[label.Length - 1];
                    if (last == ':' || last == '\uff1a')
                    { // colon and japanese equivalent
                        label = label.Substring(0, label.Length - 1);
                    }
                }
            }
            elem.SetProperty("label", label);
            elem.SetProperty("width", width);

            // A column without a resolved Field defaults to Int, and a static column's own known
            // type overrides that.
            EntityFieldType type = (column.Field == null) ? EntityFieldType.Int : column.DataType;
            if (column.isStatic && column.StaticDataType != EntityFieldType.Unknown)
            {
                type = column.StaticDataType;
            }
            // With locale formatting on and the date-only flag set, the column is retyped as Date,
            // so getColumnValue sends a short date string.
            if (type == EntityFieldType.DateTime)
            {
                if (FormatDatesForClientLocale && (column.Flags & 1) != 0)  // 1 for date ONLY, 2 for TIME ONLY
                {
                    // Push formatted dates as string to client because XML can't handle TS format that clients expect
                    //   Reference C#: 2007-11-26T04:00:00.000-06:00     AA XML: 2007-11-26T04:00:00-06:00
                    type = EntityFieldType.Date;
                }
            }
            _typeMap[name] = type;
            colInfoRec.fieldType = type;

            bool isDate = false;
            bool isTime = false;
            bool isDateTime = false;
            // For DateTime columns flag 2 is checked before flag 1, so flags 3 mark the column as
            // time-only.
            if (type == EntityFieldType.Date)
            {
                isDate = true;
            }
            else if (type == EntityFieldType.DateTime)
            {
                if ((column.Flags & 2) != 0)
                {   // 1 for date ONLY, 2 for TIME ONLY
                    isTime = true;
                }
                else if ((column.Flags & 1) != 0)
                {   // 1 for date ONLY, 2 for TIME ONLY
                    isDate = true;
                }
                else
                {
                    isDateTime = true;
                }
            }

            elem.SetProperty("istime", isTime);
            elem.SetProperty("isdate", isDate);
            elem.SetProperty("isdatetime", isDateTime);
            // Data set columns are sent as translated text, so they are never flagged as integer
            // or currency.
            elem.SetProperty("isInteger", (type == EntityFieldType.Int) && !isDataSet);
            elem.SetProperty("isCurrency", (type == EntityFieldType.Currency) && !isDataSet);
            elem.SetProperty("isDataSet", isDataSet);

            elem.SetProperty("textwrap", type == EntityFieldType.Memo);
            elem.SetProperty("halign", column.Justification);
            elem.SetProperty("FilterViewAttributeID", 0);
            elem.SetProperty("Sort", 0);
            elem.SetProperty("Group", 0);
            elem.SetProperty("visible", isVisible);
            elem.SetProperty("isvisible", isVisible);
            elem.SetProperty("datasetname", dataSetName);
            elem.SetProperty("filtertype", (long)column.DisplayItemFilterType);
            elem.SetProperty("filterindex", column.DisplayItemFilterIndex);

            // Maps the field type to a CLR type name for the client: Int becomes System.Int64 and
            // Float System.Single, while Date, Memo and every type not listed fall back to
            // System.String.
            Type dataType = typeof(string);
            switch (type)
            {
                case EntityFieldType.Int:
                    dataType = typeof(long);
                    break;
                case EntityFieldType.Currency:
                    dataType = typeof(decimal);
                    break;
                case EntityFieldType.Float:
                    dataType = typeof(Single);
                    break;
                case EntityFieldType.DateTime:
                    dataType = typeof(DateTime);
                    break;
                case EntityFieldType.Boolean:
                    dataType = typeof(bool);
                    break;
            }
            elem.SetProperty("dataType", dataType.ToString());

            string resultAlias = column.ResultAlias;
            elem.SetProperty("_resultColumnAlias", resultAlias);
            // An alias replaces the element key, so row values are written under the alias name
            // and the alias itself finds this record; writing the same address with an alias twice
            // makes Add throw.
            if (!string.IsNullOrEmpty(resultAlias))
            {
                _addressToAliasMap.Add(column.DataAddress, resultAlias);
                colInfoRec.elementKey = resultAlias;
                _columnInfo[resultAlias] = colInfoRec;
            }

            // _ixColumn advances only after an element is added, which keeps it aligned with the
            // position used in static names.
            DisplayColumns.AddFast(elem);
            _ixColumn++;
        }

        /// <summary>
        /// Allow children to override this method for creating names for special columns such as filter columns
        /// </summary>
        /// <param name="column">Column for which we need a name</param>
        /// <returns></returns>
        protected virtual string GetStaticColumnName(Column column)
        {
            // e.g. the column counted at _ixColumn 3 is named static.3.
            return @"static." + _ixColumn.ToString();
        }
        /// <summary>
        /// Attaches a sizeInfo child that carries the star and auto sizing flags.
        /// </summary>
        protected void addSizeInfo(Element column, bool isStarSized, bool isAutoSized)
        {
            Element sizeInfo = new Element("sizeInfo");
            sizeInfo["isstarsized"] = isStarSized;
            sizeInfo["isautosized"] = isAutoSized;
            column["sizeInfo"] = sizeInfo;
        }

        /// <summary>
        /// Appends a hidden, zero-width Int column whose alias is its own name, and WriteResultItem
        /// fills it with each row's ID; _typeMap.Add throws if the same name is written twice.
        /// </summary>
        protected void writeIDColumn(string name)
        {
            Element elem = new Element("DisplayColumn");
            elem.SetProperty("name", name);
            elem.SetProperty("label", name);


            elem.SetProperty("width", 0);

            elem.SetProperty("isdatetype", false);
            elem.SetProperty("isInteger", false);
            elem.SetProperty("isCurrency", false);
            elem.SetProperty("isdatetime", false);
            elem.SetProperty("textwrap", false);

            elem.SetProperty("halign", 0);
            elem.SetProperty("FilterViewAttributeID", 0);
            elem.SetProperty("Sort", 0);
            elem.SetProperty("Group", 0);
            elem.SetProperty("visible", false);
            elem.SetProperty("isvisible", false);
            addSizeInfo(elem, false, false);

            elem.SetProperty("_resultColumnAlias", name);
            DisplayColumns.AddFast(elem);
            _typeMap.Add(name, EntityFieldType.Int);
        }

        /// <summary>
        /// Records the class ID, the name and, when the type has one, the primary key name, and
        /// keeps the type as the base for resolving column addresses.
        /// </summary>
        internal override void WriteQueryClassInformation(EntityType type)
        {
            ClassInformation.SetProperty("ClassID", type.ID);
            ClassInformation.SetProperty("ClassName", type.Name);
            if (type.PrimaryKey != null)
            {
                ClassInformation.SetProperty("PrimaryKey", type.PrimaryKey.Name);
            }
            _baseType = type;
        }

        /// <summary>
        /// Walks the row's keys in enumeration order and takes the registered ColumnInfo for each
        /// key, or a new Int record keyed by the key itself. Registered records are shared, so
        /// flagging one as static changes it for every key that points at it.
        /// </summary>
        protected void buildColumnInfoArray(EntityItem result)
        {
            int index = 0;
            _columnInfoArray = new ColumnInfo[result.Keys.Count];
            index = 0;
            foreach (string key in result.Keys)
            {
                ColumnInfo colInfo = null;
                if (_columnInfo.TryGetValue(key, out colInfo) == false)
                {
                    colInfo = new ColumnInfo();
                    colInfo.elementKey = key;
                    colInfo.fieldType = EntityFieldType.Int;
                }
                if (_staticColumnIndices.Contains(index))
                {
                    colInfo.isStaticColumn = true;
                }
                _columnInfoArray[index++] = colInfo;
            }
        }

        /// <summary>
        /// Reads a static column by position and any other column by key, which may be an alias;
        /// null and DBNull both become an empty string before any conversion.
        /// </summary>
        protected object getColumnValue(EntityItem result, string key, long ixColumn)
        {
            ColumnInfo info = _columnInfoArray[ixColumn];
            EntityFieldType type = info.fieldType;
            Dictionary<long, string> dataSetMap = null;
            if (TranslateDataSets && info.hasDataSetName)
            {
                dataSetMap = _dataSetLookupMap[info.dataSetName];
            }

            object val = null;
            if (info.isStaticColumn)
            {
                val = result.GetValue(ixColumn);
            }
            else
            {
                val = result.GetValue(key); // key will possibly be an alias
            }
            if ((val == null) || (val is System.DBNull))
            {
                val = string.Empty;
                return val;
            }

            // DateTime values get the client offset when bit 1 is set. Without bit 2 a date
            // becomes an epoch value from Utility.DateTimeToEpoch; with bit 2 a DateTime becomes
            // ToString() in the current culture and a Date becomes a short date string.
            if (type == EntityFieldType.DateTime || type == EntityFieldType.Date)
            {
                // Here, we minimize string allocs and needless DateTime --> string --> DateTime conversions.
                //   If user asks for short format, we make one and only one string allocation. We just
                //   pass long back otherwise
         
                DateTime valAsDateTime = Convert.ToDateTime(val);
                
                if (type == EntityFieldType.DateTime && AdjustTimeStampsForClient)
                {
                    valAsDateTime += SessionData.GetClientTimeOffset(_queryResults.Query.Session);
                }

                if (val.ToString().Length > 0)
                {
                    if (!FormatDatesForClientLocale)
                    {
                        val = Meldanix.Public.Utility.DateTimeToEpoch(valAsDateTime);
                    }
                    else if (type == EntityFieldType.DateTime)
                    {
                        val = valAsDateTime.ToString();
                    }
                    else
                    {
                        val = valAsDateTime.ToShortDateString();
                    }
                }
            }
            else if (TranslateDataSets && dataSetMap != null)
            {
                if ((type == EntityFieldType.Int) || (type == EntityFieldType.Boolean))
                {
                    string strVal = "";
                    if (dataSetMap.TryGetValue(Convert.ToInt64(val), out strVal))
                    {
                        val = strVal;
                    }
                    else
                    {
                        val = string.Empty;
                    }
                }
            }
            return val;
        }

        /// <summary>
        /// With an action name set, rebuilds the row as a strongly typed item for the query's
        /// session, runs the named action with a null argument and returns that item in place of
        /// the original.
        /// </summary>
        protected EntityItem checkPerformAction(EntityItem result)
        {
            if (_performActionSpecified)
            {
                result = _queryResults.Type.createStronglyTypedItem(_queryResults.Query.Session, result);
                result.PerformAction(PerformActionName, null);
            }
            return result;
        }

        /// <summary>
        /// Builds one Result element per row. Keys come from the ColumnInfo array by position,
        /// values go through getColumnValue, and the row ID fills both hidden ID columns.
        /// </summary>
        public override void WriteResultItem(EntityItem result)
        {
            int index = 0;
            // With a perform action the array is rebuilt for every row, because the action can
            // change the item type. Otherwise the first row's key order is reused for all later
            // rows, so every row is expected to share it.
            if (_performActionSpecified)
            {
                result = checkPerformAction(result);
                buildColumnInfoArray(result);  // check performaction could return a different type anyway
            }
            else if (_columnInfoArray == null)
            {
                // performaction changes the types of entityitems returned - so don't cach this info on such a query
                buildColumnInfoArray(result);
            }
            index = 0;
            Element resultElement = new Element("Result");
            foreach (string key in result.Keys)
            {
                ColumnInfo colInfo = _columnInfoArray[index];
                string resultKey = colInfo.elementKey;

                // Keys of unregistered entries are normalized here the same way WriteDisplayColumn
                // normalizes registered ones.
                resultKey = resultKey.Replace(":", ".");
                if (resultKey[0] == '.')
                { // datasets ???
                    resultKey = resultKey.Substring(1);
                }

                // Static names here use the zero-based row key position.
                if (colInfo.isStaticColumn)
                {
                    resultKey = @"static." + index.ToString();
                }

                object val = getColumnValue(result, key, index);
                resultElement.SetProperty(resultKey, val);
                index++;
            }
            resultElement.SetProperty("_objectID", result.ID);
            resultElement.SetProperty("_deleteID", result.ID);
            // An item missing from the rights map gets rights 0.
            if (_rightsMap != null)
            {
                long itemRights = 0;
                _rightsMap.TryGetValue(result.ID, out itemRights);
                resultElement.SetProperty("_userRights", itemRights);
            }
            Results.AddFast(resultElement);
        }
        #endregion
    }
}
