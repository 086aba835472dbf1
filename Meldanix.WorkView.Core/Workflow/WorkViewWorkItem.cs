/*
 * Wraps one WorkView object as a workflow work item, keeping its row data in a property collection
 * whose indexer and ContainsKey upper-case every key. The factory builds it either from a class ID
 * and object ID, or from one database row (an IDataReader or an IDisposableResults). A row build
 * copies every column, decrypts mapped encrypted attributes, derives ID and root class ID from
 * known columns, and lets the legacy layer finish loading when the row's queue exists. ID,
 * ClassID, BaseClassID and ActualClassID read and write fixed keys in that collection, so columns
 * and properties share storage. The backing object, name, attribute map and identification strings
 * are loaded lazily on first use and then cached.
 */
using System;
using Guard = Meldanix.Common.Guard;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Workflow;
using Meldanix.Workflow;
using System.Data;
using Meldanix.Common.Core;
using Meldanix.Data;
using Meldanix.Core;
using Meldanix.Logging;
using Meldanix.WorkView.Services;
/*
 * Meldanix.WorkView.Core.WorkViewWorkItem
 * This class isn't intended to be a perfect Work Item implementation.  It should be thought of as a gateway to something
 * Unity can understand.
 */
namespace Meldanix.WorkView.Core.Workflow
{
    /// <summary>
    /// PropertyCollection derives from Hashtable, so reading a key that was never set yields null,
    /// and Convert.ToInt64(null) gives 0; the numeric ID properties therefore read 0 until a column
    /// or setter fills their key.
    /// </summary>
    public class WorkViewWorkItem : System.Data.PropertyCollection, IWorkItem, IWorkViewWorkItem
    {
        private ISession _session = null;
        /// <summary>
        /// Cached name: null means not yet resolved. Name stores string.Empty when nothing can be
        /// found, so the lookup runs at most once until RefreshName clears it.
        /// </summary>
        private string _name = null;

        /// <summary>
        /// Built on first read and kept; later changes to ID, ClassID or Name do not rebuild them.
        /// </summary>
        private string _idLongString;
        private string _idShortString;

        /// <summary>
        /// Held as passed to the constructor and returned unchanged by DisplayItems; may be null.
        /// </summary>
        private IEnumerable<IWorkItemDisplayItem> _displayItems;

        /// <summary>
        /// Assigned by setLoggingState in every constructor; LoggingLevel and all log calls go
        /// through it.
        /// </summary>
        private Meldanix.WorkView.Fake.ISessionDiagnosticsHelper LoggingHelper = null;

        private readonly IProviderAccess _providerAccess;
        private readonly ILegacyWorkView _legacyWorkView;
        private readonly IWorkflowProviderAccess _workflowProviderAccess;
        private readonly IWorkflowUtility _workflowUtility;

        private long LoggingLevel { get { return LoggingHelper.LoggingLevel; } }

        /// <summary>
        /// Each constructor calls this before its first logging-level check, because LoggingLevel
        /// reads through the helper.
        /// </summary>
        private void setLoggingState()
        {
            LoggingHelper = _legacyWorkView.GetSessionDiagnosticsHelper(_session, Meldanix.WorkView.Fake.SessionLoggingType.WorkFlow);
        }

        /// <summary>
        /// Builds an item with no row data, so Name, Object and attributes all load later through
        /// the providers. ClassID and BaseClassID hold the root class of classID while
        /// ActualClassID keeps classID itself; for example, classID 12 with root 5 gives ClassID 5,
        /// BaseClassID 5 and ActualClassID 12.
        /// </summary>
        internal WorkViewWorkItem(ISession session, long classID, long objectID,
            IProviderAccess providerAccess, IWorkflowProviderAccess workflowProviderAccess,
            ILegacyWorkView legacyWorkView, IWorkflowUtility workflowUtility)
        {
            _session = session;
            this._legacyWorkView = legacyWorkView;
            this._providerAccess = providerAccess;
            _workflowProviderAccess = workflowProviderAccess;
            _workflowUtility = workflowUtility;
            ClassID = _workflowUtility.GetRootClassID(session, classID);
            BaseClassID = ClassID;
            ActualClassID = classID;
            ID = objectID;
            setLoggingState();
        }

