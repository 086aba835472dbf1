using System;
using System.Linq;
using System.Text;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Xml;

using Meldanix.Data;
using Meldanix.Logging;
using Meldanix.Localization;

using Meldanix.Types;
using Meldanix.Workflow;

using Meldanix.Public;
using Microsoft.Extensions.Logging;
using Meldanix.Core;
using Meldanix.Entity.Common;

namespace Meldanix.Entity
{
    public class EntityItem : IDataLoadable
    {
        #region Fields

        private Results _results;
        private Dictionary<string, object> _aliasToValues = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);
        private Dictionary<string, object> _aliasToOriginalValues = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);
        private List<object> _columnValues = new List<object>();
        private List<string> _columnSources = new List<string>();
        private long _id;
        private bool _copyCalled = false;
        private Dictionary<string, EntityItemList> _relatedCollectionCache = new Dictionary<string, EntityItemList>(StringComparer.InvariantCultureIgnoreCase);
        private Dictionary<string, EntityItem> _relatedItemCache = new Dictionary<string, EntityItem>(StringComparer.InvariantCultureIgnoreCase);
        private EntityDataAccess _eda;
        internal Element _lastUpdateSource = null;
        private EntityType _type;
        private bool _trackingChanges;
        private ISession _session;
        private static DateTime nullLegacyDateTime = new DateTime(1964, 01, 01, 00, 00, 00); //this is the old legacy "blank" date which was used instead of null
        public static string RelatedTextFieldNameSuffix = ".entitytext";

        private bool _readyForWorkflow = true;

        #endregion

        #region Constructors

        /// <summary>
        /// This is the constructor for EntityItem.
        /// Since this is parameterless, this should only be created
        /// via relfection
        /// </summary>
        public EntityItem() { }

        /// <summary>
        /// This is the on item initialized event.
        /// This is executed after the item is loaded 
        /// and initialized and before it is used 
        /// in any entity collection.
        /// The return value for this event should indicate 
        /// whether or not the entity item survives is valid 
        /// for use.
        /// </summary>
        public virtual bool OnItemInitialized()
        {
            return true;
        }

        #endregion

        #region Misc. Operations

        /// <summary>
        /// This method will record that this entity item was accessed/viewed specified in the Type's Event Logging
        /// </summary>
        public virtual void RecordItemViewed()
        {
            // Bit 1 of EventLogging turns on view logging.
            if ((Type.EventLogging & 1) != 0)
            {
                Repository.WriteToEventLog(Session, 1, Type.ID, ID, "Item viewed");
            }
        }

        /// <summary>
        /// This method will accept an IDataLoader and "fill" an Entity item from the data layer
        /// </summary>
        /// <param name="loader">IDataLoader instance</param>
        #region IDataLoadable Members

        public void Load(IDataObjectLoader loader)
        {
            LoadFromReader(loader.DataReader);
        }

        /// <summary>
        /// This method will "fill" an Entity item from an IDataReader
        /// </summary>
        /// <param name="reader">IDataReader</param>
        internal void LoadFromReader(IDataReader reader)
        {
            // Values are kept by position only. Names are assigned later, when Results is set,
            // which requires the same column order.
            _columnSources.Clear();
            _columnValues.Clear();
            int j = reader.FieldCount;
            object value;
            for (int i = 0; i < j; i++)
            {
                value = reader.GetValue(i);
                if (value is string)
                {
                    // Trailing blanks are trimmed, which suits fixed-width CHAR columns. DBNull
                    // becomes null, so callers only need to check for null.
                    value = (value as string).TrimEnd();
                }
                else if (value is DBNull)
                {
                    value = null;
                }
                _columnValues.Add(value);
                _columnSources.Add(reader.GetName(i));
            }
        }
        #endregion

        #endregion

        #region Public properties

        /// <summary>
        /// Get/Set Schema EntityType that defines the current EntityItem
        /// Setting this value
        /// </summary>
        public EntityType Type
        {
            get
            {
                return this._type;
            }
            set
            {
                this._type = value;
                // Change tracking follows the type set here. Replacing the type later also resets
                // the flag.
                _trackingChanges = (_type != null && _type.TrackChanges);
            }
        }

        /// <summary>
        /// Get/Set the entity Item Identifier number.
        /// </summary>
        public Int64 ID
        {
            get
            {
                return this._id;
            }
            set
            {
                this._id = value;
            }
        }

        /// <summary>
        /// Get the entity item name
        /// </summary>
        public virtual string Name
        {
            get
            {
                if (Type.NameField != null)
                {
                    object value = null;
                    if ((this.TryGetValue(Type.NameField.Name, out value))
                        && value != null)
                    {
                        return value.ToString();
                    }
                }
                // If the name field is missing or null, a name is made from the type and ID, such
                // as "Order: 12".
                return string.Format("{0}: {1}", Type.Name, ID);
            }
        }

        /// <summary>
        /// This value is used by the Workflow Action Queue Action.
        /// Set SuppressEventLogging to true and the Workflow Action Queue will 
        /// not create Queue history entries for the Action that it executes. 
        /// </summary>
        public bool SuppressEventLogging { get; set; }

        #endregion

        #region Field Access

        /// <summary>
        /// Try to get a value from the EntityItem.  
        /// Returns true if the value was present.
        /// </summary>
        public bool TryGetValue(string columnName, out object value)
        {
            Debug.Assert(columnName != null);

            if (!_aliasToValues.TryGetValue(columnName, out value))
                return false;

            return true;
        }

        /// <summary>
        /// Try to get an original value from the EntityItem.  
        /// Returns true if the value was present.
        /// </summary>
        public bool TryGetOriginalValue(string columnName, out object value)
        {
            Debug.Assert(columnName != null);

            if (!_aliasToOriginalValues.TryGetValue(columnName, out value))
                return false;

            return true;
        }

        /// <summary>
        /// Check to see if the specified alias exists in the Dictionary
        /// </summary>
        /// <param name="columnName">the alias or column name</param>
        /// <returns>True if the value was present.</returns>
        public bool ContainsKey(string columnName)
        {
            Debug.Assert(columnName != null);
            return _aliasToValues.ContainsKey(columnName);
        }

        /// <summary>
        /// Determines if the specified column name has changed
        /// </summary>
        public bool HasChanged(string columnName)
        {
            Debug.Assert(columnName != null);
            // A column counts as changed once an original value has been captured for it, even if
            // the new value equals the old one.
            return _aliasToOriginalValues.ContainsKey(columnName);
        }

        /// <summary>
        /// Get the value of the specified alias/column
        /// </summary>
        /// <param name="columnName">the alias or column name</param>
        /// <returns>the value associated with the specified column</returns>
        public object GetValue(string columnName)
        {
            Debug.Assert(columnName != null);
            object value = null;
            this._aliasToValues.TryGetValue(columnName, out value);
            return value;
        }

        public Meldanix.Entity.Common.EntityFieldType GetFieldDataType(string dataAddress)
        {
            return getValueEx(dataAddress).Item2;
        }

        /// <summary>
        /// Retrieve the specified value, including related/nested items through the
        /// use of a full address field path.  For example,
        ///   FlowInstanceID.DocumentID.SubType
        /// </summary>
        /// <param name="dataAddress">column data address</param>
        /// <returns>the value associated with the specified column</returns>
        private Tuple<object, Meldanix.Entity.Common.EntityFieldType> getValueEx(string dataAddress)
        {
            Debug.Assert(dataAddress != null);

            string[] amounts = dataAddress.Split(new char[] { '.' }, 2);
            if (amounts.Length == 1)
            {
                string myField = amounts[0];
                var value = this[myField];
                // -1 marks "type unknown" when the field is not defined on this type.
                Meldanix.Entity.Common.EntityFieldType dataType = (Meldanix.Entity.Common.EntityFieldType)(-1);
                if (Type != null)
                {
                    EntityField field = null;
                    Type.Fields.TryGetValue(myField, out field);
                    if (field != null)
                    {
                        dataType = field.DataType;
                    }
                }
                return new Tuple<object, Meldanix.Entity.Common.EntityFieldType>(value, dataType);
            }
            else
            {
                string thisField = amounts[0];
                string nextField = amounts[1];
                long nextKey = GetLongValue(thisField);
                // A zero, null or empty foreign key ends the path with a null value and an unknown
                // type of -1. No query is made.
                if (nextKey == 0)
                {
                    return new Tuple<object, Meldanix.Entity.Common.EntityFieldType>(null, (Meldanix.Entity.Common.EntityFieldType)(-1));
                }

                EntityItem otherItem = loadRelatedItem(thisField, nextKey);
                if (otherItem == null)
                {
                    return new Tuple<object, Meldanix.Entity.Common.EntityFieldType>(null, (Meldanix.Entity.Common.EntityFieldType)(-1));
                }

                return otherItem.getValueEx(nextField);
            }
        }

        private EntityItem loadRelatedItem(string foreignKeyField, long foreignKeyValue)
        {
            EntityItem nextItem;
            // The cache is keyed by field name only, so the first key value looked up is reused
            // even if the foreign key changes later. A null result is cached too.
            if (_relatedItemCache.TryGetValue(foreignKeyField, out nextItem) == false)
            {
                // not in the cache... 
                nextItem = getRelatedItem(foreignKeyField, foreignKeyValue);

                _relatedItemCache.Add(foreignKeyField, nextItem);
            }

            return nextItem;
        }


        /// <summary>
        /// Retrieve the original value, including related/nested items through the
        /// use of a full address field path.  For example,
        ///   FlowInstanceID.DocumentID.SubType
        /// </summary>
        /// <param name="columnName">column data address</param>
        /// <returns>the value associated with the specified column</returns>
        private object getOriginalValueEx(string columnName)
        {
            Debug.Assert(columnName != null);

            object value = GetOriginalValue(columnName);
            // This fallback runs only for keys that have no original recorded. The result,
            // including null, is cached under the key so the related lookup happens once.
            if (value == null && !_aliasToOriginalValues.ContainsKey(columnName))
            {
                // last minute attempt to get value from the related field...

                int idx = columnName.LastIndexOf('.');
                if (idx != -1)
                {
                    string relatedTypePath = columnName.Substring(0, idx);
                    // The "-" prefix keeps original-value lookups apart from the current-value
                    // related items that loadRelatedItem caches under the plain field name.
                    string cacheKey = "-" + relatedTypePath;

                    // pointer back to the relationship field
                    string relatedKeyPath = columnName.Substring(0, idx);

                    EntityItem relatedItem = null;
                    if (!_relatedItemCache.TryGetValue(cacheKey, out relatedItem))
                    {
                        int pos = columnName.IndexOf('.');
                        // The key comes from the first path segment's original value, or its
                        // current value if it never changed. The related item then comes from the
                        // path before the last dot, so this is only consistent for two-segment
                        // paths.
                        object node = GetOriginalValueCore(columnName.Substring(0, pos));
                        if (node != null)
                        {
                            long relatedRecordPK = System.Convert.ToInt64(node);
                            // pull this field's value and if it's a foreign key, go get the related item...
                            if (relatedRecordPK > 0)
                            {
                                relatedItem = getRelatedItem(relatedKeyPath, relatedRecordPK);
                            }
                        }
                        _relatedItemCache[cacheKey] = relatedItem;
                    }
                    if (relatedItem != null)
                    {
                        // The related item holds current database values, so for related fields
                        // the "original" is the related record as it is now.
                        value = relatedItem.GetValue(columnName.Substring(idx + 1));
                    }

                    _aliasToOriginalValues[columnName] = value;
                }
            }

            return value;
        }

        public object GetValueEx(string dataAddress)
        {
            return getValueEx(dataAddress).Item1;
        }

        public object GetOriginalValueEx(string columnName)
        {
            return getOriginalValueEx(columnName);
        }

        /// <summary>
        /// Get/Set the value corresponding to the given column name
        /// </summary>
        public object this[string name]
        {
            get
            {
                return this.GetValue(name);
            }
            set
            {
                this.SetValue(name, value);
            }
        }

        public object this[EntityField field]
        {
            get
            {
                return GetValue(field.Name);
            }
            set
            {
                object coerced = field.Coerce(value);
                this.SetValue(field.Name, coerced);
            }
        }

        /// <summary>
        /// Get the value of the specified column from the original collection of values.
        /// </summary>
        /// <returns></returns>
        public object GetOriginalValue(string columnName)
        {
            object value = null;

            if (_aliasToOriginalValues != null)
            {
                _aliasToOriginalValues.TryGetValue(columnName, out value);
            }

            return value;
        }

        /// <summary>
        /// Force set of an original value associated with a specific column name
        /// </summary>
        internal void SetOriginalValue(string columnName, object val)
        {
            _aliasToOriginalValues[columnName] = val;
        }

        /// <summary>
        /// Set the value of the specific column name with the specified value.
        /// </summary>
        /// <param name="columnName">the name of the column which we would like to set the value for</param>
        /// <param name="val">the value to set</param>
        public void SetValue(string columnName, object val)
        {
            saveOriginalFieldValue(columnName);

            if (!columnName.Contains('.'))
            {
                EntityField f = null;
                if (Type != null && Type.TryGetField(columnName, out f))
                {
                    if (f.IsTransient)
                    {
                        // handle real transient fields first...
                        if ((f.TransientFlags & 98) == 0)
                        {
                            //let's just set the aliases!
                            _aliasToValues[columnName] = val;

                            val = setTransientValue(f, val);
                            return;
                        }
                    }
                }
            }

            //let's just set the aliases!
            _aliasToValues[columnName] = val;
        }

        internal void SetValueInternal(string columnName, object val)
        {
            _aliasToValues[columnName] = val;
        }

        /// <summary>
        /// Get the value for the corresponding column number.
        /// </summary>
        /// <param name="columnNumber">the column number to retrieve, zero based</param>
        /// <returns>the value of the specified column</returns>
        public object GetValue(Int64 columnNumber)
        {
            return this._columnValues[(int)columnNumber];
        }

        /// <summary>
        /// Gets the value associated to the particular column as a string object.
        /// </summary>
        /// <param name="columnName">the name of the column which we would like to retrieve a value for</param>
        /// <returns>the value of the specified column</returns>
        public String GetStringValue(String columnName)
        {
            Debug.Assert(columnName != null);
            object value = null;
            _aliasToValues.TryGetValue(columnName, out value);
            if (value == null)
            {
                return "";
            }
            return value.ToString().TrimEnd();
        }

        /// <summary>
        /// Gets the value associated to the particular column as a string object.
        /// </summary>
        /// <param name="columnName">the name of the column which we would like to retrieve a value for</param>
        /// <returns>the value of the specified column</returns>
        public String GetStringValue(Int64 columnNumber)
        {
            object value = this._columnValues[(int)columnNumber];
            if (value == null)
            {
                return "";
            }
            return value.ToString().TrimEnd();
        }

        /// <summary>
        /// Gets the value associated to the particular column as a boolean object
        /// </summary>
        /// <param name="columnName">the name of the column which we would like to retrieve a value for</param>
        /// <returns>the value of the specified column</returns>
        public Boolean GetBooleanValue(String columnName)
        {
            object result = null;
            _aliasToValues.TryGetValue(columnName, out result);
            if (result == null || result is DBNull)
            {
                return false;
            }
            if (result is String)
            {
                var resultStr = (String)result;
                // Non-empty strings must be integers, so "true" throws FormatException. Any
                // nonzero number is true.
                if (resultStr == null || resultStr.Length == 0)
                {
                    return false;
                }
                else
                {
                    result = Int64.Parse(resultStr);
                }
            }
            return System.Convert.ToBoolean(result);
        }

        /// <summary>
        /// Gets the value associated to the particular column as a long object.
        /// </summary>
        /// <param name="columnName">the number of the column which we would like to retrieve a value for, zero based</param>
        /// <returns>the value of the specified column</returns>
        public Int64 GetLongValue(int columnNumber)
        {
            return System.Convert.ToInt64(this._columnValues[columnNumber]);
        }

        /// <summary>
        /// Gets the value associated to the particular column as a long object.
        /// </summary>
        /// <param name="columnName">the name of the column which we would like to retrieve a value for</param>
        /// <returns>the value of the specified column</returns>
        public Int64 GetLongValue(String columnName)
        {
            Int64 retValue;
            object result = null;
            _aliasToValues.TryGetValue(columnName, out result);
            if (result == null || result is DBNull)
            {
                return 0;
            }
            // Empty strings count as 0, the same as null.
            if (string.IsNullOrEmpty(System.Convert.ToString(result)))
            {
                return 0;
            }
            retValue = System.Convert.ToInt64(result);
            return retValue;
        }

        /// <summary>
        /// Gets the value associated to the particular column as a double object.
        /// </summary>
        /// <param name="columnName">the name of the column which we would like to retrieve a value for</param>
        /// <returns>the value of the specified column</returns>
        public Double GetDoubleValue(String columnName)
        {
            Double retValue;
            object result = null;
            _aliasToValues.TryGetValue(columnName, out result);
            // Unlike GetLongValue, DBNull is not checked here and would throw.
            if (result == null)
            {
                return 0;
            }
            retValue = Convert.ToDouble(result);
            return retValue;
        }

        /// <summary>
        /// Determines if the value of the given cloumn host has changed.
        /// </summary>
        /// <param name="columnName">the column we would like to check</param>
        /// <returns>true if the value has changed, false if it has not</returns>
        protected bool ValueHasChanged(String columnName)
        {
            object newValue = null;
            if (!_aliasToValues.TryGetValue(columnName, out newValue))
                return false;

            object oldValue = null;
            if (!_aliasToOriginalValues.TryGetValue(columnName, out oldValue))
                return false;

            // This compares references of boxed values, so two equal numbers boxed separately
            // count as changed. A column with no recorded original counts as unchanged.
            return !(newValue == oldValue);
        }

        private object GetOriginalValueCore(string columnName)
        {
            // A column that never changed reports its current value as the original.
            if (!_aliasToOriginalValues.ContainsKey(columnName))
            {
                return this.GetValue(columnName);
            }
            return _aliasToOriginalValues[columnName];
        }
        /// <summary>
        /// Gets the original value associated to the particular column as a long object.
        /// if the value presently has no original value, the current value is returned.
        /// </summary>
        /// <param name="columnName">the name of the column which we would like to retrieve a value for</param>
        /// <returns>the value of the specified column</returns>
        public String GetOriginalStringValue(String columnName)
        {
            object result = GetOriginalValueCore(columnName);
            if (result != null)
            {
                return System.Convert.ToString(result).TrimEnd();
            }
            return String.Empty;
        }

        /// <summary>
        /// Gets the original value associated to the particular column as a boolean object.
        /// if the value presently has no original value, the current value is returned.
        /// </summary>
        /// <param name="columnName">the name of the column which we would like to retrieve a value for</param>
        /// <returns>the value of the specified column</returns>
        public Boolean GetOriginalBooleanValue(String columnName)
        {
            object result = GetOriginalValueCore(columnName);
            if (result != null)
            {
                if (result is String)
                {
                    var resultStr = (String)result;
                    if (resultStr == null || resultStr.Length == 0)
                    {
                        return false;
                    }
                    else
                    {
                        result = Int64.Parse(resultStr);
                    }
                }
                return System.Convert.ToBoolean(result);
            }

            return false;
        }

        /// <summary>
        /// Gets the original value associated to the particular column as a long object.
        /// if the value presently has no original value, the current value is returned.
        /// </summary>
        /// <param name="columnName">the name of the column which we would like to retrieve a value for</param>
        /// <returns>the value of the specified column</returns>
        public Int64 GetOriginalLongValue(String columnName)
        {
            object result = GetOriginalValueCore(columnName);
            if (result != null)
            {
                if (string.IsNullOrEmpty(System.Convert.ToString(result)))
                {
                    return 0;
                }
                return System.Convert.ToInt64(result);
            }

            return 0;
        }

        /// <summary>
        /// This property allows accessing the Keys collection of the _aliasToValues dictionary object.
        /// </summary>
        public Dictionary<string, object>.KeyCollection Keys
        {
            get { return this._aliasToValues.Keys; }
        }

        /// <summary>
        /// This property allows accessing the Values collection of the _aliasToValues dictionary object.
        /// </summary>
        public Dictionary<string, object>.ValueCollection Values
        {
            get { return this._aliasToValues.Values; }
        }

        /// <summary>
        /// Determine if the EntityItem has a value that corresponds to the passed property.
        /// </summary>
        /// <param name="property">the value to check</param>
        /// <returns>true if the value exists, false otherwise</returns>
        public bool ContainsValue(string property)
        {
            return this._aliasToValues.ContainsKey(property);
        }

        #endregion

        #region Operations

        /// <summary>
        /// This property holds the EntityDataAccess instance
        /// </summary>
        protected EntityDataAccess DataAccess
        {
            get
            {
                return this._eda;
            }
            set
            {
                this._eda = value;
            }
        }

        internal ValidationMode ValidationMode { get; set; }

        internal Results Results
        {
            get
            {
                return _results;
            }
            set
            {
                _results = value;
                // DesiredResultType takes priority, so association queries can produce items of
                // the other type.
                Type = _results.DesiredResultType ?? _results.Type;

                //Fixup for Addressable NotConstrained Attribute!
                long extraTypeLen = 0;
                String extraTypePrefix = null;
                String primaryKeyName = null;
                bool isExtType = Type.IsUserExtended;
                if (isExtType && Type.PrimaryKey != null)
                {
                    primaryKeyName = Type.PrimaryKey.Name;
                    extraTypePrefix = primaryKeyName + ".";
                    extraTypeLen = extraTypePrefix.Length;
                }

                #region "For Summary Support"
                Query query = _results.Query;
                List<Column> columns = _results.Columns;
                List<string> tsources = query.TransientSources;

                // For summaries, the first values are named from the summary specification in
                // order, and later values fall back to their reader column names. Both lists index
                // by one shared position.
                if (_results.ForSummary)
                {
                    // special code for performing summaries
                    string[] names = _results.SummarySpecification.Split(',');
                    int pos = 0;
                    //Hydrate the values first which are the "total set" of data, next the names
                    //Since the _columnValues and the _columnNames counts don't "have to" match!
                    foreach (object item in _columnValues)
                    {
                        if (pos < names.Length)
                        {
                            _aliasToValues[names[pos++]] = item;
                        }
                        else
                        {
                            _aliasToValues[_columnSources[pos++]] = item;
                        }
                    }
                }
                #endregion
                else
                {
                    int i = 0;
                    foreach (object columnValue in _columnValues)
                    {
                        Column column = null;

                        string columnName;
                        // Columns are named from the reader when the query defines none, from the
                        // query columns when it does, and from transient sources for any extra
                        // columns after those.
                        if (columns.Count == 0)
                        {
                            columnName = _columnSources[i];
                        }
                        else if (i < columns.Count)
                        {
                            //we might have columns that are not FIELD columns or TABLE columns, need to check for random columns
                            //in order to grab implicit transient column aliases!
                            column = columns[i];
                            columnName = column.isStatic ? column.HeadingName : column.DataAddress;
                        }
                        else
                        {
                            columnName = tsources[i - columns.Count];
                        }

                        Int64 nameLen = columnName.Length;
                        //Fixup for Addressable NotConstrained Attribute!
                        if (isExtType && nameLen > extraTypeLen && columnName[(int)extraTypeLen - 1] == '.' && columnName.StartsWith(extraTypePrefix))
                        {
                            // Here extraTypeLen already includes the dot: "id." has length 3, and
                            // "id.id" has length 5 = 3*2-1.
                            if (nameLen == (extraTypeLen * 2) - 1 && columnName.EndsWith(primaryKeyName))
                            {
                                //<extendedTypeName>.<primaryKeyName>
                            }
                            else
                            {
                                columnName = columnName.Substring((int)extraTypeLen);
                            }
                        }

                        // special case: sometimes, a EntityField can appear twice in the same results from an Entity Query, but there may be a real column and an implicit transient column for the second instance of the same name
                        if (!_aliasToValues.ContainsKey(columnName))
                            _aliasToValues.Add(columnName, columnValue);

                        i++;
                    }
                }
                #region "More For Summary Support"
                if (this.Type != null && this.Type.PrimaryKey != null)
                {
                    // With a primary key, a null key value converts to 0. Without one, the first
                    // column is used when it parses as a long, and 0 otherwise.
                    this._id = System.Convert.ToInt64(this.GetValue(this.Type.PrimaryKey.Name));
                }
                else if (this._columnValues[0] == null || !long.TryParse(this._columnValues[0].ToString(), out this._id))
                {
                    this._id = 0;
                }
                #endregion
                // Transients are computed after every column is loaded, because they read other
                // fields by name.
                resolveAllTransientValues(columns);
            }
        }

        protected Meldanix.Types.Element LastUpdateSource
        {
            get { return _lastUpdateSource; }
        }

        public bool IsReadyForWorkflow
        {
            get { return _readyForWorkflow; }
            set { _readyForWorkflow = value; }
        }

        public TypeRepository Repository
        {
            get { return Type.Repository; }
        }

        public string DataSourceName
        {
            get { return Repository.DataSourceName; }
        }

        public Meldanix.Core.Session Session
        {
            get
            {
                if (_session == null)
                {
                    if (Results != null)
                    {
                        if (Results.Query != null)
                        {
                            _session = Results.Query.Session;
                        }
                    }
                }
                // The session is taken from the query on first use and then kept.
                return Utility.BadCast(_session);
            }
            set
            {
                _session = value;
            }
        }

        protected internal void SetSession(Meldanix.ISession session)
        {
            _session = session;
        }

        #endregion

        #region Related Items and Iteration

        /// <summary>
        /// This method pulls a set of related items that are logically 
        /// related to the current EntityItem.
        /// </summary>
        /// <param name="logicallyRelatedType">A string designating the type name that is logically related to the current item</param>
        public EntityItemList GetRelatedItems(string logicallyRelatedType, string relatedFieldName)
        {
            Int64 constraintValue = ID;
            // A leading ':' means the relation goes through a link type. The forms are
            // ":<user><type>" (the first character after ':' is skipped) or
            // ":<srcField>[/<viaField>]@<type>".
            bool useEntityRelations = logicallyRelatedType[0] == ':'; //: means use entity relations!
            EntityType relatedType = null;
            if (useEntityRelations)
            {
                string sourceConstraintField = Type.PrimaryKey.Name;
                string relatedTypeVia = "";
                int idPart = 1;

                int atPos = logicallyRelatedType.IndexOf('@');
                if (atPos == -1)
                {
                    idPart = 2;
                }
                else
                {
                    sourceConstraintField = logicallyRelatedType.Substring(1, atPos - 1);
                    logicallyRelatedType = logicallyRelatedType.Substring(atPos + 1);
                    idPart = 0; //user defined source value, don't include username...

                    int slashPos = sourceConstraintField.IndexOf('/');
                    if (slashPos != -1)
                    {
                        relatedTypeVia = sourceConstraintField.Substring(slashPos + 1);
                        sourceConstraintField = sourceConstraintField.Substring(0, slashPos);
                    }

                    // An empty source field before '@' keeps this item's own ID as the constraint
                    // value.
                    if (sourceConstraintField.Length > 0)
                        constraintValue = GetLongValue(sourceConstraintField);
                }
                string typeName = logicallyRelatedType.Substring(idPart);
                EntityType table = Repository.GetType(typeName);
                if (relatedTypeVia.Length == 0)
                {
                    //Pick the first field that is a user defined relationship (Not "Main" and Not Self (owner!))
                    foreach (EntityField x in table.Fields)
                    {
                        // The first field that relates to a type other than this one is treated as
                        // the far side of the link.
                        if (x.RelatedTypeID != 0 && x.RelatedTypeID != Type.ID)
                        {
                            relatedType = Repository.GetType(x.RelatedTypeID);
                            break;
                        }
                    }
                }
                else
                {
                    relatedType = Repository.GetType(table.Fields.Find(relatedTypeVia).RelatedTypeID);
                }
                //... this is the foreign key on the table side (target table!) for the table name specified (as string after the :).
                relatedFieldName = table.FindRelationshipFields(Type)[0].Name;
                relatedFieldName = string.Format(":{0}.{1}", typeName, relatedFieldName);
            }
            else
            {
                relatedType = Repository.GetType(logicallyRelatedType);
                //Foreign Keys are KEYS, the first match should be good
                if (string.IsNullOrEmpty(relatedFieldName))
                {
                    foreach (EntityField field in relatedType.Fields)
                    {
                        if (field.RelatedTypeID == Type.ID)
                        {
                            relatedFieldName = field.ColumnName;
                            break;
                        }
                    }
                    if (String.IsNullOrEmpty(relatedFieldName))
                    {
                        throw new Exception(String.Format("No foreign key match found in {0} linking to type {1}", logicallyRelatedType, Type.Name));
                    }
                }
            }
            Query execution = new Query(Repository, Session, relatedType);
            execution.AddAllColumnsForType();
            execution.AddAllTextColumnsForType();
            execution.AddConstraint(relatedFieldName, constraintValue);
            return execution.Execute(null).ToItemList();
        }

        /// <summary>
        /// This method pulls a set of related items that are logically 
        /// related to the current EntityItem.
        /// </summary>
        /// <param name="logicallyRelatedType">A string designating the type name that is logically related to the current item</param>
        public EntityItemList GetRelatedItems(string logicallyRelatedType)
        {
            return GetRelatedItems(logicallyRelatedType, null);
        }

        internal Dictionary<string, EntityItemList> RelatedCollections
        {
            get { return _relatedCollectionCache; }
        }

        /// <summary>
        /// Get a related item and cache the result
        /// </summary>
        /// <param name="dataAddress">the data address to the related item</param>
        /// <returns>an EntityItem for the corresponding relationship value</returns>
        public EntityItem GetRelatedItem(ISession session, string dataAddress)
        {
            EntityItem value = null;
            // The cache is shared with loadRelatedItem through the same dictionary, so entries
            // from either path can satisfy the other.
            if (_relatedItemCache.TryGetValue(dataAddress, out value) == false)
            {
                // the value is not in the cache... 
                // use the FieldAddress class to 'climb the tree' of tables to get to the final destination
                FieldAddress address = new FieldAddress(Type, dataAddress + ".id");
                EntityType relType = address.ResolveFinalFieldType(Repository);
                EntityItem parentItem = null;
                value = relType.CreateItem(Session);
                value._results = this.Results;

                // If the query already selected columns under this path, the related item is built
                // from those columns without another database round trip. Only columns directly
                // under it are copied; deeper nested paths are skipped.
                if (this.Results != null && this.Results.Query.IncludesRelatedPath(dataAddress))
                {
                    parentItem = this;
                    int nameLen = dataAddress.Length;
                    foreach (string columnName in parentItem._aliasToValues.Keys)
                    {
                        if (columnName.Length > nameLen && columnName.StartsWith(dataAddress))
                        {
                            string subValue = columnName.Substring(dataAddress.Length + 1);
                            if (subValue.IndexOf('.') == -1)
                            {
                                object colVal = parentItem._aliasToValues[columnName];
                                value._aliasToValues.Add(subValue, colVal);
                                value._columnValues.Add(colVal);
                                value._results = this.Results;
                            }
                        }
                    }
                }
                else
                {
                    value = null;
                    long relItemID = GetLongValue(dataAddress);
                    if (relItemID != 0L)
                    {
                        Query query = new Query(Repository, Session, relType);
                        query.AddAllColumnsForType();
                        query.AddConstraint(relType.PrimaryKey.Name, relItemID);
                        using (Results results = query.Execute())
                        {
                            value = results.GetNextResultItem();
                        }
                    }
                    // A missing or zero key returns null and caches nothing, so the lookup runs
                    // again on the next call.
                    if (value == null)
                        return null;
                }


                _relatedItemCache.Add(dataAddress, value);
            }

            return value;
        }

        private EntityItem getRelatedItem(string dataAddress, long relID)
        {
            // the value is not in the cache... 
            // use the FieldAddress class to 'climb the tree' of tables to get to the final destination
            FieldAddress address = new FieldAddress(Type, dataAddress + ".id");
            EntityType relType = address.ResolveFinalFieldType(Repository);

            Query query = new Query(Repository, Session, relType);
            // This internal lookup for path resolution turns off user-level query security.
            query.UserSecureQuery = false;
            query.AddAllColumnsForType();
            query.AddConstraint(relType.PrimaryKey.Name, relID);
            using (Results results = query.Execute())
            {
                return results.GetNextResultItem();
            }
        }

        #endregion

        #region Copy

        public void Copy(EntityItem toItem)
        {
            // The dictionaries are copied, but the values and cached lists are shared by
            // reference. Originals and the related-item cache are not copied, so the copy starts
            // with no pending changes.
            toItem._aliasToValues = new Dictionary<string, object>(_aliasToValues, StringComparer.InvariantCultureIgnoreCase);
            toItem._columnValues = new List<object>(_columnValues);
            toItem._results = _results;
            toItem._relatedCollectionCache = new Dictionary<string, EntityItemList>(_relatedCollectionCache, StringComparer.InvariantCultureIgnoreCase);
            toItem._id = _id;
            toItem._copyCalled = true;
            toItem._lastUpdateSource = _lastUpdateSource;
            toItem._session = _session;
            toItem._type = this._type;
            toItem._readyForWorkflow = this._readyForWorkflow;
        }

        internal bool IsValidDescendant
        {
            get { return _copyCalled; }
        }

        #endregion

        #region Validation

        public ValidationIssueList ValidationIssueList { get; set; }

        internal bool RecordUpdateConflict(Dictionary<string, ChangedItem> changedOriginals, long origOptLock, long newOptLock)
        {
            Element e = new Element("options");
            // Both transaction numbers get the original lock value, and the new lock value and the
            // element are never used. Only the conflict flag is kept.
            e["aftertransactionnum"] = origOptLock;
            e["beforetransactionnum"] = origOptLock;

            if (ValidationIssueList == null)
                ValidationIssueList = new ValidationIssueList();

            ValidationIssueList.UpdateConflictEncountered = true;
            return true;
        }


        /// <summary>
        /// Perform generic pre-save or pre-delete validations (including calling the applicable
        /// programmer-overridable Validate() or ValidateDelete() events) and throw an exception
        /// if validations fail with validation errors.
        /// </summary>
        /// <param name="forDelete">indicates whether the item or items pending operation are to be deleted</param>
        /// <returns>the net effect failure count (errors, plus confirmations unless they are ignored)</returns>
        private long checkForValidationIssues(bool forDelete)
        {
            // perform all standard validations (including programmer-based Validate event
            ValidationIssueList vil = forDelete ? ValidateDelete() : Validate();

            ValidationIssueList = vil;

            // if there are no validation errors, no-op.  This also takes
            // care of cases where nothing was performed, but a Validate event set ValidationIssueList to null.
            if (vil != null)
            {
                // A list with confirmations but no errors is dropped here, so confirmations only
                // count when at least one error exists.
                if (vil.ErrorCount == 0)
                {
                    vil = null;
                }
            }
            long failCount = 0;
            if (vil != null)
            {
                // IgnoreConfirmations lets confirmations pass, and removes them so they do not
                // appear again later.
                bool checkAnyways = ((ValidationMode & ValidationMode.IgnoreConfirmations) != 0);
                failCount = vil.ErrorCount;

                if (checkAnyways == false)
                {
                    // consider confirmations a failure unless requested otherwise
                    failCount += vil.ConfirmationCount;
                }
                else
                {
                    // if forced, get rid of the confirmations so they don't pop up later
                    vil.RemoveConfirmations();
                }

                // indicate whether or not operation succeeded so programmers can check for errors/confirmations themselves
                vil.OperationSucceeded = (failCount == 0);

                // The exception is thrown unless ForceOperationDespiteValidationFailures is set.
                // With that flag, Save or Delete returns false (or proceeds, for Delete) based on
                // the count.
                if (failCount > 0 && ((ValidationMode & ValidationMode.ForceOperationDespiteValidationFailures) == 0))
                {
                    // if there were failures and forceOperation is not specified, then throw an exception...
                    throw new SystemException(string.Format("Pre-{0} validations failed: {1}\r\n", forDelete ? "delete" : "save", vil.ToString()));
                }
            }

            return failCount;
        }
        #endregion

        #region Save

        public bool Save(EntityDataAccess eda)
        {
            DataAccess = eda;
            return Save();
        }

        public virtual bool Save()
        {
            // A nonzero count here only happens when the force mode is set, because without it the
            // check throws.
            if (checkForValidationIssues(false) != 0)
            {
                // dirt was not cleaned prior to save
                return false;
            }

            EntityDataAccess eda = DataAccess ?? new EntityDataAccess(DataSourceName);

            foreach (EntityField field in Type.Fields)
            {
                string columnName = field.ColumnName;
                if (_aliasToValues.ContainsKey(columnName))
                {
                    object value = this._aliasToValues[columnName];

                    switch (field.DataType)
                    {
                        case EntityFieldType.Date:
                            if (value != null)
                            {
                                // Strings are parsed with the current culture. Empty strings are
                                // left unchanged instead of being turned into a date.
                                if (value is DateTime == false)
                                {
                                    if ((value is string) && (value.ToString().Length == 0))
                                    {
                                        //leave value as it is!
                                        break;
                                    }
                                    else
                                    {
                                        value = System.Convert.ToDateTime(value, CultureInfo.CurrentCulture);
                                    }
                                }
                                DateTime temp = (DateTime)value;
                                // Date fields are cut to midnight, so any time part is dropped
                                // before saving.
                                temp = new DateTime(temp.Year, temp.Month, temp.Day);
                                _aliasToValues[columnName] = temp;
                            }
                            break;

                        case EntityFieldType.Numeric:
                            if (value is string)
                            {
                                string valueString = value.ToString();
                                // A leading digit means the value is already numeric. Otherwise
                                // the name is looked up as an enum member, then as a data-set
                                // entry, then as "true"/"false", in that order. Unknown names pass
                                // through unchanged.
                                if (valueString.Length > 0 && !Char.IsDigit(valueString[0]))
                                {
                                    System.Type enumType = field.Enumeration;
                                    if (enumType != null)
                                    {
                                        object valEnum = null;
                                        if (Enum.IsDefined(enumType, valueString))
                                        {
                                            valEnum = Enum.Parse(enumType, valueString);
                                        }
                                        if (valEnum != null)
                                        {
                                            _aliasToValues[columnName] = System.Convert.ToInt64(valEnum);
                                        }
                                    }
                                    else if (StringUtils.IsNotNullOrEmpty(field.DataSetName))
                                    {
                                        long id = TypeRepository.GetRepository(_session).GetDataSetValueId(field.DataSetName, valueString, true);
                                        // A lookup result of -1 means not found, and the text is
                                        // then left as it is.
                                        if (id != -1)
                                        {
                                            _aliasToValues[columnName] = id;
                                        }
                                    }
                                    else
                                    {
                                        // hack... client can send "false"/"true" to the hyphen id fields
                                        if (valueString.ToLower() == "false")
                                        {
                                            _aliasToValues[columnName] = 0;
                                        }
                                        else if (valueString.ToLower() == "true")
                                        {
                                            _aliasToValues[columnName] = 1;
                                        }
                                    }
                                }
                            }
                            break;

                        case EntityFieldType.YesNo:
                            if (value is long)
                            {
                                break;
                            }
                            if ((value is string) == false)
                            {
                                _aliasToValues[columnName] = System.Convert.ToBoolean(_aliasToValues[columnName]) ? 1 : 0;
                            }
                            else
                            {
                                long ynval = 0;
                                string valueString = value.ToString();
                                // An empty string or an integer string is stored as a long (empty
                                // becomes 0). Other text goes through Convert.ToBoolean, so "True"
                                // gives 1 and "yes" throws.
                                if (valueString.Length == 0 || long.TryParse(valueString, out ynval))
                                {
                                    _aliasToValues[columnName] = ynval;
                                }
                                else
                                {
                                    _aliasToValues[columnName] = System.Convert.ToBoolean(_aliasToValues[columnName]) ? 1 : 0;
                                }
                            }
                            break;
                    }
                }

                // if we have a related text key field to deal with...
                if (field.UsageType == EntityFieldUsageType.Text && field.RelatedTypeID != 0)
                {
                    string textFieldName = columnName + RelatedTextFieldNameSuffix;

                    if (_aliasToValues.ContainsKey(textFieldName))
                    {
                        bool adjustNecessary = false;

                        long existingKeyValue = 0;
                        object existingKeyValueObj = null;
                        string newTextValue = GetStringValue(textFieldName);
                        if (_aliasToValues.TryGetValue(columnName, out existingKeyValueObj))
                        {
                            long.TryParse(System.Convert.ToString(existingKeyValueObj), out existingKeyValue);
                        }

                        if (existingKeyValue == 0)
                        {
                            if (newTextValue.Length > 0)
                            {
                                adjustNecessary = true;
                            }
                        }
                        else if (newTextValue.Length == 0)
                        {
                            // verify... the CSW does this... pass blank string with an original value
                            adjustNecessary = true;
                        }
                        else
                        {
                            adjustNecessary = true; // this is always true
                        }

                        if (adjustNecessary)
                        {
                            EntityType relType = Type.Repository.GetType(field.RelatedTypeID);
                            EntityItem relItem = relType.CreateItem(Session);
                            relItem.SetValue(relType.PrimaryKey.ColumnName, existingKeyValue);
                            relItem.ID = existingKeyValue;
                            // Blanking the text of an existing record deletes the text record and
                            // clears the key to 0.
                            if (newTextValue.Length == 0 && existingKeyValue != 0)
                            {
                                // state change - they sent a blank string and the original value filled...
                                relItem.Delete(eda);

                                // zero-out the identifier...
                                SetValue(columnName, 0);
                            }
                            else
                            {
                                bool saveNecessary = true;
                                if (existingKeyValue == 0)
                                {
                                    relItem.SetValue("sourcefieldnum", field.ID);
                                }
                                else
                                {
                                    // An existing text record is rewritten only when the text
                                    // differs from its recorded original.
                                    saveNecessary = (newTextValue != GetOriginalStringValue(textFieldName));
                                }

                                if (saveNecessary)
                                {
                                    relItem.SetValue("entitytext", newTextValue);
                                    relItem.Save(eda);

                                    // need to save an identifier for the related key value...
                                    if (existingKeyValue == 0)
                                        SetValue(columnName, relItem.ID);
                                }
                            }
                        }
                    }
                }
            }

            // Types without a primary key are treated as modified, not new, when they carry an ID.
            // -1 sends them down the update branch.
            if (ID > 0 && Type.PrimaryKey == null)
            {
                //when there's no primary key reset the ID for the purposes of logging new item vs. item modified
                ID = -1;
            }
            bool logItemHistory = false;
            // Event logging bits: 1 marks a view, 2 a create, 4 a modify, 8 a delete, 16 history
            // on create and 32 history on delete.
            if (ID == 0 && (Type.EventLogging & 2) != 0)
            {
                logItemHistory = true;
            }
            else if (ID != 0 && (Type.EventLogging & 4) != 0)
            {
                logItemHistory = true;
            }

            long valueChangeTransactionID = logItemHistory ? Repository.GetNextTransactionKey() : 0;

            if (ID == 0)
            {
                // "_useID" lets callers choose the insert key. RecordChangeHistory uses it for
                // history rows. It is checked before the type's own key rules.
                long explicitID = GetLongValue("_useID");
                if (explicitID != 0)
                {
                    // use the passed in insert ID to save this item...
                    _id = explicitID;
                }
                else if (Type.NoAutomaticKeyGeneration)
                {
                    _id = GetLongValue(Type.PrimaryKey.ColumnName);
                }
                else if (Type.LegacyKeyID != -1)
                {
                    _id = Type.GenerateKey();
                }

                // The generated or given key is written into the key column so the insert includes
                // it. When LegacyKeyID is -1 the database is left to assign the key.
                if (Type.PrimaryKey != null && Type.LegacyKeyID != -1)
                {
                    _aliasToValues[Type.PrimaryKey.ColumnName] = _id;
                }

                // Transients are computed after key assignment and before the write, so bitmap
                // fields are folded into their source columns in the same insert or update.
                resolveTransientsForUpdate();
                eda.Insert(this, valueChangeTransactionID);

                LogItemChanges(eda, valueChangeTransactionID);
                // Inside a batch operation, notifications, events and clearing of originals are
                // left to the batch. Originals therefore stay until it completes.
                EntityBatchOperation ebo = EntityBatchOperation.GetCurrent(Session);
                if (ebo != null)
                    ebo.AddDataOperation(EventLogType.NewDataObject, this);
                else
                {
                    SendNotifications(EventLogType.NewDataObject);
                    this.OnEntityItemCreated();
                    this.ClearOriginalValuesList();
                }
            }
            else
            {
                resolveTransientsForUpdate();
                // The change list has to be taken before originals are cleared. The same list
                // drives the update and the history rows.
                Dictionary<string, ChangedItem> cl = getEffectiveChangeList(EventLogType.DataObjectModified);
                eda.Update(this, cl, valueChangeTransactionID);
                LogItemChanges(eda, valueChangeTransactionID, cl);
                EntityBatchOperation ebo = EntityBatchOperation.GetCurrent(Session);
                if (ebo != null)
                    ebo.AddDataOperation(EventLogType.DataObjectModified, this);
                else
                {
                    SendNotifications(EventLogType.DataObjectModified);

                    // Emit the EntityItemModified event
                    if (_session != null)
                    {
                        Meldanix.Core.EventManager.EntityEventProperties eep = new Meldanix.Core.EventManager.EntityEventProperties();
                        eep.EntityItem = this;
                        Meldanix.Core.EventManager.OnEntityEvent(Utility.BadCast(_session), Meldanix.Core.EventManager.EntityEventType.EntityItemModified, eep);
                    }
                    this.ClearOriginalValuesList();
                }
            }
            return true;
        }

        // Virtual hook raised after an entity item has been created
        protected virtual void OnEntityItemCreated()
        {
            if (_session != null)
            {
                Meldanix.Core.EventManager.EntityEventProperties eep = new Meldanix.Core.EventManager.EntityEventProperties();
                eep.EntityItem = this;
                Meldanix.Core.EventManager.OnEntityEvent(_session as Meldanix.Core.Session, Meldanix.Core.EventManager.EntityEventType.EntityItemCreated, eep);
            }
        }

        protected virtual void LogItemChanges(EntityDataAccess entityDataAccess, long transactionId, Dictionary<string, ChangedItem> effectiveChangeList = null)
        {
            if (this.SuppressEventLogging)
            {
                return;
            }

            if (effectiveChangeList == null)
            {
                //Log creation event
                RecordChangeHistory(entityDataAccess, transactionId, EventLogType.NewDataObject);

                if ((Type.EventLogging & 2) != 0)
                {
                    Repository.WriteToEventLog(Session, (long)EventLogType.NewDataObject, Type.ID, _id, "Item Created", entityDataAccess, transactionId);
                }
            }
            else
            {
                //Log modification event
                RecordChangeHistory(entityDataAccess, transactionId, EventLogType.DataObjectModified, effectiveChangeList);

                if ((Type.EventLogging & 4) != 0)
                {
                    Repository.WriteToEventLog(Session, (long)EventLogType.DataObjectModified, Type.ID, ID, "Item Modified", entityDataAccess, transactionId);
                }
            }
        }

        /// <summary>
        /// This method performs validations before save.
        /// </summary>
        public virtual ValidationIssueList Validate()
        {
            this.ValidationIssueList = null;
            if ((ValidationMode & ValidationMode.PerformRelatedFieldValidation) != 0)
            {
                ValidationIssueList = ValidateRelatedFields(true);
            }
            else if ((ValidationMode & ValidationMode.PerformSoftRelatedFieldValidation) != 0)
            {
                ValidationIssueList = ValidateRelatedFields(false);
            }

            return ValidationIssueList;
        }

        /// <summary>
        /// This method performs validations of the dependent fields for the item.
        /// </summary>
        public ValidationIssueList ValidateRelatedFields(bool reportAsErrors)
        {
            ValidationIssueList vil = new ValidationIssueList();
            ValidationIssueType issueType = reportAsErrors ? ValidationIssueType.Error : ValidationIssueType.Confirmation;

            foreach (EntityField field in this.Type.Fields)
            {
                if (field.RelatedTypeID != 0)
                {
                    long fieldValue = GetLongValue(field.ColumnName);
                    if (fieldValue != 0)
                    {
                        EntityType t = Repository.GetType(field.RelatedTypeID);
                        if (Repository.GetItem(Session, t, fieldValue) == null)
                        {
                            vil.Add(new ValidationIssue(issueType, String.Format("Item identified by related field \"{0}\" is invalid - item not found for type \"{1}\".", field.DisplayName, t.DisplayName)));
                        }
                    }
                }
            }

            return vil;
        }

        #endregion

        #region Delete
        public bool Delete(EntityDataAccess eda)
        {
            DataAccess = eda;
            return Delete();
        }

        public virtual bool Delete()
        {
            if (checkForValidationIssues(true) == 0)
            {
                long valueChangeTransactionID = Repository.GetNextTransactionKey();
                EntityDataAccess eda = DataAccess ?? new EntityDataAccess(DataSourceName);
                // The row is deleted first. Related text, history and events run afterwards, and
                // the values in memory are still used to describe the deleted item.
                eda.Delete(this);

                deleteRelatedText(eda);
                RecordChangeHistory(eda, valueChangeTransactionID, EventLogType.DataObjectDeleted);

                if ((Type.EventLogging & 8) != 0)
                {
                    Repository.WriteToEventLog(Session, (long)EventLogType.DataObjectDeleted, Type.ID, ID, "Item deleted", eda, valueChangeTransactionID);
                }
                EntityBatchOperation ebo = EntityBatchOperation.GetCurrent(Session);
                if (ebo != null)
                {
                    ebo.AddDataOperation(EventLogType.DataObjectDeleted, this);
                }
                else
                {
                    SendNotifications(EventLogType.DataObjectDeleted);

                    // Emit the EntityItemDeleted event
                    if (_session != null)
                    {
                        Meldanix.Core.EventManager.EntityEventProperties eep = new Meldanix.Core.EventManager.EntityEventProperties();
                        eep.EntityItem = this;
                        Meldanix.Core.EventManager.OnEntityEvent(this.Session, Meldanix.Core.EventManager.EntityEventType.EntityItemDeleted, eep);
                    }
                    // Dependent items are deleted only outside a batch operation.
                    DeleteDependentItems(eda);
                }
                return true;
            }
            return false;
        }

        public EntityItemList GetParentItems()
        {
            EntityItemList eil = new EntityItemList();

            TypeRepository repository = Type.Repository;
            foreach (EntityField field in this.Type.Fields)
            {
                if (field.RelatedTypeID != 0 && field.IsDependentRelation)
                {
                    EntityItem itemToAdd = null;
                    long fieldValue = GetLongValue(field.ColumnName);
                    if (fieldValue != 0)
                    {
                        EntityType t = repository.GetType(field.RelatedTypeID);
                        itemToAdd = repository.GetItem(Session, t, fieldValue);
                    }
                    // Null entries are kept on purpose, so positions line up with the dependent
                    // relation fields.
                    eil.Add(itemToAdd); //either the item for the given ID or null, if the ID was 0 for a related type key field
                }
            }

            return eil;
        }

        internal void DeleteDependentItems(EntityDataAccess eda = null)
        {
            TypeRepository repository = Type.Repository;

            foreach (EntityField dependentField in Type.DependentFields)
            {
                long dependencyTypeID = dependentField.TypeID;
                EntityType dependencyType = repository.GetType(dependencyTypeID);
                Query query = repository.CreateQuery(repository.DataSourceName, dependencyType);
                query.AddConstraint(dependentField.ColumnName, ID);

                //Try to do without an entity item!
                bool useDataReadersInsteadOfUtilizingEntities = !dependencyType.TrackChanges && dependencyType.EventLogging == 0 && dependencyType.DependentFields.Count == 0;

                // Data-reader deletion is always turned off, so every dependent item goes through
                // full entity deletion and gets its logging and cascading.
                useDataReadersInsteadOfUtilizingEntities = false;
                query.ExecuteForDelete(useDataReadersInsteadOfUtilizingEntities, eda);
            }
        }

        private void deleteRelatedText(EntityDataAccess eda)
        {
            TypeRepository repository = Type.Repository;
            foreach (EntityField field in Type.Fields)
            {
                if (field.IsRelatedTextKey)
                {
                    long relationshipFieldValue = GetLongValue(field.ColumnName);
                    if (relationshipFieldValue != 0)
                    {
                        try
                        {
                            //Get the related type for the relationship field (to get the table to delete from
                            EntityType relType = repository.GetType(field.RelatedTypeID);
                            EntityItem item = relType.CreateItem(Session);
                            item.SetValue(relType.PrimaryKey.ColumnName, relationshipFieldValue);
                            item.ID = relationshipFieldValue;
                            item.Delete(eda);
                            //the foreign key is only cleared in memory since this data item is getting deleted,
                            //so that we don't HAVE to save this item to clear the key.
                            _aliasToValues[field.ColumnName] = 0;
                        }
                        catch (Exception e)
                        {
                            // A failure to delete one related text record is logged, and the
                            // delete carries on.
                            ErrorViewerWriter.Write(e, true, null, Microsoft.Extensions.Logging.LogLevel.Error);
                        }
                    }
                }
            }
        }

        public virtual ValidationIssueList ValidateDelete()
        {
            ValidationIssueList = null;
            return null;
        }
        #endregion

        #region PerformAction

        public virtual Element PerformAction(string actionName, Element parameters)
        {
            return new Element("Result");
        }

        #endregion

        #region Notifications

        private void sendNotifications(EventLogType actionType, Element parameters)
        {
            foreach (Notification nt in Type.Notifications)
            {
                nt.CheckConditionsAndExecute(this, actionType, parameters);
            }
        }

        public void SendNotifications(EventLogType actionType, Element parameters)
        {
            sendNotifications(actionType, parameters);
        }

        public virtual void SendNotifications(EventLogType actionType)
        {
            SendNotifications(actionType, new Element());
        }

        public virtual NotificationTestResult TestSendNotification(Notification notification, EventLogType actionType, Element parameters)
        {
            return NotificationTestResult.SendOK;
        }

        #endregion

        #region Generic Conversion helpers

        /// <summary>
        /// This method will create an element tree representation for the current entity item.
        /// The element tree holds a "class" node (id, display name, item name, workflow readiness),
        /// a "fields" list with the name and data type of each value, an "item" node with the
        /// values themselves (including transient values) and, if present, a "RelatedCollections"
        /// node with the cached related collections.
        /// </summary>
        public virtual Element ToElement()
        {
            return ToElement(0);
        }

        internal void FillInDefaultValues(ISession session, bool noNulls)
        {
            foreach (EntityField field in Type.Fields)
            {
                if (!String.IsNullOrEmpty(field.DefaultValue))
                {
                    SetValue(field.ColumnName, Meldanix.Entity.Utility.ResolveMacros(session, field.DataType, field.DefaultValue));
                }
                else if (noNulls)
                {
                    object value = null;
                    switch (field.DataType)
                    {
                        case EntityFieldType.Numeric:
                        case EntityFieldType.YesNo:
                            value = 0L;
                            break;
                        case EntityFieldType.Currency:
                        case EntityFieldType.CurrencyAlias:
                            value = 0d;
                            break;
                        case EntityFieldType.Date:
                        case EntityFieldType.DateTime:
                            // The old 1964-01-01 placeholder date stands in for null wherever
                            // nulls are not allowed.
                            value = nullLegacyDateTime;
                            break;
                        case EntityFieldType.Text:
                        case EntityFieldType.RelatedText:
                            value = "";
                            break;
                    }

                    SetValue(field.ColumnName, value);
                }
            }

            // Defaults are initial values, not edits, so they are not recorded as changes.
            this.ClearOriginalValuesList();
        }

        public virtual Element ToElement(long options)
        {
            #region "Creating The Xml From This Item"
            Element e = new Element("item");
            // Options bit 1 adds the client time offset, and only to DateTime values. Bit 2 keeps
            // dates as text; otherwise dates become epoch time.
            bool applyClientTimeOffset = ((options & 1) != 0);
            bool convertToEpochTime = ((options & 2) == 0);

            Element ce = new Element("class");
            e.SetProperty("class", ce);

            ce.SetProperty("id", Type.ID);
            ce.SetProperty("displayname", Type.Name);
            ce.SetProperty("itemname", Name);
            ce.SetProperty("readyforworkflow", IsReadyForWorkflow);

            ElementList fields = new ElementList("fields");
            e.SetProperty("fields", fields);

            Element item = new Element("item");
            e.SetProperty("item", item);


            foreach (string columnName in _aliasToValues.Keys)
            {
                // For XML correctness, and XPath querying correctness later, the ":" characters are changed to "."
                string addressableColumnName = columnName;

                // ':' and a leading '.' are rewritten so names stay valid as element names and for
                // XPath, as in ":type.field" becoming "type.field".
                if (addressableColumnName.IndexOf(':') >= 0)
                {
                    addressableColumnName = addressableColumnName.Replace(':', '.');
                }
                if (addressableColumnName.Length > 0 && addressableColumnName[0] == '.')
                {
                    addressableColumnName = addressableColumnName.Substring(1);
                }

                Element fe = new Element("field");
                fe.SetProperty("name", addressableColumnName);
                fields.AddFast(fe);

                object value = _aliasToValues[columnName];
                FieldAddress address = new FieldAddress(Type, columnName);
                EntityField fieldDef = address.TryResolveFinalField(Repository);
                if (fieldDef != null)
                {
                    EntityFieldType dataType = fieldDef.DataType;
                    fe.SetProperty("datatype", (long)dataType);

                    if (value != null && value != DBNull.Value)
                    {
                        if (dataType == EntityFieldType.DateTime)
                        {
                            DateTime dt = System.Convert.ToDateTime(value);
                            if (applyClientTimeOffset)
                                dt += SessionData.GetClientTimeOffset(Session);
                            if (convertToEpochTime)
                            {
                                value = Meldanix.Public.Utility.DateTimeToEpoch(dt);
                            }
                            else
                            {
                                value = dt.ToString();
                            }
                        }
                        else if (dataType == EntityFieldType.Date)
                        {
                            DateTime dt = System.Convert.ToDateTime(value);
                            if (convertToEpochTime)
                            {
                                value = Meldanix.Public.Utility.DateTimeToEpoch(dt);
                            }
                            else
                            {
                                value = dt.ToShortDateString();
                            }
                        }
                    }
                }

                item.SetProperty(addressableColumnName, value);
            }

            if (_relatedCollectionCache.Keys.Count > 0)
            {
                // The "item" variable is reused for the collections node; the values node has
                // already been attached.
                item = new Element("RelatedCollections");
                e.SetProperty(item.Name, item);
                foreach (string key in _relatedCollectionCache.Keys)
                {
                    item[key] = _relatedCollectionCache[key].ToElementList(key);
                }
            }

            if (Type.SecurityTypeID != 0)
            {
                long userRights = SessionData.GetUsersRightsForID(this.Session, Type, this.ID);
                e["_userRights"] = userRights;
            }
            #endregion

            return e;
        }
        #endregion

        #region Update From Element
        public void UpdateFromElement(Element source)
        {
            UpdateFromElement(source, false, false);
        }

        public List<string> UpdateFromElement(Element source, bool buildChangeList, bool updateExtensionOnly)
        {
            _lastUpdateSource = source; // This is relied upon for validation. Do not change without checking in EntityItemUpdate.
            List<string> names = new List<string>();
            #region UpdateFromElement
            EntityFieldList fl = Type.Fields;
            // Pass 1 sets stored fields and related text; pass 2 sets transients. Writable
            // transients then apply on top of the new source values, not the old ones.
            for (int iteration = 1; iteration <= 2; iteration++)
            {
                bool isTransientPass = (iteration == 2);

                foreach (string name in (((System.Collections.IDictionary)(source.Properties)).Keys))
                {
                    if (name.EndsWith(RelatedTextFieldNameSuffix) && !isTransientPass)
                    {
                        string possibleKeyField = name.Substring(0, name.Length - RelatedTextFieldNameSuffix.Length);
                        if (fl.Find(possibleKeyField) != null)
                        {
                            saveOriginalFieldValue(name);
                            object value = source[name];
                            _aliasToValues[name] = value;
                            names.Add(name);
                            // The key field is also listed as changed, because Save may rewrite it
                            // when the text record is created or deleted.
                            names.Add(possibleKeyField);
                        }
                    }
                    else
                    {
                        string columnName = name;
                        EntityField field = fl.Find(name);
                        if (field != null)
                        {
                            if (field.IsTransient && !isTransientPass)
                                continue;
                            if (!field.IsTransient && isTransientPass)
                                continue;
                            if (updateExtensionOnly && !field.IsUserExtension)
                                continue;

                            if (field.IsUserExtension)
                            {
                                // Extension fields are stored as "<pk>.<field>", but SetValue is
                                // still given the plain name.
                                columnName = Type.PrimaryKey.Name + "." + name;
                            }

                            bool updateNecessary = true;
                            object value = source[name];
                            if (_aliasToValues.ContainsKey(columnName))
                            {
                                string existingVal = GetStringValue(columnName);
                                // Values are compared as strings, so "5" and 5 count as equal and
                                // do not produce a change.
                                if (existingVal == (value == null ? "" : value.ToString()))
                                {
                                    updateNecessary = false;
                                }
                            }

                            if (updateNecessary)
                            {
                                if (buildChangeList)
                                    names.Add(columnName);

                                SetValue(name, value);
                            }
                        }
                    }
                }
            }

            return names;
            #endregion
        }

        /// <summary>
        /// Force retrieval of an original value from another value into the item for the specified column.
        /// </summary>
        /// <param name="fieldName">the column name of the field to retrieve information for</param>
        private void saveOriginalFieldValue(string fieldName)
        {
            // Items that have never been saved (ID 0) keep no originals. Because of this
            // HasChanged is always false for new items, and history for creation is built
            // separately in RecordChangeHistory.
            if (this.ID == 0)
            {
                // done. First time values are set on new items are not useful for tracking, thus original values (not preserved for new items) may as well not exist...
                return;
            }

            // Only the first value seen before a change is kept. Later SetValue calls do not
            // overwrite it until ClearOriginalValuesList runs.
            if (!_aliasToOriginalValues.ContainsKey(fieldName))
            {
                object value = null;
                if (_aliasToValues.ContainsKey(fieldName))
                {
                    value = _aliasToValues[fieldName];
                }
                else if (fieldName.EndsWith(RelatedTextFieldNameSuffix))
                {
                    string newFieldName = fieldName.Substring(0, fieldName.Length - RelatedTextFieldNameSuffix.Length);
                    EntityField field = Type.Fields.Find(newFieldName);
                    EntityType relType = Repository.GetType(field.RelatedTypeID);
                    if (_aliasToValues.TryGetValue(newFieldName, out value) && value != null)
                    {
                        EntityDataAccess eda = new EntityDataAccess(DataSourceName);
                        long relKey = 0;
                        long.TryParse(Convert.ToString(value), out relKey);
                        value = eda.GetRelatedText(Session, relType.TableName, relKey, relType.PrimaryKey.ColumnName);
                    }
                }

                // When the field has never been seen, null is still recorded as its original. This
                // is enough to make HasChanged report true.
                _aliasToOriginalValues[fieldName] = value;
            }
        }


        internal void ClearOriginalValuesList()
        {
            _aliasToOriginalValues = new Dictionary<string, object>(StringComparer.InvariantCultureIgnoreCase);
        }

        public virtual bool FixValuesForHistoricalRecord(long fieldID, string fieldName, ref string startValue, ref string endValue)
        {
            return false;
        }

        /// <summary>
        /// Create an appropriately representative collection of history entries for the current modification
        /// </summary>
        /// <param name="eda">The data access instance for the transaction</param>
        /// <param name="mode">Creation, modification, or deletion event tyep</param>
        protected void RecordChangeHistory(EntityDataAccess eda, long txid, EventLogType mode)
        {
            RecordChangeHistory(eda, txid, mode, null);
        }

        protected void RecordChangeHistory(EntityDataAccess eda, long txid, EventLogType mode, Dictionary<string, ChangedItem> changes)
        {
            if (_trackingChanges == false)
            {
                // no need to track history for this item!
                return;
            }

            switch (mode)
            {
                case EventLogType.NewDataObject:
                    // History for a create runs only with EventLogging bit 16. Every field gets a
                    // blank original, so each non-empty value becomes a blank-to-value change.
                    if ((Type.EventLogging & 16) == 0)
                    {
                        return;
                    }
                    foreach (EntityField field in Type.Fields)
                    {
                        _aliasToOriginalValues[field.Name] = string.Empty;
                    }
                    if (Type.ExtensionType != null)
                    {
                        foreach (EntityField field in Type.ExtensionType.Fields)
                        {
                            if (_aliasToOriginalValues.ContainsKey(field.Name) == false)
                            {
                                _aliasToOriginalValues[field.Name] = string.Empty;
                            }
                        }
                    }
                    // gets all non-empty values in as post values to record blank pre-values for each one
                    changes = getEffectiveChangeList(EventLogType.NewDataObject);
                    break;

                case EventLogType.DataObjectDeleted:
                    if ((Type.EventLogging & 32) == 0)
                    {
                        return;
                    }
                    foreach (EntityField field in Type.Fields)
                    {
                        string columnName = field.Name;
                        if (field.IsUserExtension)
                        {
                            columnName = Type.PrimaryKey.Name + "." + columnName;
                        }
                        // Originals are set to the current values, and getEffectiveChangeList
                        // blanks the end values, so each field is logged as value-to-blank.
                        _aliasToOriginalValues[field.Name] = GetStringValue(columnName);
                    }
                    // string.Empty post value will be set since pre-values were set to current values above
                    changes = getEffectiveChangeList(EventLogType.DataObjectDeleted);
                    break;

                case EventLogType.DataObjectModified:
                    if (changes == null || changes.Count == 0)
                    {
                        // don't bother logging the "historic change" if none of us actually changed!
                        return;
                    }
                    break;
            }

            EntityType historyType = Type.ChangeLogType;
            long textReferenceFieldID = historyType.Fields.Find("etstarttextnum").RelatedTypeID;
            EntityType textReferenceType = Repository.GetType(textReferenceFieldID);
            long maxTextValueLength = historyType.Fields.Find("etstartvalue").Length;

            DateTime dsTime = DataSource.GetDataSourceTime(DataSourceName);

            // This is exposed so subclasses and callers can see the last change set after a save
            // or delete.
            RecentChangeHistory = changes;

            foreach (string key in changes.Keys)
            {
                ChangedItem ci = changes[key];
                // Key changes behind related text are skipped; the text change itself is logged
                // under its ".entitytext" key.
                if (ci.IsRelatedTextID)
                {
                    // related text identifiers are not recorded in the history
                    continue;
                }

                EntityField field = ci.Field;
                if (field == null || !field.TrackChanges)
                {
                    // no need to track history
                    continue;
                }


                string startValue = ci.StartValue;
                string endValue = ci.EndValue;

                if (FixValuesForHistoricalRecord(field.ID, field.Name, ref startValue, ref endValue))
                {
                    if (startValue == endValue)
                    {
                        // no-op... perhaps they forced a fix that matches the original
                        continue;
                    }
                }

                if (field.RelatedTypeID != 0)
                {
                    EntityType relatedType = Repository.GetType(field.RelatedTypeID);
                    EntityField nameField = relatedType.NameField;
                    if (nameField != null)
                    {
                        string legacyRelatedKey = key + "." + nameField.ColumnName;
                        string startVal = GetOriginalStringValue(legacyRelatedKey);
                        string endVal = GetStringValue(legacyRelatedKey);
                        // Related keys are shown as "Name (id)". The name comes from a loaded
                        // column if there is one, or else from a lookup by ID. For example "Acme
                        // (42)".
                        if (startVal.Length == 0 && startValue.Length != 0)
                        {
                            long lookupID = Convert.ToInt64(startValue);
                            if (lookupID != 0)
                            {
                                startVal = relatedType.GetInstanceNameValue(Session, lookupID);
                            }
                        }
                        if (startVal.Length > 0)
                        {
                            startValue = string.Format("{0} ({1})", startVal, startValue);
                        }
                        if (endVal.Length == 0 && endValue.Length != 0)
                        {
                            long lookupID = Convert.ToInt64(endValue);
                            if (lookupID != 0)
                            {
                                endVal = relatedType.GetInstanceNameValue(Session, lookupID);
                            }
                        }
                        if (endVal.Length > 0)
                        {
                            endValue = string.Format("{0} ({1})", endVal, endValue);
                        }
                    }
                }
                else if (!String.IsNullOrEmpty(field.DataSetName))
                {
                    if (startValue.Length > 0)
                    {
                        long valueID = 0;
                        if ((field.DataType == EntityFieldType.Numeric) && Int64.TryParse(startValue, out valueID))
                        {
                            string dsVal = field.GetDataSetValue(Repository, valueID);
                            if (dsVal != null)
                            {
                                dsVal = Utility.CheckForStringTranslation(dsVal);
                                startValue = String.Format("{0} ({1})", dsVal, startValue);
                            }
                        }
                    }
                    if (endValue.Length > 0)
                    {
                        long valueID = 0;
                        if ((field.DataType == EntityFieldType.Numeric) && Int64.TryParse(endValue, out valueID))
                        {
                            string dsVal = field.GetDataSetValue(Repository, valueID);
                            if (dsVal != null)
                            {
                                dsVal = Utility.CheckForStringTranslation(dsVal);
                                endValue = String.Format("{0} ({1})", dsVal, endValue);
                            }
                        }
                    }
                }

                // One transaction number is shared by every history row in this call; it is
                // fetched on first use.
                if (txid == 0)
                {
                    txid = Repository.GetNextTransactionKey();
                }

                EntityItem historyItem = historyType.CreateItem(Session);
                historyItem.SetValue("ettransactionnum", txid);

                long historyID = Repository.GetNextHistoryKey();
                historyItem.SetValue("_useID", historyID);

                historyItem.SetValue("entitytypenum", Type.ID);
                historyItem.SetValue("etitemid", ID);
                historyItem.SetValue("etfieldname", field.Name);
                historyItem.SetValue("ettypename", Type.Name);
                historyItem.SetValue("eteventdate", dsTime);
                if (field.UsageType == EntityFieldUsageType.Text) // RelatedText
                {
                    historyItem.SetValue("etdatatype", (long)EntityFieldType.RelatedText);
                }
                else
                {
                    historyItem.SetValue("etdatatype", (long)field.DataType);
                }
                // Values longer than the history column are stored as separate text records, and
                // only the reference is kept.
                if (startValue.Length > maxTextValueLength)
                {
                    long reference = createTextValue(textReferenceType, startValue);
                    historyItem.SetValue("etstarttextnum", reference);
                }
                else
                {
                    historyItem.SetValue("etstartvalue", startValue);
                }

                if (endValue.Length > maxTextValueLength)
                {
                    long reference = createTextValue(textReferenceType, endValue);
                    historyItem.SetValue("etendtextnum", reference);
                }
                else
                {
                    historyItem.SetValue("etendvalue", endValue);
                }

                historyItem.SetValue("username", Session == null ? "(no session)" : Session.User.Name);
                OnBeforeFieldHistoryLogged(historyItem);
                historyItem.Save(eda);
            }
        }

        protected virtual void OnBeforeFieldHistoryLogged(EntityItem historyItem)
        {

        }

        
        public Dictionary<string, ChangedItem> RecentChangeHistory {get; set; }

        /// <summary>
        /// Create a collection of key/value pairs representing the changes from the current item and store them.
        /// The collection is built based on which columns have had changes since the item was initialized from the database.
        /// </summary>
        /// <param name="mode">Indicates whether the operation is a creation event or a modification event - determines whether null strings are necessary to represent the original column values when building the change list.</param>
        private Dictionary<string, ChangedItem> getEffectiveChangeList(EventLogType mode)
        {
            Dictionary<string, ChangedItem> changedList = new Dictionary<string, ChangedItem>(StringComparer.InvariantCultureIgnoreCase);

            foreach (string key in _aliasToOriginalValues.Keys)
            {
                EntityField field = Type.Fields.Find(key);
                bool relatedTextID = false;
                bool relatedTextListEntry = false;

                if (field == null)
                {
                    if (key.EndsWith(RelatedTextFieldNameSuffix))
                    {
                        field = Type.Fields.Find(key.Substring(0, key.Length - RelatedTextFieldNameSuffix.Length));
                        relatedTextListEntry = true;
                    }
                    else if (Type.ExtensionType != null)
                    {
                        // skip the '.' and typename.

                        int dot = key.IndexOf('.');
                        // Extension keys "<pk>.<field>" are matched against the extension type by
                        // the part after the first dot.
                        string fieldKey = key;
                        if (dot >= 0)
                        {
                            fieldKey = key.Substring(dot + 1);
                        }
                        field = Type.ExtensionType.Fields.Find(fieldKey);
                    }
                }

                if (field != null)
                {
                    if (field.UsageType == EntityFieldUsageType.Text && !relatedTextListEntry)
                    {
                        relatedTextID = true;
                    }

                    object start = _aliasToOriginalValues[key];
                    string startValue = (start == null) ? string.Empty : start.ToString();

                    // The end value is the current value as a string. A key that is missing
                    // becomes "".
                    object end = GetStringValue(key);
                    string endValue = (end == null) ? string.Empty : end.ToString();

                    if (field.DataType != EntityFieldType.YesNo)
                    {
                        if (field.DataType != EntityFieldType.Numeric)
                        {
                            // Date values keep only the part before the first space, which drops
                            // the time so midnight-only differences are not logged.
                            if (field.DataType == EntityFieldType.Date)
                            {
                                int spacePos = startValue.IndexOf(' ');
                                if (spacePos > 0)
                                {
                                    startValue = startValue.Substring(0, spacePos);
                                }
                                spacePos = endValue.IndexOf(' ');
                                if (spacePos > 0)
                                {
                                    endValue = endValue.Substring(0, spacePos);
                                }
                            }
                        }
                    }

                    if (mode == EventLogType.NewDataObject)
                    {
                        startValue = "";
                    }
                    else if (mode == EventLogType.DataObjectDeleted)
                    {
                        endValue = "";
                    }

                    // Values that are the same as text are left out, so a field set to an equal
                    // value is not logged.
                    if (startValue != endValue)
                    {
                        changedList.Add(key, new ChangedItem(field, startValue, endValue, relatedTextID));
                    }
                }
            }
            return changedList;
        }

        private long createTextValue(EntityType historyTextType, string text)
        {
            EntityItem item = historyTextType.CreateItem(Session);
            item.SetValue("entitytext", text);
            // This saves with no data access, so Save falls back to a new EntityDataAccess and
            // does not share the caller's.
            item.Save();

            return item.ID;
        }
        #endregion

        #region Transient Value Calculations and Resolution helpers

        private void resolveAllTransientValues(List<Column> columns)
        {
            List<Column> transients = new List<Column>();
            foreach (Column column in columns)
            {
                // Fields with flag 256 are left out, so their stored values are never recomputed
                // here.
                if (column.IsTransient && (column.Field.TransientFlags & 256) == 0)
                    transients.Add(column);
            }
            List<Column> handled = new List<Column>();
            // Transients are resolved in repeated passes until every one reports resolved. A pass
            // that resolves nothing new means the fields depend on each other in a cycle, and an
            // exception is thrown instead of looping forever.
            while (handled.Count != transients.Count)
            {
                long startcount = handled.Count;

                foreach (Column column in transients)
                {
                    if (!handled.Contains(column))
                    {
                        string dataName = column.DataAddress;
                        bool resolved = false;

                        object value = generateTransientValue(column.Field, ref resolved);
                        // The value is written even when it is unresolved, so a later pass, or
                        // another transient that reads it, sees the partial value until it is
                        // replaced.
                        _aliasToValues[dataName] = value;

                        if (resolved)
                        {
                            handled.Add(column);
                        }
                    }
                }

                if (startcount == handled.Count)
                    throw new Exception("Circular reference found while resolving computed values for type " + this.Type.Name);
            }
        }

        private void resolveTransientsForUpdate()
        {
            List<EntityField> transients = new List<EntityField>();

            foreach (EntityField field in Type.Fields)
            {
                if (field.IsTransient && (field.TransientFlags & 256) == 0)
                    transients.Add(field);
            }

            List<EntityField> handled = new List<EntityField>();
            // This works like resolveAllTransientValues, except that values go through SetValue.
            // On saved items that records originals, and for writable bitmap transients it pushes
            // the value back into the source field.
            while (handled.Count != transients.Count)
            {
                long startcount = handled.Count;

                foreach (EntityField field in transients)
                {
                    if (!handled.Contains(field))
                    {
                        string dataName = field.ColumnName;
                        bool resolved = false;
                        object value = generateTransientValue(field, ref resolved);
                        // SetValue may call setTransientValue, which changes the underlying source
                        // field as well as the alias.
                        SetValue(dataName, value);

                        if (resolved)
                        {
                            handled.Add(field);
                        }
                    }
                }

                if (startcount == handled.Count)
                    throw new Exception("Circular reference found while resolving computed values for type " + this.Type.Name);

            }
        }

        public static object GenerateTransientValue(EntityItem item, EntityField field)
        {
            bool resolved = true;
            // Dotted manifest entries that are missing from the item are filled in from the part
            // after the first dot. For example "x.total" is copied from "total", so a calculation
            // built for a related path can run against a bare item.
            foreach (string manifest in field.TransientValueManifest)
            {
                if (item.ContainsKey(manifest) == false)
                {
                    int dot = manifest.IndexOf(".");
                    if (dot > -1)
                    {
                        string addr = manifest.Substring(dot + 1);
                        item[manifest] = item[addr];
                    }
                }
            }
            // The resolved flag is thrown away here, so callers cannot tell when an alias field
            // was left unresolved.
            return item.generateTransientValue(field, ref resolved);
        }

        private object generateTransientValue(EntityField field, ref bool resolved)
        {
            resolved = false;
            // Only the low nine bits of TransientFlags pick the computation; the value must match
            // a single case exactly, so two set bits (for example 1|2 = 3) produce null and leave
            // the field unresolved.
            Int64 temporaryParameterStorageForDiffOperations = field.TransientFlags & 511;
            switch (temporaryParameterStorageForDiffOperations)
            {
                // Flags 1, 2, 4, 8 and 16 are bitmap views over another field; the bitmap helper
                // always reports resolved, so these never hold up the resolution loop.
                case 1:
                case 2:
                case 4:
                case 8:
                case 16:
                    resolved = true;
                    return generateBitmapTransientValue(field, ref resolved);

                case 32:
                    resolved = true;
                    {
                        object cv = PerformCalculation(field, ref resolved);
                        if (field.DataType == EntityFieldType.Numeric)
                            return double.IsNaN((double)cv) ? 0L : System.Convert.ToInt64(cv);
                        if (field.DataType == EntityFieldType.YesNo)
                            return (bool)cv ? 1 : 0;
                        return cv;
                    }

                case 64:
                    resolved = true;
                    return PerformConcatenation(field, ref resolved);

                //This mechanism can be used to "include" a field in the data address path WITHOUT actually "including it".
                //This avoids address conflicts caused sometimes by the attribute
                case 128:
                    // Alias fields are the only kind that can stay unresolved for a pass; that is
                    // what lets the loops in resolveAllTransientValues and
                    // resolveTransientsForUpdate run more than once.
                    return resolveAliasField(field, ref resolved);
            }
            return null;
        }

        private object resolveAliasField(EntityField field, ref bool resolved)
        {
            string source = field.SourceSpecification;
            if (_aliasToValues.ContainsKey(source))
            {
                resolved = true;
                return GetValue(field.SourceSpecification);
            }
            else
            {
                //dot is a hack - this means that this is a related field address (related fields ALWAYS come after transients in the result list!)
                if (source.IndexOf('.') == -1)
                {
                    // An unresolved plain source counts as resolved only when it is a stored
                    // field, which means it is simply absent. A transient source waits for a later
                    // pass.
                    EntityField fieldDef = Type.Fields.Find(source);

                    //If we find the source field and it has no transient flags, we're done resolving at this pass because the source field IS in the list!
                    if (fieldDef != null && fieldDef.TransientFlags == 0)
                    {
                        resolved = true;
                    }
                }
                else
                {
                    //Relateds should all be resolved at this point
                    resolved = true;
                }
            }
            return null;
        }

        private object generateBitmapTransientValue(EntityField field, ref bool resolved)
        {
            resolved = false;
            Int64 temporaryParameterStorageForDiffOperations = field.TransientFlags & 511;
            string fieldname = "";
            string source = field.SourceSpecification;
            Int64 setting = 0x00;
            Int64 bitPos = 0x00;

            //Extract the BitPos specification (optional) and get the actual field name string 
            Int32 pos = source.IndexOf('>');
            // The shift is parsed before '&' is looked for, so '>' has to come after the mask in
            // the specification.
            if (pos != -1)
            {
                bitPos = System.Convert.ToInt64(source.Substring(pos + 1));
                source = source.Substring(0, pos);
            }

            //Get the bit mask and the field name
            pos = source.IndexOf('&');
            if (pos == -1)
            {
                fieldname = source;
            }
            else
            {
                //Get the setting value
                fieldname = source.Substring(0, pos);
                setting = System.Convert.ToInt64(source.Substring(pos + 1));
            }

            //Start by extracting the field's value and converting to a numeric value!
            object value = this[fieldname];
            switch (temporaryParameterStorageForDiffOperations)
            {
                // The equals, any and all views produce the integer 1 or 0 instead of a bool.
                case 1: //Value equals the setting
                    if (System.Convert.ToInt64(value) == setting)
                    {
                        value = 1;
                    }
                    else
                    {
                        value = 0;
                    }
                    break;

                case 2: //Any of the setting bits is set
                    if ((System.Convert.ToInt64(value) & setting) != 0x00)
                    {
                        value = 1;
                    }
                    else
                    {
                        value = 0;
                    }
                    break;

                case 4: //All of the setting bits are set
                    if ((System.Convert.ToInt64(value) & setting) == setting)
                    {
                        value = 1;
                    }
                    else
                    {
                        value = 0;
                    }
                    break;

                case 8: //Masked value
                    value = System.Convert.ToInt64(value) & setting;
                    break;

                case 16: //Masked value shifted by the bit position
                    // Example: a value of 0b101100 with setting 0b001100 and bitPos 2 gives
                    // 0b001100 >> 2 = 3.
                    value = (System.Convert.ToInt64(value) & setting) >> (Int32)bitPos;
                    break;

                default:
                    break;
            }
            resolved = true;
            return value;
        }

        private object setTransientValue(EntityField field, object sourceval)
        {
            Int64 temporaryParameterStorageForDiffOperations = field.TransientFlags & 511;

            string fieldname = "";
            string source = field.SourceSpecification;
            Int64 setting = 0x00;
            Int64 bitPos = 0x00;

            //Extract the BitPos specification (optional) and get the actual field name string 
            Int32 pos = source.IndexOf('>');
            // The source specification has the form "field&mask>shift", and both parts are
            // optional. For example "flags&12>2" gives field "flags", setting 12 and bitPos 2.
            if (pos != -1)
            {
                bitPos = System.Convert.ToInt64(source.Substring(pos + 1));
                source = source.Substring(0, pos);
            }

            bool isNumericFieldType = (field.DataType == EntityFieldType.Numeric);

            //Get the bit mask and the field name
            pos = source.IndexOf('&');
            if (pos == -1)
            {
                fieldname = source;
            }
            else
            {
                //Get the setting value
                fieldname = source.Substring(0, pos);
                setting = System.Convert.ToInt64(source.Substring(pos + 1));
            }

            //Start by extracting the field's value and converting to a numeric value!
            object value = this[fieldname];
            switch (temporaryParameterStorageForDiffOperations)
            {
                // Writing 0 clears the source only if it currently equals the setting, so another
                // value already stored there is kept. Writing a nonzero value stores the setting.
                case 1: //Value equals the setting
                    {
                        long currentValue = System.Convert.ToInt64(value);
                        if (System.Convert.ToInt64(sourceval) == 0)
                        {
                            if (currentValue == setting)
                            {
                                value = 0;
                            }
                        }
                        else
                        {
                            value = setting;
                        }
                    }
                    break;

                case 4: //Set or clear the setting bits
                    if (System.Convert.ToInt64(sourceval) == 0)
                    {
                        // Written values become ulong here. Readers such as GetLongValue convert
                        // them back with Convert.ToInt64.
                        value = (ulong)(System.Convert.ToUInt64(value) & (ulong)~setting);
                    }
                    else
                    {
                        value = System.Convert.ToUInt64(value) | (ulong)setting;
                    }
                    break;

                case 8: //Masked value
                    if (isNumericFieldType)
                    {
                        ulong newVal = System.Convert.ToUInt64(sourceval);
                        // Numeric masked fields take the new value as already positioned bits: for
                        // a value of 0b1111 with mask 0b0110 and new value 0b0010, the result is
                        // 0b1011. The new value is ORed in without masking, so bits outside the
                        // mask in it also get set.
                        value = (ulong)(System.Convert.ToUInt64(value) & (ulong)~setting) | newVal;
                    }
                    else
                    {
                        if (System.Convert.ToInt64(sourceval) == 0)
                        {
                            value = (ulong)(System.Convert.ToUInt64(value) & (ulong)~setting);
                        }
                        else
                        {
                            value = System.Convert.ToUInt64(value) | (ulong)setting;
                        }
                    }
                    break;

                case 16: //Masked value shifted by the bit position
                    // Example: a value of 0xFF with setting 0x0C, bitPos 2 and source value 1
                    // gives (0xFF & ~0x0C) | (1 << 2) = 0xF7.
                    value = ((ulong)(System.Convert.ToUInt64(value) & (ulong)~setting)) | ((ulong)System.Convert.ToUInt64(sourceval) << (Int32)bitPos);
                    break;
            }
            // The original source value is saved before it is overwritten, so change history shows
            // the real stored field changing and not only the alias.
            this.saveOriginalFieldValue(fieldname);
            _aliasToValues[fieldname] = value;
            return value;
        }

        private object PerformCalculation(EntityField field, ref bool resolved)
        {
            resolved = false;

            List<object> evalStack = field.TransientValueManifest;
            if (evalStack == null)
            {
                return 0d;
            }

            Stack<object> sv = new Stack<object>();

            // The manifest is in postfix (RPN) order. Chars are operators, strings are field names
            // or "~" macros, and longs or doubles are literals. For example [a, b, '+', 2L, '*']
            // gives (a+b)*2.
            foreach (object ztoken in evalStack)
            {
                if (ztoken is char)
                {
                    char token = (char)ztoken;
                    // '!' is the only unary operator. Every other operator pops two values, the
                    // right operand first.
                    if (token == '!')
                    {
                        bool bl = System.Convert.ToBoolean(sv.Pop());
                        sv.Push(!bl);
                        continue;
                    }

                    object end = sv.Pop();
                    object start = sv.Pop();
                    object r = 0d;
                    switch (token)
                    {
                        case '+':
                            if (start is DateTime)
                            {
                                if (end is DateTime)
                                {
                                    throw new Exception("Can't add 2 dates while calculating value for " + Type.Name + "." + field.ColumnName + "; results are undefined");
                                }
                                // A date plus a number adds whole days. The number is rounded by
                                // Convert.ToInt64, so fractional days are not kept.
                                r = ((DateTime)start).AddDays(System.Convert.ToInt64(end));
                            }
                            else
                            {
                                // The non-date branch casts straight to double, so a bool result
                                // from an earlier comparison used here throws
                                // InvalidCastException.
                                r = (double)start + (double)end;
                            }
                            break;
                        case '-':
                            if (start is DateTime)
                            {
                                if (end is DateTime)
                                {
                                    // Date minus date gives whole days as a double. The time of
                                    // day is dropped through TimeSpan.Days, so 1.9 days gives 1.
                                    r = (double)((DateTime)start - (DateTime)end).Days;
                                }
                                else
                                {
                                    r = ((DateTime)start).AddDays(0 - System.Convert.ToInt64(end));
                                }
                            }
                            else
                            {
                                r = (double)start - (double)end;
                            }
                            break;

                        case '/':
                            // Dividing by zero throws instead of producing Infinity. NaN can still
                            // reach the caller in other ways, for example through an operand that
                            // converts to NaN.
                            if ((double)end == 0)
                            {
                                throw new Exception("Divide by zero detected while calculating value for " + Type.Name + "." + field.ColumnName);
                            }
                            r = (double)start / (double)end;
                            break;
                        case '*':
                            r = (double)start * (double)end;
                            break;
                        case '=':
                            if (start is DateTime)
                            {
                                if (!(end is DateTime))
                                {
                                    throw new Exception("Can't compare a date to a non-date while calculating value for " + Type.Name + "." + field.ColumnName + "; results are undefined");
                                }
                                r = (DateTime)start == (DateTime)end;
                            }
                            else
                            {
                                r = (double)start == (double)end;
                            }
                            break;
                        case '>':
                            if (start is DateTime)
                            {
                                if (!(end is DateTime))
                                {
                                    throw new Exception("Can't compare a date to a non-date while calculating value for " + Type.Name + "." + field.ColumnName + "; results are undefined");
                                }
                                r = (DateTime)start > (DateTime)end;
                            }
                            else
                            {
                                r = (double)start > (double)end;
                            }
                            break;
                        case '<':
                            if (start is DateTime)
                            {
                                if (!(end is DateTime))
                                {
                                    throw new Exception("Can't compare a date to a non-date while calculating value for " + Type.Name + "." + field.ColumnName + "; results are undefined");
                                }
                                r = (DateTime)start < (DateTime)end;
                            }
                            else
                            {
                                r = (double)start < (double)end;
                            }
                            break;
                        case '|':
                            // '|' and '&' act as logical operators when the left operand is bool.
                            // Otherwise they are bitwise on Int64 values, and the result is stored
                            // back as a double.
                            if (start is bool)
                            {
                                r = (bool)start || (bool)end;
                            }
                            else
                            {
                                r = System.Convert.ToDouble(System.Convert.ToInt64(start) | System.Convert.ToInt64(end));
                            }
                            break;
                        case '&':
                            if (start is bool)
                            {
                                r = (bool)start && (bool)end;
                            }
                            else
                            {
                                r = System.Convert.ToDouble(System.Convert.ToInt64(start) & System.Convert.ToInt64(end));
                            }
                            break;
                    }
                    sv.Push(r);
                }
                else if (ztoken is string)
                {
                    object val = null;
                    string s = (string)ztoken;
                    if (s[0] == '~')
                    {
                        val = Utility.ResolveMacros(Session, field.DataType, ztoken);
                    }
                    else
                    {
                        val = GetValue(s);
                    }
                    // Every non-date operand becomes a double. A null field value converts to 0,
                    // and a non-numeric string throws FormatException.
                    if ((val is DateTime) == false)
                    {
                        val = System.Convert.ToDouble(val);
                    }
                    sv.Push(val);
                }
                else if (ztoken is long)
                {
                    sv.Push(System.Convert.ToDouble(ztoken));
                }
                else if (ztoken is double)
                {
                    sv.Push(System.Convert.ToDouble(ztoken));
                }
            }

            // A well-formed expression leaves exactly one value. Any other count means the
            // manifest is malformed.
            if (sv.Count != 1)
            {
                throw new Exception(string.Format("Calculation stack invalid - {0} items left in stack", sv.Count));
            }

            resolved = true;
            return sv.Pop();
        }

        private object PerformConcatenation(EntityField field, ref bool resolved)
        {
            resolved = false;

            List<object> evalStack = field.TransientValueManifest;
            if (evalStack == null)
            {
                return (object)null;
            }

            // The capacity is only a pre-size hint, based on the token text lengths.
            StringBuilder sb = new StringBuilder(evalStack.Sum(s => s.ToString().Length));
            // Every manifest entry must be a string, because the foreach cast throws otherwise. An
            // empty string token also throws at token[0].
            foreach (string token in evalStack)
            {
                // Quoted tokens are literals. The first and last characters are dropped, so
                // "\"-\"" adds "-".
                if (token[0] == '"')
                {
                    sb.Append(token.Substring(1, (token.Length - 2)));
                }
                else
                {
                    string val = null;
                    if (token[0] == '~')
                    {
                        val = Utility.ResolveMacros(Session, field.DataType, token).ToString();
                    }
                    else
                    {
                        // Missing or null fields add an empty string, because GetStringValue
                        // returns "" for them.
                        val = GetStringValue(token);
                    }
                    sb.Append(val);
                }
            }

            resolved = true;
            return sb.ToString();
        }
        #endregion
        #region Related Collection Support

        internal void resolveRelatedCollectionList(string collectionsList)
        {
            // Entries are separated by ';'. Entries starting with '@' are inline definitions,
            // named by the text between '@' and ':'. The whole entry string is still used as the
            // cache key.
            if (collectionsList != null && collectionsList.Length > 0)
            {
                string[] collections = collectionsList.Split(';');
                foreach (string item in collections)
                {
                    string nameLookup = item;
                    Query query = null;
                    if (item[0] == '@')
                    {
                        query = Repository.CreateQueryFromInlineDefinition(Session, item);
                        int atpos = nameLookup.IndexOf(':');
                        if (atpos > 1)
                        {
                            nameLookup = nameLookup.Substring(1, (atpos - 1));
                        }
                    }
                    else
                    {
                        query = Repository.CreateQuery(Session, item);
                    }
                    query.ConstrainToParentItem(Type.ID, ID);
                    EntityItemList eil = query.Execute(null).ToItemList();
                    // Add throws when the same entry is resolved twice.
                    RelatedCollections.Add(item, eil);
                }
            }
        }

        #endregion

        #region Related Items by Relation Key - Other Side

        public EntityItemList GetAssociatedItems(EntityType associationType, EntityType desiredItemType = null, ISession session = null)
        {
            if (session == null)
                session = Session; //this is a bit fragile

            EntityItem baseItem = this;
            TypeRepository repos = TypeRepository.GetRepository(session);
            EntityField baseItemKey = null;
            EntityField desiredItemKey = null;

            // The first field that points back at this type is the near key. The far key is either
            // the field that matches desiredItemType or, if none was given, the first other
            // related field.
            foreach (EntityField field in associationType.Fields)
            {
                if (field.RelatedTypeID == baseItem.Type.ID)
                {
                    baseItemKey = field;
                }
                else if (desiredItemType != null && field.RelatedTypeID == desiredItemType.ID)
                {
                    desiredItemKey = field;
                }
                else if (desiredItemType == null && field.RelatedTypeID != 0)
                {
                    desiredItemKey = field; //pick the first one you find ...
                    desiredItemType = repos.GetType(field.RelatedTypeID);
                }

                if (baseItemKey != null && desiredItemKey != null)
                {
                    break;
                }
            }
            if (baseItemKey == null || desiredItemKey == null)
            {
                throw new Exception("Association keys could not both be auto-identified");
            }

            // The far type must have a name field; the name column is added so each result has a
            // readable name.
            string addition = string.Format("{0}.{1}", desiredItemKey.ColumnName, desiredItemType.NameField.ColumnName);
            Query q = repos.CreateQuery(session, associationType);
            q.DesiredResultType = desiredItemType;
            q.AddAllRelatedColumns(desiredItemKey.ColumnName);
            q.AddColumn(addition);
            q.AddConstraint(baseItemKey.ColumnName, baseItem.ID);
            return q.Execute().ToItemList();
        }
        #endregion

        internal void FixupExtendedFieldNames()
        {
        }
    }
}
