using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Exceptions;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Unity;
using Meldanix.WorkView;
using Meldanix.WorkView.Core.Facades;
using Meldanix.WorkView.Core.FilterQuery;
using Meldanix.WorkView.Core.FilterQuery.DynamicQuery;
using Meldanix.WorkView.Core.Services;
using Meldanix.WorkView.Fake;
using Meldanix.WorkView.FilterQuery;
using Meldanix.WorkView.Providers;
using Meldanix.WorkView.Services;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Data
{
    #region class ObjectInstanceDataAccessBase
    /// <summary>
    /// source.class.accessmethod = business.class.accessmethod
    /// source.base.class.type = data.class.type
    /// destination.base.class.type = type of class instances being handled
    /// e.g. wvclass.sourceclass == gdo && wvclass.destclass = rm_auditlog && wvclass.basecalss == audittrail
    /// wvclass.accessmethod   = SqlGdo
    /// wvclass.basetype       = AuditTrail
    /// </summary>
    internal class ObjectInstanceDataAccessBase : DataAccessBase
    {
        protected IClass _wvClass;
        private readonly IClassProvider _classProvider;
        private readonly IAttributeProvider _attributeProvider;
        private readonly IObjectFacade _objectFacade;
        private readonly ILegacyWorkView _legacyWorkView;
        private readonly IServiceAccessPrivate _serviceAccess;
        private readonly IObjectProvider _objectProvider;

        internal ObjectInstanceDataAccessBase(IClass wvClass, IClassProvider classProvider, IAttributeProvider attributeProvider, IObjectFacade objectFacade, IServiceAccessPrivate serviceAccess, IObjectProvider objectProvider, ILegacyWorkView legacyWorkView)
        {
            Guard.VerifyArgumentNotNull(wvClass, nameof(wvClass));
            Guard.VerifyArgumentNotNull(classProvider, nameof(classProvider));
            Guard.VerifyArgumentNotNull(attributeProvider, nameof(attributeProvider));
            Guard.VerifyArgumentNotNull(objectFacade, nameof(objectFacade));
            Guard.VerifyArgumentNotNull(serviceAccess, nameof(serviceAccess));
            Guard.VerifyArgumentNotNull(legacyWorkView, nameof(legacyWorkView));
            Guard.VerifyArgumentNotNull(objectProvider, nameof(objectProvider));

            _wvClass = wvClass;
            _classProvider = classProvider;
            _attributeProvider = attributeProvider;
            _objectFacade = objectFacade;
            _legacyWorkView = legacyWorkView;
            _serviceAccess = serviceAccess;
            _objectProvider = objectProvider;
        }

        public IClass WVClass
        { 
            get
            {
                return _wvClass;
            }
        }

        protected IServiceAccessPrivate ServiceAccess
        {
            get 
            {
                return _serviceAccess;
            }
        }

        protected IObjectServicePrivate ObjectService
        {
            get
            {
                return _objectFacade.ObjectService;
            }
        }

        protected ICompositeKeyService CompositeKeyService
        {
            get
            {
                return _serviceAccess.CompositeKeyService;
            }
        }

        protected IObjectFactory ObjectFactory
        {
            get
            {
                return _objectFacade.ObjectFactory;
            }
        }
        
        protected IItemListEntryService ItemListEntryService
        {
            get
            {
                return _serviceAccess.ItemListEntryService;
            }
        }

        protected ILegacyWorkView LegacyWorkView
        {
            get
            {
                return _legacyWorkView;
            }
        }

        /// <summary>
        /// Returns a new ISessionDiagnosticsHelper.
        /// </summary>
        protected ISessionDiagnosticsHelper GetLoggingHelper(ISession session)
        {
            // A new helper is obtained on every call, using the External logging type.
            return _legacyWorkView.GetSessionDiagnosticsHelper(session, SessionLoggingType.External);
        }

        /// <summary>
        /// Deletes the object at the specified ID.
        /// </summary>
        /// 
        /// <param name="id">The ID of the object to delete.</param>
        /// 
        /// <exception cref="NotSupportedException"></exception>
        public void DeleteObject(ISession session, long id)
        {
            // Deleting, updating, inserting, activating and setting institution markers are always
            // refused for this access type.
            throw new NotSupportedException("Cannot delete " + GetType().Name + " objects at this time.");
        }

        /// <summary>
        /// Deletes the favorite and recently viewed entries for the object at the specified ID.
        /// </summary>
        /// 
        /// <param name="id">The ID of the object.</param>
        public void DeleteFavoriteAndRecentlyViewedObjects(ISession session, long id)
        {
            // Favorites and recently viewed entries can still be removed even though the object
            // itself cannot be deleted.
            ItemListEntryService.DeleteFavoriteAndRecentlyViewedForObject(session, id);
        }

        /// <summary>
        /// Get a list of dependent objects for a given object id.
        /// </summary>
        /// 
        /// <param name="session">Session context of the object being retrieved.</param>
        /// <param name="id">Gets the dependent objects for this id.</param>
        /// <param name="attr">The attribute to find objects for</param>
        /// 
        /// <returns>An ICoreObjectList of dependent objects for the passed in object's ID</returns>
        public ICoreObjectList<IObject> GetDependentObjects(ISession session, long id, IAttribute attr)
        {
            List<IAttribute> attrs = new List<IAttribute>();
            attrs.Add(attr);

            Guard.StringIsNotNullOrWhitespace(session.DataSourceName, nameof(session.DataSourceName));
            DatabaseContext dc = new DatabaseContext(session.DataSourceName);
            // Builds the instance table with only this attribute and no stock attributes, then
            // selects the objectid of active objects whose attribute column equals the given id.
            // The two parameters fill the two Equals.Value slots in order: active status first,
            // then id.
            var dynInstTab = new FenteLor.dyn_rmobjectinstance(session.DataSourceName, attr.Class.DataObject, attrs.Select(x => x.DataObject), dyn_rmobjectinstance.IncludeStockAttributes.None, false);
            TableDefinition inst = dynInstTab.TableDefinition;
            var activeCol = DatabaseColumn.Create("activestatus", inst);
            var myCol = DatabaseColumn.Create(attr.ColumnName, inst);
            var isClassCol = DatabaseColumn.Create("objectid", inst);

            var q = Meldanix.Data.StaticQuery.Select.Columns(isClassCol).From(dynInstTab).Where.Column(activeCol).Equals.Value.And.Column(myCol).Equals.Value.EndQuery;
            var table = dc.ExecuteDataTable(q, (long)ObjectStatus.Active, id);
            // Each row becomes a one-entry map keyed "objectid", which is the shape
            // ObjectListFromGDOList consumes.
            var rows = new List<Dictionary<string, object>>();
            for (int i = 0; i < table.Rows.Count; i++)
            {
                var row = new Dictionary<string, object>();
                row.Add("objectid", table.Rows[i][0]);
                rows.Add(row);
            }

            return ObjectDataAccess.ObjectListFromGDOList(_objectFacade.DataObjectHelper, session, rows, attr.Class.ID, null);
        }

        /// <summary>
        /// Gets the number of active objects that have the same unique value for the specified custom attribute.
        /// </summary>
        public long GetCountOfActiveObjectsWithUniqueAttributeValue(ISession session, IObject wvObject, IAttribute uniqueAttribute, out string value)
        {
            // If the object carries no value for the attribute, the out value stays empty and the
            // count is 0.
            IAttributeValue currentAttr = wvObject.AttributeValues.FirstOrDefault(x => x.Attribute.ID == uniqueAttribute.ID);
            value = string.Empty;

            if (currentAttr != null)
            {
                value = currentAttr.DBValue;
                
                // Passes 0 as excludeObjId, so the object itself is not excluded from the count.
                long existingObjIdCount = this.getUniqueAttributeValueCount(session, wvObject.Class, 0, uniqueAttribute.Name, value);

                return existingObjIdCount;
            }

            return 0;
        }

        /// <summary>
        /// Determines whether or not the specified attribute value is unique.
        /// </summary>
        /// 
        /// <param name="session">Session context</param>
        /// <param name="wvClass">The class in which the attribute resides. </param>
        /// <param name="excludeObjId">A specific object that should be excluded from the "unique" check. Pass 0 to not exclude any objects.</param>
        /// <param name="attributeName">The PHDName of the attribute to check. </param>
        /// <param name="value">The value of the attribute to check. </param>
        /// 
        /// <returns><b>true</b> if the value is unique; <b>false</b> if the value is not unique </returns>
        public bool GetValueIsUnique(ISession session, IClass wvClass, long excludeObjId, string attributeName, string value)
        {
            // External classes always report unique, because their values are kept outside
            // WorkView.
            if(wvClass.IsExternal)
            {
                return true; // External objects and attributes are outside of WorkView's control and cannot ensure accurate uniqueness.
            }

            // Unique means no other matching object, i.e. a count of exactly zero.
            return (getUniqueAttributeValueCount(session, wvClass, excludeObjId, attributeName, value) == 0);
        }

        private long getUniqueAttributeValueCount(ISession session, IClass wvClass, long excludeObjId, string attributeName, string value)
        {
            CreateClassFilterQueryProps props = new CreateClassFilterQueryProps(session, wvClass);
            IFilterQuery wvFQ = ServiceAccess.FilterQueryService.CreateFilterQuery(props);

            // exclude this (optional)
            if (excludeObjId != 0)
            {
                wvFQ.AddConstraint(new FilterQueryConstraintProps("objectid", wvOperator.opNOTEQUALS, excludeObjId.ToString()));
            }

            wvFQ.AddConstraint(new FilterQueryConstraintProps(attributeName, wvOperator.opEQUALS, value));

            return wvFQ.ExecuteForCount();
        }

        /// <summary>
        /// Activates a WorkView object.
        /// </summary>
        /// 
        /// <exception cref="NotSupportedException"></exception>
        public void Activate(ISession session, IClass wvClass, IObject wvObject)
        {
            throw new NotSupportedException("Cannot activate " + GetType().Name + " objects at this time.");
        }

        /// <summary>
        /// Updates the values for the specified object.
        /// </summary>
        /// 
        /// <param name="session">The session user</param>
        /// 
        /// <exception cref="NotSupportedException"></exception>
        public void UpdateObject(ISession session, IClass wvClass, IObject wvObject, IAttributeValueList modifiedValues)
        {
            throw new NotSupportedException("Cannot update " + GetType().Name + " objects at this time.");
        }

        /// <summary>
        /// Inserts the new object.
        /// </summary>
        /// 
        /// <param name="session">The session user</param>
        /// <param name="wvClass">The class of the object</param>
        /// <param name="wvObject">The new object to insert</param>
        /// 
        /// <exception cref="NotSupportedException"></exception>
        public void InsertObject(ISession session, IClass wvClass, IObject wvObject)
        {
            throw new NotSupportedException("Cannot insert " + GetType().Name + " objects at this time.");
        }


        /// <summary>
        /// Creates the "rm_objectinst_access" entry for a specific object.
        /// </summary>
        /// 
        /// <exception cref="NotSupportedException"></exception>
        public void CreateObjectInstitutionMarker(ISession session, long objectId, long institution = -1)
        {
            throw new NotSupportedException("Cannot assign an institution to " + GetType().Name + " objects at this time.");
        }

        /// <summary>
        /// Updates the "rm_objectinst_access" entry for a specific object.
        /// </summary>
        /// 
        /// <exception cref="NotSupportedException"></exception>
        public void UpdateObjectInstitutionMarker(ISession session, long objectId, long institution)
        {
            throw new NotSupportedException("Cannot assign an institution to " + GetType().Name + " objects at this time.");
        }

        /// <summary>
        /// Determines whether or not an external extended object's ID should be returned instead of the parent object's ID.
        /// </summary>
        protected bool CheckAllowAutoExtend(ISession session, GetObjectFlags getMode)
        {
            // Auto-extend is allowed unless the caller asked not to transform the parent. For
            // auto-extending classes, a session-state suppression key can also turn it off.
            bool allowAutoExtend = !getMode.IsFlagSet(GetObjectFlags.DoNotTransformParent);

            if (allowAutoExtend && (WVClass.Flags & ClassFlags.AutoExtendExternalOnOpen) == ClassFlags.AutoExtendExternalOnOpen)
            {
                allowAutoExtend = !_serviceAccess.SessionStateService.ContainsKey(session, Meldanix.WorkView.Core.Services.ObjectService.AutoExtendSupressionGUID);
            }

            return allowAutoExtend;
        }

        /// <summary>
        /// Automatically transforms the wvObject to its extendedclasstype, if necessary.
        /// </summary>
        protected void AutoExtendExternalObject(ISession session, IObject wvObject)
        {
            // Transforms only when an extension class is configured and the auto-extend flag is
            // set; otherwise the object is left unchanged.
            if(WVClass.ExternalExtensionClassID != 0 && (WVClass.Flags & ClassFlags.AutoExtendExternalOnOpen) == ClassFlags.AutoExtendExternalOnOpen)
            {
                GetLoggingHelper(session).WriteToLog(SessionLoggingLevel.DEBUG, () => string.Format("Auto-extending external object: class {0} (#{1}), ObjectID {2} to class #{3}", WVClass.Name, WVClass.ID, wvObject.ID, WVClass.ExternalExtensionClassID));
                wvObject.TransformObject(WVClass.ExternalExtensionClassID);
            }
        }

        /// <summary>
        /// Logs an entry for getting an external object.
        /// </summary>
        protected void LogGetExternalObjectEntry(ISession session, string externalType, IClass WVClass, long objectId)
        {
            // The caller info at depths 4 and 5 is written into the debug entry to show which code
            // requested the external object.
            GetLoggingHelper(session).WriteToLog(SessionLoggingLevel.DEBUG, () => string.Format("Getting external object: class {0} (#{1}), ObjectID {2} (from {3} then {4})", WVClass.Name, WVClass.ID, objectId, WorkViewUtility.GetCallerInfo(4), WorkViewUtility.GetCallerInfo(5)));
            GetLoggingHelper(session).WriteToLog(SessionLoggingLevel.Verbose, () => string.Format("Getting {0} external object: class {1} (#{2}), ObjectID {3}",  externalType, WVClass.Name, WVClass.ID, objectId));
        }

        /// <summary>
        /// Gets an external extended object that has not yet been extended and uses composite keys.
        /// </summary>
        protected IObject GetExternalObjectFromCompositeKey(ISession session, string objectComponentKeys, GetObjectFlags getFlags)
        {
            // The class is copied to a local because it is reassigned to the extension class once
            // an extended object is found.
            IClass wvClass = WVClass;
            GetLoggingHelper(session).WriteToLog(SessionLoggingLevel.DEBUG, () => string.Format("Getting external object by composite key: class {0} (#{1}), keys: {2}", wvClass.Name, wvClass.ID, objectComponentKeys));

            // The DoNotGetObjectInstance flag forces the external-keys lookup even for extended
            // classes.
            bool noObjectInstances = getFlags.IsFlagSet(GetObjectFlags.DoNotGetObjectInstance);
            long objectID = 0;
            
            //if external_base_class_table_id is set, we should use it to find the oid on the base; for example, if the class is =
            //a gdo-external class that is a child of an rm_document subclass. this would not lead us to find the oid in the ext.
            //key table that we really need. the lookup uses information from mercury because onbase-connector may not be running.
            bool externalObjectIsExternallySubclassed = WVClass.IsAnyFlagSet(ClassFlags.ExternalBaseClassTableIDOnOID);

            Meldanix.Data.DynamicQuery.DynamicQuery dQuery = new Meldanix.Data.DynamicQuery.DynamicQuery();

            object unextendedValue = null;
            object extObjectID = null;
            DatabaseContext session_dc = new DatabaseContext(session.DataSourceName);
            //for totally external, let's no work through dmo, which will eliminate additional class id checks in the query
            if (!noObjectInstances && WVClass.IsExtended && !externalObjectIsExternallySubclassed)
            {
                List<string> mashData = GetCompositeKeyMashParts(objectComponentKeys);
                List<DatabaseColumn> oidAttributeColumns = new List<DatabaseColumn>();
                DynamicInstanceTable instTable = new Meldanix.WorkView.Core.FilterQuery.DynamicQuery.DynamicInstanceTable(_objectFacade.DataObjectHelper, wvClass, null);
                TableDefinition dmo = instTable.TableDefinition;
                foreach (IAttribute attr in wvClass.CompositeKeyComponents)
                {
                    oidAttributeColumns.Add(DatabaseColumn.Create(attr.ColumnName, dmo));
                }

                DatabaseColumn extentedIDColumn = DatabaseColumn.Create("extended_id", dmo);
                var dmoSelect = Meldanix.Data.DynamicQuery.Select.Columns(extentedIDColumn).From(instTable).End;
                dQuery.Add(dmoSelect);
                
                int attrCounter = 0;
                foreach (DatabaseColumn column in oidAttributeColumns)
                {
                    // The key parts are matched to CompositeKeyComponents by position, so the
                    // order of parts in the key string must follow the order of the components. A
                    // key string with fewer parts than components makes mashData[attrCounter]
                    // throw.
                    dQuery.Add(Meldanix.Data.DynamicQuery.Where.Column(column).Equals.ConstantValue(mashData[attrCounter]).End,
                        Connector.And);
                    attrCounter++;
                }
                IQuery query = dQuery.Compile();

                // Only the first row is read; any further matches are ignored.
                using (IDisposableResults dataReader =  session_dc.ExecuteDataReader(query))
                {
                    if (dataReader.HasItems())
                    {
                        extObjectID = dataReader.DataRecord.GetValue(0);
                    }
                }
            }
            else
            {
                //flag to not transform parent so pass on Ext
                List<string> mashData = GetCompositeKeyMashParts(objectComponentKeys);
                List<DatabaseColumn> oidAttributeColumns = new List<DatabaseColumn>();
                // Looks up the objectid in the external keys table for the class, filtered by
                // every composite key column in component order.
                dyn_rmexternalkeys dynKeys = new FenteLor.dyn_rmexternalkeys(session.DataSourceName, wvClass.DataObject, wvClass.CompositeKeyComponents.Select(o => o.DataObject as rmattribute).ToArray());
                TableDefinition keysTable = dynKeys.TableDefinition;
                foreach (IAttribute attr in wvClass.CompositeKeyComponents)
                {
                    oidAttributeColumns.Add(DatabaseColumn.Create(attr.ColumnName, keysTable));
                }
                {
                    DatabaseColumn extentedIDColumn = DatabaseColumn.Create("objectid", keysTable);
                    var dmoSelect = Meldanix.Data.DynamicQuery.Select.Columns(extentedIDColumn).From(dynKeys).End;
                    dQuery.Add(dmoSelect);

                    int attrCounter = 0;
                    foreach (DatabaseColumn column in oidAttributeColumns)
                    {
                        dQuery.Add(Meldanix.Data.DynamicQuery.Where.Column(column).Equals.ConstantValue(mashData[attrCounter]).End,
                            Connector.And);
                        attrCounter++;
                    }
                    IQuery query = dQuery.Compile();

                    using (IDisposableResults dataReader = session_dc.ExecuteDataReader(query))
                    {
                        if (dataReader.HasItems())
                        {
                            unextendedValue = dataReader.DataRecord.GetValue(0);
                        }
                    }
                    
                }
            }

            // The query is compiled a second time here only for the debug log text.
            GetLoggingHelper(session).WriteToLog(SessionLoggingLevel.DEBUG, () => string.Format("Composite key query: " + dQuery.Compile().GetDebugString(Meldanix.Data.Database.DatabasePropertiesCache.GetDatabaseProperties(session.DataSourceName)).ToString()));
            // A non-null extended_id is only possible on the extended-class branch. That object is
            // opened under the extension class and returned without the negation applied further
            // down.
            if (extObjectID != null &&
                !(extObjectID is DBNull))
            {
                wvClass = _classProvider.FromID(session.DataSourceName, WVClass.ExternalExtensionClassID);
                GetLoggingHelper(session).WriteToLog(SessionLoggingLevel.Info, () => string.Format("Composite key found. Opening extended object: class {0} (#{1}), ObjectID {2}", wvClass.Name, wvClass.ID, extObjectID));

                return _objectProvider.GetObject(session, wvClass, Convert.ToInt64(extObjectID));
            }
            else
            {
                // Missing, DBNull or zero all count as "no key entry yet", so a new key reference
                // is created.
                if(unextendedValue == null || 
                    unextendedValue is DBNull ||
                    Convert.ToInt64(unextendedValue) == 0)
                {
                    try
                    {
                        objectID = CompositeKeyService.CreateNewCompositeKeyReference(session.DataSourceName, wvClass, objectComponentKeys, 0, true);

                        GetLoggingHelper(session).WriteToLog(SessionLoggingLevel.Info, () => string.Format("Composite key not found, created new key entry: class {0} (#{1}), ObjectID {2}", wvClass.Name, wvClass.ID, objectID));
                    }
                    catch (DatabaseException)
                    {
                        // try fetching it one more time
                        objectID = CompositeKeyService.GetExternalObjectID(session, wvClass, objectComponentKeys, false);

                        // if we don't find this one, rethrow the original exception because we've hit some kind of database error
                        if (objectID == 0)
                        {
                            throw;
                        }
                    }
                }
                else
                {
                    objectID = Convert.ToInt64(unextendedValue);
                }
            }
            
            // the XL returns these objects as negatives because XL objects store catgyids as negative numbers
            objectID = (objectID <= 0 ? objectID : objectID * -1);

            return _objectProvider.GetObject(session, wvClass, objectID);
        }

        /// <summary>
        /// Splits a length-prefixed key string into its parts. Each part is written as its decimal
        /// length, a comma, then that many characters, e.g. "3,abc2,xy" yields "abc" and "xy". A
        /// leading '*' marks a header that runs up to the first comma and is skipped. Null or empty
        /// input yields an empty list.
        /// </summary>
        private List<string> GetCompositeKeyMashParts(string source)
        {
            List<string> attributeValues = new List<string>();

            if(source.IsNotNullOrEmpty())
            {
                int i = 0;
                bool sizePrefix = (source[i] == '*');
                if(sizePrefix)
                    i = source.IndexOf(',') + 1;

                while(i < source.Length)
                {
                    int len = 0;
                    // Reads the decimal length digit by digit until the comma. Each character is
                    // taken as a digit with no check, so a non-digit gives a wrong length.
                    while(i < source.Length && source[i] != ',')
                        len = len * 10 + (source[i++] - '0');
                    // The pre-increment steps past the comma before the value is read. Substring
                    // throws if the stated length runs beyond the end of the string.
                    attributeValues.Add(source.Substring(++i, len));
                    i += len;
                }
            }
            return attributeValues;
        }
        
        /// <summary>
        /// Assigns values returned from some arbitrary SQL (select * from whatever where whatever) to a wvObject.
        /// </summary>
        /// <param name="session"></param>
        /// <param name="wvClass"></param>
        /// <param name="columnValuesPair"></param>
        protected IObject GenericExternalObjectToObject(ISession session, IClass wvClass, Dictionary<string, object> columnValuesPair)
        {
            // Stays 0 if the columns carry no usable objectid, and the object is then built with
            // ID 0.
            long newID = 0;
            ICoreObjectList<IAttribute> classAttributes = _attributeProvider.GetAttributesForClass(session.DataSourceName, wvClass.ID, false);
            AttributeValueList attributeValues = new AttributeValueList();

            foreach (KeyValuePair<string, object> keyValue in columnValuesPair)
            {
                object value = null;
                // Reads again the value that the enumeration already holds. Null, empty or
                // whitespace-only values are skipped entirely.
                columnValuesPair.TryGetValue(keyValue.Key, out value);
                if (ShouldCreateAttributeValue(value))
                {
                    // The objectid column supplies the ID and is not turned into an attribute
                    // value. The name is compared ignoring case.
                    if(keyValue.Key.Equals(rmobject.Columns.OBJECTID, StringComparison.InvariantCultureIgnoreCase))
                    {
                        newID = Convert.ToInt64(value);
                    }
                    else
                    {
                        //if we're here, we can find the attribute through pulling the number off the end of the string (i.e. catid7)
                        long attributeID = 0;

                        // Takes the first run of digits in the column name as the attribute ID,
                        // e.g. "catid7" gives 7. A name with no digits leaves the ID at 0, and the
                        // column is skipped.
                        long.TryParse(Regex.Match(keyValue.Key, "\\d+").Value, out attributeID);

                        if (attributeID != 0)
                        {
                            IAttribute att = null;
                            // IDs of 100 or less are resolved through the attribute provider.
                            // Higher IDs must belong to this class's attributes, and unmatched
                            // ones are dropped.
                            if (attributeID <= 100)
                            {
                                att = _attributeProvider.FromID(session.DataSourceName, attributeID);
                            }
                            else
                            {
                                att = classAttributes.Find(attributeID);
                            }

                            if (att != null)
                            {
                                IAttributeValue av = AttributeValue.CreateAttributeValue(session, att, value);
                                attributeValues.Add(av);
                            }
                        }
                    }
                }
            }
            // The object is created active, owned by the session user and stamped with the local
            // time; newID is used as both IDs.
            IObjectInstance wvObjectInstance = ObjectFactory.CreateObjectInstance(session, newID, newID, 0, session.User.Name, DateTime.Now, ObjectStatus.Active, attributeValues);
            return ObjectService.Initialize(session, newID, string.Empty, 0, wvClass.ID, session.User.Name, DateTime.Now, 0, 0, ObjectStatus.Active, wvObjectInstance);
        }

        protected bool ShouldCreateAttributeValue(object value)
        {
            // Treats null and any value whose text is empty or whitespace as "no value".
            return value != null && !string.IsNullOrWhiteSpace(value.ToString());
        }

    }
    #endregion
}