        /// <summary>
        /// Delegates to the full reader constructor with no display items and no assignment
        /// retrieval.
        /// </summary>
        internal WorkViewWorkItem(ISession session, IDataReader reader,
            Dictionary<string, IAttribute> mapOfEncryptedAttributes,
            IProviderAccess providerAccess, IWorkflowProviderAccess workflowProviderAccess,
            ILegacyWorkView legacyWorkView, IWorkflowUtility workflowUtility,
            IAttributeEncryptionService attributeEncryptionService) :
            this(session, reader, null, false, mapOfEncryptedAttributes,
                providerAccess, workflowProviderAccess, legacyWorkView, workflowUtility, attributeEncryptionService)
        {
        }

        /// <summary>
        /// Delegates to the full results constructor with no display items and no assignment
        /// retrieval.
        /// </summary>
        internal WorkViewWorkItem(ISession session, IDisposableResults result,
            Dictionary<string, IAttribute> mapOfEncryptedAttributes,
            IProviderAccess providerAccess, IWorkflowProviderAccess workflowProviderAccess,
            ILegacyWorkView legacyWorkView, IWorkflowUtility workflowUtility,
            IAttributeEncryptionService attributeEncryptionService) :
            this(session, result, null, false, mapOfEncryptedAttributes,
                providerAccess, workflowProviderAccess, legacyWorkView, workflowUtility, attributeEncryptionService)
        {
        }

