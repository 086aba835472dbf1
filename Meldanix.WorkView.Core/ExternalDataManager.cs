using System;
using Meldanix.Data.Legacy;
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Core.Facades;
using Meldanix.WorkView.Internal;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Core.Data;
using Meldanix.Logging;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Collects external IDs per class, fetches them in batches and keeps the fetched objects so
    /// search result rows can be filled from memory.
    /// </summary>
    internal class ExternalDataManager : IExternalDataManager
    {
        #region Private Members
        /// <summary>
        /// A class without a composite key is fetched as soon as this many distinct IDs are queued,
        /// and its queue is then dropped.
        /// </summary>
        private const long _externalObjectMaxBatchSize = 500L;
        private readonly Dictionary<IClass, HashSet<long>> _externalIDsByClass;
        private readonly ExternalObjectCache _externalObjects;
        private readonly IProviderAccess _providerAccess;
        private readonly IObjectFacade _objectFacade;
        private readonly IObjectInstanceDataAccessFactory _objectDataAccessFactory;

        private IAttributeMaskProvider AttributeMaskProvider => _providerAccess.AttributeMaskProvider;

        private IClassProvider ClassProvider => _providerAccess.ClassProvider;

        private IObjectProvider ObjectProvider => _providerAccess.ObjectProvider;

        private IObjectServicePrivate ObjectService => _objectFacade.ObjectService;
        #endregion

        #region Constructor
        public ExternalDataManager(IProviderAccess providerAccess, IObjectFacade objectFacade, IObjectInstanceDataAccessFactory objectDataAccessFactory)
        {
            Guard.VerifyArgumentNotNull(providerAccess, nameof(providerAccess));
            Guard.VerifyArgumentNotNull(objectFacade, nameof(objectFacade));
            Guard.VerifyArgumentNotNull(objectDataAccessFactory, nameof(objectDataAccessFactory));

            _providerAccess = providerAccess;
            _objectFacade = objectFacade;
            _objectDataAccessFactory = objectDataAccessFactory;
            _externalIDsByClass = new Dictionary<IClass, HashSet<long>>();
            _externalObjects = new ExternalObjectCache();
        }
        #endregion

        #region Private Helper Methods

        /// <summary>
        /// Determines the password used by a given external Class.
        /// </summary>
        /// <param name="wvClass"></param>
        /// <returns></returns>
        internal static string GetPasswordForExternalClass(IClass wvClass)
        {
            // Exposes the class's normalized ODBC password as is, without further processing.
            return wvClass.NormalizedODBCPassword;
        }
        #endregion

        #region ExternalDataManager Implementation
        /// <summary>
        /// Returns an IObject (external Object) for the specified Class and Object ID. This method
        /// will first attempt to return the Object from the object cache.  If the Object is not present
        /// there, we will perform a GetObject at used with the ID.
        /// If the Object ID is not found, we will return a null reference.
        /// It is possible for this method to return a null reference.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="wvClass"></param>
        /// <param name="objectId"></param>
        /// <returns></returns>
        private IObject getObject(Meldanix.ISession session, IClass wvClass, long objectId)
        {
            IObject obj = null;

            // Cache hits skip the provider call, so an object fetched by a batch is never fetched
            // again one by one.
            if (!_externalObjects.TryGetValue(wvClass, objectId, out obj))
            {
                obj = ObjectProvider.GetObject(session, wvClass, objectId, GetObjectFlags.IncludeListValue
                    | GetObjectFlags.GetFullTextInfo | GetObjectFlags.GetGeographyInfo);

                if (obj != null)
                {
                    // Cached objects are keyed by ID, so the ID must match the requested key or
                    // later lookups for this key would miss.
                    if (obj.ID != objectId)
                    {
                        // The external class might not return the actual key column during query.  Force
                        // the ID to be the key value so we can use it when mapping related back to the parent object.
                        obj.ID = objectId;
                    }

                    _externalObjects.Add(obj);
                }
                else
                {
                    // A missing row is logged and null is returned rather than thrown, so one
                    // broken link does not stop the whole result.
                    string errorMsg = string.Format("Missing external object: External object with ID: {0} from class {1} not found - broken link; deleted external object?", objectId, wvClass.ID);
                    ErrorViewerWriter.Write(-1, errorMsg, Microsoft.Extensions.Logging.LogLevel.Error);
                }
            }

            return obj;
        }

        /// <summary>
        /// Returns the ODBC external value of a given attribute.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="attribute"></param>
        /// <param name="relatedExtUniqueKey"></param>
        /// <returns></returns>
        public object GetExternalDataValue(Meldanix.ISession session, IAttribute attribute, long relatedExtUniqueKey)
        {
            IObject obj = getObject(session, attribute.Class, relatedExtUniqueKey);
            if (obj != null)
            {
                IAttributeValue attrVal = obj.GetAttributeValue(attribute.ID);
                if (attrVal != null)
                {
                    // Boolean text is turned into "1" and "0", whatever its case; e.g. "True"
                    // becomes "1" and "FALSE" becomes "0". Any other value is returned unchanged.
                    if (Convert.ToString(attrVal.Value).Equals("true", StringComparison.InvariantCultureIgnoreCase))
                    {
                        return "1";
                    }
                    else if (Convert.ToString(attrVal.Value).Equals("false", StringComparison.InvariantCultureIgnoreCase))
                    {
                        return "0";
                    }
                    return attrVal.Value;
                }
                // Null means either that the object was not found or that it has no value for this
                // attribute.
                return null;
            }

            return null;
        }

        /// <summary>
        /// Adds an id (of ExtUniqueColumn type) to the HashSet for Object types that are External
        /// </summary>
        public void AddID(Meldanix.ISession session, IClass wvClass, long id)
        {
            HashSet<long> hashSet = null;

            // Do we need to add one to our dictionary?
            if (!_externalIDsByClass.TryGetValue(wvClass, out hashSet))
            {
                hashSet = new HashSet<long>();
                _externalIDsByClass.Add(wvClass, hashSet);
            }

            /*
            // ODBC external class can come from ViewAttribute or other query class attributes - 
            // id may be negative => Entity.GetAttributeValue() => throws Exception since object id should be positive
            // So we use Object.GetObject() - hence should be first apply Math.Abs() to id 
            */
            bool isODBCExternalClass = wvClass.IsODBCExternal && !wvClass.HasCompositeKey;
            // For ODBC classes without a composite key the sign is dropped, e.g. -42 and 42 queue
            // the same object ID 42.
            long objId = isODBCExternalClass ? Math.Abs(id) : id;

            // The HashSet removes duplicates, so a key repeated across many rows is requested only
            // once.
            hashSet.Add(objId);

            // Retrieve data after "max batch size" has been reached.
            if (!wvClass.HasCompositeKey && hashSet.Count >= _externalObjectMaxBatchSize)
            {
                // Removing the entry after the fetch lets the next ID for this class start a new,
                // empty batch.
                retrieveExternalData(session, wvClass, hashSet);
                _externalIDsByClass.Remove(wvClass);
            }
        }

        /// <summary>
        /// Retrieves external data for all Id's added by the AddId() method.
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        public bool RetrieveExternalData(Meldanix.ISession session)
        {
            // Only one batch retrieval per class is supported by current external APIs.
            foreach (KeyValuePair<IClass, HashSet<long>> classId in _externalIDsByClass)
            {
                // Queues are not cleared after this fetch, so a second call asks again for the
                // same IDs.
                IClass wvClass = classId.Key;
                HashSet<long> idlist = classId.Value;

                retrieveExternalData(session, wvClass, idlist);
            }

            // True if the cache holds any object at all, including ones from earlier calls, not
            // only from this call.
            return _externalObjects.Count() > 0; // Returns true if retrieved any external objects.
        }

        /// <summary>
        /// Calls the Object Service to retrieve the external data.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="wvClass"></param>
        /// <param name="idlist"></param>
        /// <returns></returns>
        private bool retrieveExternalData(Meldanix.ISession session, IClass wvClass, IEnumerable<long> idlist)
        {
            IEnumerable<IObject> objectList = null;
            // An empty queue makes no service call, and the method then returns false.
            if (EnumerableUtils.HasItems(idlist))
            {
                // Check if external class id is a ODBC override class
                if (wvClass.IsODBCExternal)
                {
                    // Only a factory result of the ODBC data access type uses the direct ODBC list
                    // path; anything else falls back to the object service.
                    ExternalODBCObjectDataAccess dataAccess = _objectDataAccessFactory.CreateObjectDataAccess(wvClass) as ExternalODBCObjectDataAccess;
                    if (dataAccess != null)
                    {
                        // external data retrieval
                        objectList = dataAccess.GetODBCObjectList(session, wvClass, idlist);
                    }
                    else
                    {
                        objectList = ObjectService.GetObjectList(session, wvClass, idlist,
                                    GetObjectFlags.IncludeListValue | GetObjectFlags.GetFullTextInfo | GetObjectFlags.GetGeographyInfo);
                    }
                }
                else
                {
                    objectList = ObjectService.GetObjectList(session, wvClass, idlist,
                                        GetObjectFlags.IncludeListValue | GetObjectFlags.GetFullTextInfo | GetObjectFlags.GetGeographyInfo);
                }
                foreach (IObject wvObject in objectList)
                {
                    // Null entries in the returned list are skipped so the cache never holds a
                    // null object.
                    if (wvObject != null)
                    {
                        _externalObjects.Add(wvObject);
                    }
                }
            }

            return EnumerableUtils.HasItems(objectList);
        }

        /// <summary>
        /// Fills missing external data for a search result.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="viewAttributes"></param>
        /// <param name="filterID"></param>
        /// <param name="rdoList"></param>
        /// <param name="iStart"></param>
        /// <param name="count"></param>
        /// <remarks>
        /// In some cases, the external attribute value is not filled during the initial search - this fills
        /// those values in.
        /// </remarks>
        public void FillResultsWithMissingExternalData(Meldanix.ISession session, ICoreObjectList<IFilterViewAttribute> viewAttributes, long filterID, GenericDataObjectList rdoList, long iStart = 0, long count = long.MaxValue)
        {
            // Column info is built only on the first call, so later calls reuse the first call's
            // columns even when different view attributes are passed.
            initializeColumnInfo(viewAttributes);

            FilterDisplayColumnList displayColumnList = new FilterDisplayColumnList(session, viewAttributes, true);

            // Returns before building overrides or reading rows when no column is a related ODBC
            // external attribute.
            if (!needToPopulateExternalDataCache(_data, displayColumnList))
            {
                return;
            }

            displayColumnList.ApplyOverrides(FilterExecutionContext.Default);

            // Values are copied into rows only when the cache holds something; otherwise the rows
            // are left as they were.
            if (populateExternalDataCache(session, _data, rdoList, displayColumnList, (int)iStart, count))
            {
                addDataToEachGDO(session, rdoList, displayColumnList, iStart, count);
            }
        }

        /// <summary>
        /// Remove Attribute name from ColumnAlias for ODBC related attribute when relating to another query level
        /// ex. RM_User.User_Name = _RelatedUserType_UserNum_User_Name, since User_Name: Attribute of WVUSER => remove User_Name
        /// </summary>
        /// <param name="alias"></param>
        /// <param name="rdoList"></param>
        private string removeLastAttributeFromAliasIfRelationshipToExternalOdbcClass(string alias, GenericDataObjectList rdoList)
        {
            // Related Attribute across class levels
            if (rdoList.Count > 0)
            {
                object data; // Object is discarded, TryGetValue only returns true/false

                string longAlias = alias; // e.g., "PropsAlias_Prop_DefaultValue"
                GenericDataObject gdo = rdoList[0];
                
                // Trim alias of last part; e.g. "ColAlias_Property" -> "ColAlias"
                int lastIndex = alias.LastIndexOf('_');
                // If the alias has no underscore, LastIndexOf returns -1 and Substring throws.
                alias = alias.Substring(0, lastIndex);

                // Check if gdo contains "ColumnAlias_ColumnName" (regular external class)
                if (!gdo.TryGetValue(alias, out data))
                {
                    // Not in gdo. Try original of "ColAlias_Property"
                    alias = longAlias;

                    if (!gdo.TryGetValue(alias, out data))
                    {
                        // Still not in gdo. ODBC Override class
                        // Try removing "_" from start and replace with _$ ODBC Override class
                        // e.g., _Default_Attributes_Prop_DefaultValue -> _$Default_Attributes_Prop
                        alias = "_$" + longAlias.Substring(1);

                        if (!gdo.TryGetValue(alias, out data))
                        {
                            // Still not in gdo. ODBC level join
                            // trim alias of last part; e.g. "ColAlias_Property" -> "ColAlias"
                            lastIndex = alias.LastIndexOf('_');
                            alias = alias.Substring(0, lastIndex);
                        }
                    }
                }
            }

            // With an empty row list the alias comes back unchanged.
            return alias;
        }

        /// <summary>
        /// Builds the list of IDs to lookup in a batch.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="data"></param>
        /// <param name="rdoList"></param>
        /// <param name="displayColumnList"></param>
        /// <param name="startIndex"></param>
        /// <param name="maxResults"></param>
        /// <returns></returns>
        internal bool populateExternalDataCache(Meldanix.ISession session, DisplayColumnData data, GenericDataObjectList rdoList, FilterDisplayColumnList displayColumnList, int startIndex, long maxResults)
        {
            int j = 0;
            foreach (IFilterDisplayColumn displayColumn in displayColumnList)
            {
                // The index j must follow the same order as the view attributes used to build
                // _data, because these arrays are read by position.
                if (data.Attr[j] != null && data.IsRelatedAttribute[j] && data.IsODBCExternal[j])
                {
                    // ODBC external related attribute across class levels
                    string alias = removeLastAttributeFromAliasIfRelationshipToExternalOdbcClass(data.ColumnAlias[j], rdoList);

                    // Reads at most maxResults rows starting at startIndex and stops at the end of
                    // the list; e.g. with 100 rows, start 90 and max 50, rows 90 to 99 are read.
                    for (int i = 0; i + startIndex < rdoList.Count && i < maxResults; i++)
                    {
                        GenericDataObject gdo = rdoList[i+startIndex];
                        object val = null;

                        if (!gdo.TryGetValue(alias, out val))
                        {
                            // A row missing the key column makes the whole fill fail instead of
                            // leaving that value empty.
                            throw new Exception("Could not resolve unique key for related external data value.");
                        }

                        // Add external unique ID to our hash list so we can get all of the extenral Object's data in a batch call
                        if (val != DBNull.Value && val != null)
                        {
                            long externalID = 0;
                            // Keys that do not parse as long are skipped here; addDataToEachGDO
                            // throws for the same keys.
                            if (long.TryParse(Convert.ToString(val), out externalID))
                            {
                                AddID(session, data.Attr[j].Class, externalID);
                            }
                        }
                    }
                }

                j++;
            }

            // Fetches every queued class, including queues left over from earlier calls.
            return RetrieveExternalData(session);
        }

        /// <summary>
        /// Returns true if we need to populate the external data cache.
        /// </summary>
        internal bool needToPopulateExternalDataCache(DisplayColumnData data, FilterDisplayColumnList displayColumnList)
        {
            // Only need to do the full gyration if we find an external attribute
            int j = 0;
            foreach (IFilterDisplayColumn displayColumn in displayColumnList)
            {
                if (data.Attr[j] != null && data.IsRelatedAttribute[j] && data.IsODBCExternal[j])
                {
                    return true;
                }
                j++;
            }

            return false;
        }

        /// <summary>
        /// Adds external data to each GenericDataObject
        /// </summary>
        /// <param name="session"></param>
        /// <param name="rdoList"></param>
        /// <param name="displayColumns"></param>
        /// <param name="iStart"></param>
        /// <param name="maxResults"></param>
        internal void addDataToEachGDO(Meldanix.ISession session, GenericDataObjectList rdoList, FilterDisplayColumnList displayColumns, long iStart, long maxResults)
        {
            DisplayColumnData data = _data;

            int j = 0;
            foreach (IFilterDisplayColumn displayColumnIn in displayColumns)
            {
                IFilterViewAttribute viewAttribute = displayColumnIn.FilterViewAttribute;
                IAttribute attr = data.Attr[j];
                object value = null;
                if (attr != null && data.IsRelatedAttribute[j] && data.IsODBCExternal[j])
                {
                    bool hasAttributeMask = data.Attr[j].AttributeMaskId > 0;
                    string alias = data.ColumnAlias[j];

                    // ODBC external related attribute across class levels
                    string aliasToLookupUniqueKey = removeLastAttributeFromAliasIfRelationshipToExternalOdbcClass(alias, rdoList); // key for RelatedUniqueKey

                    // Fill in external data.
                    for (int i = 0; i + iStart < rdoList.Count && i < maxResults; i++)
                    {
                        // iStart is cast to int, so a start beyond the int range wraps around.
                        GenericDataObject gdo = rdoList[i + (int)iStart];
                        // this is the ID to the external row
                        if (!gdo.TryGetValue(aliasToLookupUniqueKey, out value))
                        {
                            throw new Exception("Could not resolve unique key for related external data value.");
                        }

                        object val = null;

                        if (value != DBNull.Value && value != null)
                        {
                            long extID = 0;
                            // A non-numeric key is reported with the external class name, because
                            // this lookup only supports numeric unique keys.
                            if (long.TryParse(Convert.ToString(value), out extID))
                            {
                                // retrieve value
                                val = this.GetExternalDataValue(session, attr, extID);
                            }
                            else
                            {
                                // External ID should be numeric
                                IAttribute idColumn = viewAttribute.GetAttribute();
                                IClass externalClass = ClassProvider.FromID(session.DataSourceName, idColumn.ClassID);
                                throw new ArgumentException(string.Format("The column used as the unique index for the external Class ({0}) needs to be a numeric type.",
                                    externalClass.Name));
                            }
                        }

                        // Apply attribute mask
                        if (hasAttributeMask)
                        {
                            // When the key is null or not found, val is null here and the cell
                            // is left empty.
                            if (val != null)
                            {
                                val = AttributeMaskProvider.FromID(session.DataSourceName, attr.AttributeMaskId).ApplyAttributeMaskToValue(session, val.ToString());
                            }
                        }

                        // The value is written under the full column alias, not the shortened
                        // alias used to find the key.
                        gdo[alias] = val;
                    }
                }
                j++;
            }
        }

        #region Display Column Data Helper Methods
        private DisplayColumnData _data;

        /// <summary>
        /// Populates the info on the display columns.
        /// This only needs to be called once per ExternalDataManager.
        /// </summary>
        /// <param name="filterViewAttributes"></param>
        private void initializeColumnInfo(ICoreObjectList<IFilterViewAttribute> filterViewAttributes)
        {
            // Populate data
            if (_data == null)
            {
                _data = new DisplayColumnData(filterViewAttributes.Count);

                int i = 0;
                foreach (IFilterViewAttribute viewAttribute in filterViewAttributes)
                {
                    string headingName = viewAttribute.HeadingNameLocalized;
                    // Drops text after the last colon; a colon in position 0 is kept. The result
                    // is not stored anywhere.
                    int index = headingName.LastIndexOf(':');
                    if (index > 0)
                    {
                        headingName = headingName.Substring(0, index);
                    }

                    IAttribute attr = viewAttribute.GetAttribute();
                    _data.Attr[i] = attr;

                    string dataAddress = viewAttribute.DataAddress;
                    _data.DataAddress[i] = dataAddress;

                    // A dotted data address means the column reaches a related class; e.g. "A.B"
                    // gives the alias "_A_B".
                    _data.IsRelatedAttribute[i] = dataAddress.Contains(".");
                    _data.ColumnAlias[i] = "_" + dataAddress.Replace('.', '_');

                    // Columns with no attribute keep the default false and are skipped by every
                    // check on these arrays.
                    IClass externalClass = _data.Attr[i]?.Class;
                    if (externalClass != null)
                    {
                        // Check if this display column relates to an external object.
                        _data.IsODBCExternal[i] = externalClass.IsAnyFlagSet(ClassFlags.ODBCExternal)
                                    || externalClass.IsAnyFlagSet(ClassFlags.ExternalODBCOverride)
                                    || externalClass.IsAnyFlagSet(ClassFlags.ExternalODBCFlatTable)
                                    || externalClass.IsAnyFlagSet(ClassFlags.ExternalODBCCompositeKey);
                    }

                    i++;
                }
            }
        }
    }

    #endregion

    #endregion
}