        /// <summary>
        /// Loads the item from the reader's current row in a fixed order. Columns are copied first,
        /// then encrypted values are decrypted, then ID, name and root ClassID are derived. Next
        /// the queue is looked up for legacy post-load, and display items are filled last. Each
        /// later step reads values the earlier steps stored.
        /// </summary>
        internal WorkViewWorkItem(ISession session, IDataReader reader,
            IEnumerable<IWorkItemDisplayItem> displayitems, bool retrieveassignments,
            Dictionary<string, IAttribute> mapOfEncryptedAttributes,
            IProviderAccess providerAccess, IWorkflowProviderAccess workflowProviderAccess,
            ILegacyWorkView legacyWorkView, IWorkflowUtility workflowUtility,
            IAttributeEncryptionService attributeEncryptionService)
        {
            // The session is required because DataSourceName, the diagnostics helper and the
            // display-item initialisation all use it.
            Guard.VerifyArgumentNotNull(session, "Session");

            _session = session;
            this._legacyWorkView = legacyWorkView;
            this._providerAccess = providerAccess;
            _workflowProviderAccess = workflowProviderAccess;
            _workflowUtility = workflowUtility;
            setLoggingState();
            // With a null reader only the dependencies are set; ID and ClassID stay 0, so
            // BaseClassID also ends as 0.
            if (reader != null)
            {
                // The message is built inside a lambda, so the column read and caller lookups run
                // only if the helper writes the entry.
                if (LoggingLevel >= (long) WorkflowLoggingLevels.Debug)
                {
                    // The id column is taken from objectid, with contentnum as the fallback when
                    // GetOrdinal throws for a missing objectid column.
                    int ixID = 0;
                    try
                    {
                        ixID = reader.GetOrdinal("objectid");
                    }
                    catch (Exception ex)
                    {
                        ixID = reader.GetOrdinal("contentnum");
                    }
                    LoggingHelper.WriteToLog(
                        (long) WorkflowLoggingLevels.Debug,
                        () =>
                        String.Format("Creating WorkviewWorkItem #{0} from dbreader (from {1} then {2}\r\n   {3}\r\n{4})", new object[]
                           {
                              reader.GetValue(ixID).ToString(),
                              WorkViewUtility.GetCallerInfo(3),
                              WorkViewUtility.GetCallerInfo(4),
                              WorkViewUtility.GetCallerInfo(5),
                              WorkViewUtility.GetCallerInfo(6)
                           }
                        ));
                }

                // Every column is stored under its upper-cased name, and string values are
                // trimmed, so "ABC  " is kept as "ABC". If two columns share a name, the later one
                // overwrites the earlier.
                int m = reader.FieldCount;
                TraceLogWriter.Write(String.Format("Fields {0}", m));
                for (int ix = 0; ix < m; ix++)
                {
                    String columnname = reader.GetName(ix);
                    object val = reader.GetValue(ix);
                    if (val is string) val = (val as string).Trim();
                    TraceLogWriter.Write(String.Format("i {0} Name {1} value {2}", ix, columnname, val));
                    this[columnname] = val;
                }
                // Each mapped key whose stored value is non-null is replaced by the decrypted form
                // of its string value. Keys absent from the row read null and are skipped. A
                // DBNull value is not null, so it is passed on as its empty string form.
                if (mapOfEncryptedAttributes != null)
                {
                    var keys = mapOfEncryptedAttributes.Keys;
                    foreach (var key in keys)
                    {
                        var value = this[key];
                        if (value != null)
                        {
                            var attribute = mapOfEncryptedAttributes[key];
                            // Overrides existing value with decrypted value
                            this[key] = attributeEncryptionService.
                                DecryptAttributeValue(attribute, value.ToString());
                        }
                    }

                }
                
                // The ID setter writes CONTENTNUM, so both branches leave the id under that key; a
                // row with objectid 42 and no contentnum ends with CONTENTNUM = 42.
                ID = this.ContainsKey("contentnum") ? Convert.ToInt64(this["contentnum"]) : Convert.ToInt64(this["objectid"]);
                // Pre-seeds the name cache, so Name needs no object load when this column is
                // present.
                if (this.ContainsKey("rmobjectname")) this._name = this["rmobjectname"].ToString();

                // The row's class is reduced to its root class. Because ActualClassID reads the
                // CLASSID key, a classid column in the row also becomes ActualClassID unchanged.
                ClassID =
                   _workflowUtility.GetRootClassID(session, this.ContainsKey("contentclassnum")
                                                        ? Convert.ToInt64(this["contentclassnum"])
                                                        : Convert.ToInt64(this["classid"]));

                // A row without statenum reads null here, which converts to queue ID 0.
                IQueue curqueue =
                   _workflowProviderAccess.QueueProvider.GetQueue(_session.DataSourceName,
                                                                  Convert.ToInt64(this["statenum"]));

                // Legacy post-load runs only when the queue exists; it receives the reader itself
                // and the assignment flag.
                if (curqueue != null)
                {
                    legacyWorkView.WorkViewWorkItem_WorkItemResultsUtils_PostLoad(_session, this, reader, curqueue,
                                                             retrieveassignments);
                }

                // Each item is cast to DocumentDisplayItem by the foreach, which throws
                // InvalidCastException for any other type. The branches are tried in order:
                // attribute-value items read the raw reader column at their index; other items use
                // their WorkView column if the row has it; then the Name token; then the Date
                // token from transdate. Items matching none are left as they were.
                if (displayitems != null && displayitems.HasItems())
                {
                    TraceLogWriter.Write(String.Format("Got {0} displayItems", displayitems.Count()));
                    foreach (Meldanix.Core.DocumentDisplayItem item in displayitems)
                    {
                        TraceLogWriter.Write(String.Format("Item {0} Index {1} Display {2}", item.TokenValue, item.DisplayIndex, item.Display));
                        if (item.TokenValue == DisplayItemAttribute.AttributeValue)
                        {
                            // Out-of-range indexes are skipped silently; with FieldCount 8, index
                            // 8 is ignored.
                            if ((item.Index >= 0) && (item.Index < reader.FieldCount))
                            {
                                object val = reader.GetValue(item.Index.CastToInt32());
                                item.InitializeFromValue((Meldanix.Core.Session) _session, val);
                            }
                        }
                        else if (item.WVDataColumnName.IsNotNullOrEmpty() && this.ContainsKey(item.WVDataColumnName))
                        {
                            object val = this[item.WVDataColumnName];
                            item.InitializeFromValue((Meldanix.Core.Session) _session, val);
                        }
                        else if (item.TokenValue == DisplayItemAttribute.Name)
                        {
                            // Reading Name here can trigger the lazy name lookup and, through it,
                            // an object load.
                            item.InitializeFromValue((Meldanix.Core.Session) _session, Name);
                        }
                        else if (item.TokenValue == DisplayItemAttribute.Date && ContainsKey("transdate"))
                        {
                            System.DateTime val = Convert.ToDateTime(this["transdate"]);
                            item.InitializeFromValue((Meldanix.Core.Session) _session, val);
                        }
                    }
                }

            }
            // Set after ClassID has been derived so both hold the same root class ID.
            BaseClassID = ClassID;
            _displayItems = displayitems;
        }

        /// <summary>
        /// Mirrors the reader constructor for IDisposableResults, with three differences. The id
        /// column is located by a case-insensitive name scan, values are read through DataRecord,
        /// and ID comes only from objectid. Its display-item loop also has no WorkView column
        /// branch.
        /// </summary>
        internal WorkViewWorkItem(ISession session, IDisposableResults result,
            IEnumerable<IWorkItemDisplayItem> displayitems, bool retrieveassignments,
            Dictionary<string, IAttribute> mapOfEncryptedAttributes,
            IProviderAccess providerAccess, IWorkflowProviderAccess workflowProviderAccess,
            ILegacyWorkView legacyWorkView, IWorkflowUtility workflowUtility,
            IAttributeEncryptionService attributeEncryptionService)
        {
            Guard.VerifyArgumentNotNull(session, "Session");

            _session = session;
            this._legacyWorkView = legacyWorkView;
            this._providerAccess = providerAccess;
            _workflowProviderAccess = workflowProviderAccess;
            _workflowUtility = workflowUtility;
            setLoggingState();
            if (result != null)
            {
                if (LoggingLevel >= (long) WorkflowLoggingLevels.Debug)
                {
                    // First throws InvalidOperationException when no column name matches, ignoring
                    // case.
                    Func<string, int> getOrdinal = name => Enumerable.Range(0, result.FieldCount).First(i => string.Equals(result.GetName(i), name, StringComparison.OrdinalIgnoreCase));
                    int ixID = 0;
                    try
                    {
                        ixID = getOrdinal("objectid");
                    }
                    catch (Exception ex)
                    {
                        ixID = getOrdinal("objectid");
                    }
                    LoggingHelper.WriteToLog(
                        (long) WorkflowLoggingLevels.Debug,
                        () =>
                        String.Format("Creating WorkviewWorkItem #{0} from dbreader (from {1} then {2}\r\n   {3}\r\n{4})", new object[]
                           {
                              result.DataRecord.GetValue(ixID).ToString(),
                              WorkViewUtility.GetCallerInfo(3),
                              WorkViewUtility.GetCallerInfo(4),
                              WorkViewUtility.GetCallerInfo(5),
                              WorkViewUtility.GetCallerInfo(6)
                           }
                        ));
                }
                // The count is held as a long while the loop index is an int.
                long fieldCount = result.FieldCount;
                TraceLogWriter.Write(String.Format("Fields {0}", fieldCount));
                for (int ix = 0; ix < fieldCount; ix++)
                {
                    String columnname = result.GetName(ix);
                    object val = result.DataRecord.GetValue(ix);
                    if (val is string) val = (val as string).Trim();
                    TraceLogWriter.Write(String.Format("i {0} Name {1} value {2}", ix, columnname, val));
                    this[columnname] = val;
                }
                if (mapOfEncryptedAttributes != null)
                {
                    var keys = mapOfEncryptedAttributes.Keys;
                    foreach (var key in keys)
                    {
                        var value = this[key];
                        if (value != null)
                        {
                            var attribute = mapOfEncryptedAttributes[key];
                            // Overrides existing value with decrypted value
                            this[key] = attributeEncryptionService.
                                DecryptAttributeValue(attribute, value.ToString());
                        }
                    }
                    
                }

                // ID is taken from objectid alone here and written to the CONTENTNUM key by the
                // setter.
                ID = Convert.ToInt64(this["objectid"]);
                if (this.ContainsKey("rmobjectname")) this._name = this["rmobjectname"].ToString();

                ClassID =
                   _workflowUtility.GetRootClassID(session, this.ContainsKey("contentclassnum")
                                                        ? Convert.ToInt64(this["contentclassnum"])
                                                        : Convert.ToInt64(this["classid"]));

                IQueue curqueue =
                   _workflowProviderAccess.QueueProvider.GetQueue(_session.DataSourceName,
                                                                  Convert.ToInt64(this["statenum"]));

                if (curqueue != null)
                {
                    legacyWorkView.WorkViewWorkItem_WorkItemResultsUtils_PostLoad(_session, this, result, curqueue,
                                                             retrieveassignments);
                }

                if (displayitems != null && displayitems.HasItems())
                {
                    TraceLogWriter.Write(String.Format("Got {0} displayItems", displayitems.Count()));
                    foreach (Meldanix.Core.DocumentDisplayItem item in displayitems)
                    {
                        TraceLogWriter.Write(String.Format("Item {0} Index {1} Display {2}", item.TokenValue, item.DisplayIndex, item.Display));
                        if (item.TokenValue == DisplayItemAttribute.AttributeValue)
                        {
                            // Same bounds check as the reader path, against result.FieldCount.
                            if ((item.Index >= 0) && (item.Index < result.FieldCount))
                            {
                                object val = result.DataRecord.GetValue(item.Index.CastToInt32());
                                item.InitializeFromValue((Meldanix.Core.Session) _session, val);
                            }
                        }
                        else if (item.TokenValue == DisplayItemAttribute.Name)
                        {
                            item.InitializeFromValue((Meldanix.Core.Session) _session, Name);
                        }
                        else if (item.TokenValue == DisplayItemAttribute.Date && ContainsKey("transdate"))
                        {
                            System.DateTime val = Convert.ToDateTime(this["transdate"]);
                            item.InitializeFromValue((Meldanix.Core.Session) _session, val);
                        }
                    }
                }

            }
            BaseClassID = ClassID;
            _displayItems = displayitems;
        }
        /// <summary>
        /// Cached backing object; null means the next Object read or resolveObject call loads it
        /// again.
        /// </summary>
        private IObject _object;
        /// <summary>
        /// One-shot flag set by Name so resolveObject's next call writes no log line; resolveObject
        /// clears it before returning.
        /// </summary>
        private bool _skip;
        /// <summary>
        /// Lazily loads and caches the object. Assigning null here, or calling Refresh, makes the
        /// next read load it again.
        /// </summary>
        public IObject Object
        {
            get
            {
                if (_object == null)
                {
                    _object = resolveObject();
                }

                return _object;
            }
            set { _object = value; }
        }

        public bool IsNewObject { get; set; }

        public bool ContextIsEvent { get; set; }

        public object EventParameterObject { get; set; }

        public EventType ExecutingEvent { get; set; }

        public string CompositeKey { get; private set; }

        /// <summary>
        /// This propert is the source data object that a caller of search provided 
        /// during the search pipeline.  This is NOT used by the 'Provider' level
        /// of the legacy engine, it is used by the REST api at the Service level.
        /// The service level NEEDS the GenericDataObject which holds the logic.
        /// </summary>
        public Meldanix.Data.Legacy.GenericDataObject ResultDataObject { get; private set; }

        /// <summary>
        /// Sets both values together, so CompositeKey and ResultDataObject always come from the
        /// same call.
        /// </summary>
        public void SetCompositeKeyContext(String compositeKey, Meldanix.Data.Legacy.GenericDataObject gdo)
        {
            ResultDataObject = gdo;
            CompositeKey = compositeKey;
        }

        /// <summary>
        /// Returns the cached object if present; otherwise loads it by class and ID, or by ID
        /// alone. When ClassID is 0 and ID is 0, nothing is loaded and null is returned.
        /// </summary>
        private IObject resolveObject()
        {
            if (_object == null)
            {
                if (!_skip)
                {
                    if (LoggingHelper != null)
                        LoggingHelper.WriteToLog(
                            (long) WorkflowLoggingLevels.Information,
                            () =>
                            "Resolving Object for WorkItem");
                }

                IClass cls = null;
                long tmp = ClassID;

                // A non-zero ClassID loads its class. If that class has any extension classes, tmp
                // is cleared so the object is fetched by ID alone. For example, ClassID 5 with an
                // extension class 12 calls GetObject(session, ID, flags) instead of passing class
                // 5.
                if (tmp != 0)
                {
                    cls =
                       _providerAccess.ClassProvider.FromID(_session.DataSourceName, tmp);

                    if (cls.GetExtensionClasses(_session).Count > 0)
                    {
                        tmp = 0;
                    }
                }

                if (tmp == 0)
                {
                    if (ID != 0)
                    {
                        // RightSelect is requested on both lookup paths; AccessPermitted treats a
                        // null result as no access.
                        _object =
                           _providerAccess.ObjectProvider.GetObject(_session, ID,
                                                                    GetObjectFlags.RightSelect);
                    }
                    else
                    {
                        _object = null;
                    }
                }
                else
                {
                    _object =
                       _providerAccess.ObjectProvider.GetObject(_session, cls, ID, GetObjectFlags.RightSelect);
                }
                if (_object != null)
                {
                    // Only a freshly loaded object is flagged; an object assigned through the
                    // Object setter is not touched here.
                    _object.OriginatesFromWorkflow = true;
                }
            }
            else
            {
                if (!_skip)
                {
                    LoggingHelper.WriteToLog(
                        (long) WorkflowLoggingLevels.Information,
                        () => "Object for WorkItem ALREADY RESOLVED");
                }
            }
            // Cleared on every path, so only the one call following Name's request is silenced.
            _skip = false;
            return _object;
        }

        public long BaseClassID
        {
            get { return Convert.ToInt64(this["baseclassid"]); }
            set { this["baseclassid"] = value; }
        }

        /// <summary>
        /// Shares the CLASSID key with a row's classid column. The private setter is used by the
        /// ID-based constructor and by IsEquivalentItemTypeID.
        /// </summary>
        public long ActualClassID
        {
            get { return Convert.ToInt64(this["classID"]); }
            private set { this["classID"] = value; }
        }

        /// <summary>
        /// Access through IPropertyContainer goes through the same upper-casing, so both views see
        /// the same keys.
        /// </summary>
        object IPropertyContainer.this[object key]
        {
            get { return this[key.ToString().ToUpperInvariant()]; }
            set { this[key.ToString().ToUpperInvariant()] = value; }
        }

        /// <summary>
        /// Declared with new rather than override, so code holding the item as a PropertyCollection
        /// or Hashtable reference bypasses the upper-casing and can miss keys stored here.
        /// </summary>
        public new object this[object key]
        {
            get { return base[key.ToString().ToUpperInvariant()]; }
            set { base[key.ToString().ToUpperInvariant()] = value; }
        }

        /// <summary>
        /// Hides the base ContainsKey in the same way; a call through a base-typed reference
        /// compares keys without upper-casing.
        /// </summary>
        public new bool ContainsKey(object key)
        {
            return base.ContainsKey(key.ToString().ToUpperInvariant());
        }

        private Dictionary<string, string> _attributes;
        /// <summary>
        /// Built once from the object's attribute values plus every stock attribute flagged
        /// WorkFlow or LockName. Dictionary.Add throws ArgumentException if a name appears twice.
        /// Refresh does not clear this cache.
        /// </summary>
        public Dictionary<String, string> Attributes
        {
            get
            {
                if (_attributes == null)
                {
                    _attributes = new Dictionary<string, string>();
                    IObject o = resolveObject();
                    foreach (var av in o.AttributeValues)
                    {
                        _attributes.Add(av.Attribute.Name, av.Value);
                    }
                    foreach (IStockAttribute sa in _providerAccess.AttributeProvider.GetStockAttributes())
                    {
                        if (sa.GetFlag(StockAttributeFlags.WorkFlow) || sa.GetFlag(StockAttributeFlags.LockName))
                        {
                            _attributes.Add(sa.Name, o.GetAttributeValueBy(sa.Name, false));
                        }
                    }
                }

                return _attributes;
            }
        }

        /// <summary>
        /// Returns true for every lock type; the argument is not read.
        /// </summary>
        public bool IsLocked(long rawlocktype)
        {
            return true;
        }

        public string NameLocalized
        {
            get { return Name; }
        }

        /// <summary>
        /// One static comparer is shared by all instances for Equals.
        /// </summary>
        private static WorkItemComparer _comparer = new WorkItemComparer();

        public bool Equals(IWorkItem other)
        {
            return _comparer.Equals(this, other);
        }

        public WorkItemType WorkItemType
        {
            get { return WorkItemType.Document; }
        }

        /// <summary>
        /// Backed by the CONTENTNUM key; reads 0 when the key is missing.
        /// </summary>
        public long ID
        {
            get { return Convert.ToInt64(this["contentnum"]); }
            set { this["contentnum"] = value; }
        }

        /// <summary>
        /// Backed by the CONTENTCLASSNUM key; the constructors store the root class ID here.
        /// </summary>
        public long ClassID
        {
            get { return Convert.ToInt64(this["contentclassnum"]); }
            set { this["contentclassnum"] = value; }
        }

        public bool UniqueWorkItemIDRequiresClassID
        {
            get { return true; }
        }

        /// <summary>
        /// Resolves the name in order: cached value, OBJECTNAME column, then the loaded object's
        /// name. External classes skip the object load. Any unresolved result is cached as
        /// string.Empty.
        /// </summary>
        public string Name
        {
            get
            {
                if (_name == null)
                {
                    if (ContainsKey("OBJECTNAME"))
                        _name = this["OBJECTNAME"].ToString();

                    if (StringUtils.IsNullOrEmpty(_name))
                    {
                        // If the class lookup returns null, no object is loaded and the name falls
                        // through to string.Empty.
                        IClass cls = _providerAccess.ClassProvider.FromID(_session.DataSourceName, ClassID);
                        if (cls != null)
                        {
                            if (cls.IsExternal)
                            {
                                LoggingHelper.WriteToLog(
                                    (long) WorkflowLoggingLevels.Information,
                                    () =>
                                    "External Object: DB Query not required to resolve name, WorkItem NAME is empty");
                            }
                            else
                            {
                                LoggingHelper.WriteToLog(
                                    (long) WorkflowLoggingLevels.Information,
                                    () =>
                                    "Resolving Object for WorkItem NAME");
                                // Set just before resolveObject so its own log line is suppressed;
                                // this call already logged one.
                                _skip = true;

                                IObject o = resolveObject();
                                if (o != null)
                                {
                                    _name = o.Name;
                                }
                            }
                        }

                        // Caching string.Empty rather than null keeps the null check above from
                        // repeating the class and object lookups on every read.
                        if (StringUtils.IsNullOrEmpty(_name)) _name = string.Empty;
                    }
                }

                return _name;
            }
        }

        public String DecoratedNameLocalized
        {
            get { return NameLocalized; }
        }

        public long ItemTypeID
        {
            get { return ClassID; }
        }

        public string IdentificationStringLong
        {
            get
            {
                // Reads Name on first use, which may load the object; the result looks like "5/42
                // 'Invoice' (Type Document)" for ClassID 5 and ID 42.
                if (_idLongString == null)
                    _idLongString = String.Format("{0}/{1} '{2}' (Type {3})", ClassID, ID, Name, WorkItemType);
                return _idLongString;
            }
        }

        public string IdentificationStringShort
        {
            get
            {
                // Needs no name, so it never triggers an object load.
                if (_idShortString == null)
                    _idShortString = String.Format("{0}/{1} (Type {2})", ClassID, ID, WorkItemType);
                return _idShortString;
            }
        }

        /// <summary>
        /// Reads the revisionDate attribute of the loaded object. When that attribute is absent or
        /// not a date value, a fixed fallback date is returned. The setter discards its value.
        /// </summary>
        public DateTime Date
        {
            get
            {
                var att = resolveObject().GetAttributeValue("revisionDate") as AttributeValueDateTime;
                if (att != null) return att.ActualValue;

                return new DateTime(1964, 1, 1);
            }
            set { }
        }

        public DateTime InitialDate
        {
            get
            {
                // Same pattern as Date, using the createdDate attribute.
                var att = resolveObject().GetAttributeValue("createdDate") as AttributeValueDateTime;
                if (att != null) return att.ActualValue;
                return new DateTime(1964, 1, 1);
            }
        }

        public long Institution
        {
            get
            {
                // Returns 0 when the item has no session.
                if (_session != null)
                    return _session.User.InstitutionID;
                return 0;
            }
        }

        public long UserID
        {
            get { return _session.User.ID; }
        }

        public bool IsActive
        {
            get { return true; }
        }

        public bool IsAvailable
        {
            get { return true; }
        }

        public IEnumerable<IWorkItemDisplayItem> DisplayItems
        {
            get
            {
                return _displayItems;
            }
        }

        /// <summary>
        /// Checks in this order: root class ID, then actual class, then whether the configured
        /// class is extended by the actual class. A 0 ActualClassID is filled from the loaded
        /// object and cached. For example, with root 5, actual 12 and configured 10: 5 != 10 and 12
        /// != 10, then classes 12 and 10 are loaded; the result is true if 12 is in class 10's
        /// IsExtendedBy list.
        /// </summary>
        public bool IsEquivalentItemTypeID(long configuredItemTypeID)
        {
            if (this.ItemTypeID == configuredItemTypeID)
                return true;

            long workitemClassID = ActualClassID;
            if (workitemClassID == 0)
            {
                workitemClassID = resolveObject().ClassID;
                ActualClassID =  workitemClassID;
            }

            if (workitemClassID == configuredItemTypeID)
                return true;

            var objectsActualClass = _providerAccess.ClassProvider.FromID(_session.DataSourceName, workitemClassID);
            var targetClass = _providerAccess.ClassProvider.FromID(_session.DataSourceName, configuredItemTypeID);

            if (objectsActualClass != null && targetClass != null
                && targetClass.IsExtendedBy.Any(x => x.ID == objectsActualClass.ID))
                return true;

            return false;
        }

        /// <summary>
        /// Clears only the cached object; the cached name, attribute map and identification strings
        /// are kept.
        /// </summary>
        public void Refresh()
        {
            _object = null;
        }

        /// <summary>
        /// Access is permitted when the object loads for the session with select rights.
        /// </summary>
        public bool AccessPermitted(ISession session)
        {
            // Uses the item's own session, not the argument. Once the object is cached, later
            // calls do not check again until Refresh.
            return Object != null;
        }

        public bool RuntimeSecurityCheck(ISession session, bool forcecheck)
        {
            // Neither argument changes the result; it is the same as AccessPermitted.
            return AccessPermitted(session);
        }

        /// <summary>
        /// Clears the name cache and resolves it again. Returns true when the name changed; for
        /// example, "A" before and "B" after gives true.
        /// </summary>
        public bool RefreshName()
        {
            string oldName = _name;
            _name = null;
            return Name != oldName;
        }

        public void RefreshMetadata()
        {
            Refresh();
        }

        /// <summary>
        /// A WorkView object's values are stored through the object service, not through the work item.
        /// </summary>
        public void Store(ISession session, long flags, long options, bool storeMetadata, bool newItem)
        {
            throw new NotSupportedException("WorkView work items are stored through their object.");
        }

        /// <summary>
        /// A WorkView work item holds no keyword metadata of its own, so there is nothing to store.
        /// </summary>
        public bool StoreMetadata(StoreMetadataValidationOptions validationOptions = StoreMetadataValidationOptions.Default)
        {
            return false;
        }

        /// <summary>
        /// Returns the attribute's raw value, or null when the object does not load or the
        /// attribute is missing. Null is also returned when the lookup throws, because the
        /// exception is swallowed, so callers cannot tell these cases apart.
        /// </summary>
        public object GetMetadataValue(string valueName)
        {
            var o = resolveObject();
            if (o == null) return null;
            try
            {
                var av = o.GetAttributeValue(valueName);
                if (av == null) return null;
                return av.RawValue;
            }
            catch (Exception ex)
            { }

            return null;
        }
    }
}
