/*
 * Reads and writes WorkView object rows: the RMOBJECT table, which holds each object's class id,
 * and per-class instance tables, whose names are built from the class id and which hold the
 * attribute columns. The transform methods first write the object's RMOBJECT copy. Only when that
 * update touches a row do they insert the instance row for the new class, delete the row from the
 * old class's table, or both, all on the same data operation. The lookup methods query through the
 * query builder, filter queries or raw SQL. They turn the returned rows into read-only objects
 * through the shared ObjectListFromGDOList helpers.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.WorkView;
using Meldanix.WorkView.Core.Facades;
using Meldanix.WorkView.Core.FilterQuery;
using Meldanix.WorkView.CoreAbstractions.Meldanix.Localization;
using Meldanix.WorkView.Data;
using Meldanix.WorkView.FilterQuery;
using Meldanix.Common.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Common;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.WorkView.Core.Data
{
    /// <summary>
    /// Provides database access for WorkView Objects.
    /// </summary>
    internal class ObjectDataAccess : DataAccessBase, IObjectDataAccess
    {
        /// <summary>
        /// Supplies the object service that builds the instance-table definition for a class; it is
        /// also reached through the ObjectService property.
        /// </summary>
        private readonly IObjectFacade _objectFacade;
        /// <summary>
        /// Gives access to the class, object and filter providers and to the filter services used
        /// by the lookup methods; it is also passed on to ObjectListFromGDOList.
        /// </summary>
        private readonly IDataObjectHelper _dataObjectHelper;
        /// <summary>
        /// Localized strings, used for the message thrown when an object id has no RMOBJECT row.
        /// </summary>
        private readonly ICoreAbsStrings _strings;

        private IObjectServicePrivate ObjectService => _objectFacade.ObjectService;

        /// <summary>
        /// Constructs a new ObjectDataAccess using the specified IObjectFacade.
        /// </summary>
        public ObjectDataAccess(IObjectFacade objectFacade, IDataObjectHelper dataObjectHelper, ICoreAbsStrings strings)
        {
            Guard.VerifyArgumentNotNull(objectFacade, nameof(objectFacade));
            Guard.VerifyArgumentNotNull(strings, nameof(strings));
            _objectFacade = objectFacade;
            _dataObjectHelper = dataObjectHelper;
            _strings = strings;
        }

        /// <summary>
        /// Reads the CLASSID column of the RMOBJECT row whose OBJECTID equals objectId, passed as
        /// the query's single value parameter. If no row comes back, it throws
        /// InvalidObjectException with a localized message naming the id, rather than returning a
        /// default.
        /// </summary>
        public long GetClassIdForObjectId(string dataSourceName, long objectId)
        {
            var query = Select.Columns(rmobject.Columns.CLASSID)
                .From<rmobject>()
                .Where
                .Column(rmobject.Columns.OBJECTID).Equals.Value
                .EndQuery;

            var dataOperation = NewUnscopedDataOperation(dataSourceName);
            // When Execute returns null, the null-conditional makes classObject null as well, so a
            // missing row reaches the throw below instead of raising a null reference.
            var classObject = query.Execute(dataOperation, objectId)?.GetDataObject<rmobject>();
            if (classObject == null)
            {
                throw new InvalidObjectException(_strings.GetString("STR_RC_WV_OBJECTDOESNOTEXIST", objectId));
            }

            return classObject.classid;
        }

        /// <summary>
        /// Updates the RMOBJECT table for the specified WorkView object.
        /// </summary>
        public void UpdateObjectTableOnly(string dataSourceName, IObject wvObject, params string[] dirtyColumns)
        {
            // Works on a copy of the object's RMOBJECT data. Only the columns named in
            // dirtyColumns are written, and only on the row matched by objectid.
            rmobject dataObjectCopy = ((IDataObjectContainer<rmobject>)wvObject).GetDataObjectCopy();
            WhereClause whereClause = new WhereClause();
            whereClause.Add("objectid", dataObjectCopy.objectid);
            NewUnscopedDataOperation(dataSourceName).Update(dataObjectCopy, whereClause, dirtyColumns);
        }

        /// <summary>
        /// Inserts a transformed object into the DL tables from an object that
        /// exists in RMOBJECT and its main instance table.
        /// </summary>
        public void InsertTransformedObject(ISession session, IObject wvObject)
        {
            // The RMOBJECT row, now holding the new class id, is written first. The instance row
            // is inserted only if that update affected at least one row, so an object with no
            // RMOBJECT row gets no instance row.
            rmobject dataObjectCopy = ((IDataObjectContainer<rmobject>)wvObject).GetDataObjectCopy();
            DataOperation dataOperation = NewUnscopedDataOperation(session.DataSourceName);
            if (dataOperation.Update(dataObjectCopy) > 0L)
            {
                InsertObjectInstance(session, dataOperation, wvObject);
            }
        }

        private void InsertObjectInstance(ISession session, DataOperation dop, IObject wvObject)
        {
            InsertObjectInstance(session, dop, wvObject.Class, wvObject);
        }

        /// <summary>
        /// Builds one row for the instance table of wvClass and inserts it through dop, so it
        /// shares the caller's data operation. Attribute values belonging to other classes in the
        /// hierarchy are skipped. A call therefore fills only the columns that wvClass itself
        /// defines.
        /// </summary>
        private void InsertObjectInstance(ISession session, DataOperation dop, IClass wvClass, IObject wvObject)
        {
            // A class with ExtendsClassID 0 is a base class. Only its table receives
            // objectinstanceid and the active-status and revision columns, which are taken from
            // the object's instance data.
            bool isBaseClass = wvClass.ExtendsClassID == 0L;
            TableDefinition tableDefinition = _objectFacade.ObjectService.GetTableDefinition(session, wvClass);
            var dataObject = new GenericDataObject(tableDefinition);
            IObjectInstance instanceData = wvObject.InstanceData;
            dataObject["objectid"] = wvObject.ID;
            // Besides the value, the objectid column definition's Property is set to the id as a
            // string.
            dataObject.TableDefinition.GetColumnDefinition("objectid").Property = Convert.ToString(wvObject.ID);
            if (isBaseClass)
            {
                dataObject["objectinstanceid"] = wvObject.ID;
                dataObject["activestatus"] = Convert.ToInt64(instanceData.ActiveStatus);
                dataObject["revisionby"] = instanceData.RevisionBy;
                dataObject["revisiondate"] = instanceData.RevisionDate;
                dataObject["revisionid"] = instanceData.RevisionID;
                dataObject["institution"] = instanceData.Institution;
            }

            foreach (IAttributeValue attributeValue in instanceData.AttributeValues)
            {
                // Only attributes whose ClassID matches this class have a column in this table.
                // For example, an inherited attribute from a parent class is left out of a
                // child-class insert.
                if (!(attributeValue.Attribute.ClassID == wvClass.ID))
                {
                    continue;
                }

                string columnName = attributeValue.Attribute.ColumnName;
                dataObject.TableDefinition.GetColumnDefinition(columnName);
                // Long-string values store their RelatedId in the column, not the text itself;
                // every other value stores its RawValue.
                if (attributeValue is AttributeValueLongString attributeValueLongString)
                {
                    dataObject[columnName] = attributeValueLongString.RelatedId;
                }
                else
                {
                    dataObject[columnName] = attributeValue.RawValue;
                }
            }

            dop.Insert(dataObject);
        }

        /// <summary>
        /// Transforms an object from a DL into a DL object whose closest
        /// inherited base is a base class.
        /// </summary>
        public void TransformObjectToBaseObject(string dataSourceName, IObject wvObject, long originalClassId)
        {
            // Writes the object's RMOBJECT copy first. Only if a row was updated is the object's
            // row removed from the original class's instance table, so the object then keeps only
            // its base-class data.
            rmobject dataObjectCopy = ((IDataObjectContainer<rmobject>)wvObject).GetDataObjectCopy();
            DataOperation dataOperation = NewUnscopedDataOperation(dataSourceName);
            if (dataOperation.Update(dataObjectCopy) > 0L)
            {
                // Class ids are part of table names, e.g. class 42 gives dranerel.rmobjectinstance_42.
                string sql = $"delete from dranerel.rmobjectinstance_{originalClassId} where objectid = {wvObject.ID}";
                dataOperation.ExecuteNonQuery(sql);
            }
        }

        /// <summary>
        /// Transforms an object in a DL to a DL object with a classid of 
        /// a sibling object
        /// </summary>
        public void InsertTransformedToSiblingObject(ISession session, IObject wvObject, long originalSiblingClassId)
        {
            // Like InsertTransformedObject, but after inserting the instance row for the new class
            // it deletes the object's row from the sibling class's instance table. Both steps run
            // on the same data operation and happen only when the RMOBJECT update affected a row.
            rmobject dataObjectCopy = ((IDataObjectContainer<rmobject>)wvObject).GetDataObjectCopy();
            DataOperation dataOperation = NewUnscopedDataOperation(session.DataSourceName);
            if (dataOperation.Update(dataObjectCopy) > 0L)
            {
                InsertObjectInstance(session, dataOperation, wvObject);
                long ID = wvObject.ID;
                string sql = $"delete from dranerel.rmobjectinstance_{originalSiblingClassId} where objectid = {ID}";
                dataOperation.ExecuteNonQuery(sql);
            }
        }

        /// <summary>
        /// Will return a list of object ids that reference any id of the list of objectid sent in based on the classid and attributeid
        /// </summary>
        /// <param name="classId">The dependent classid</param>
        /// <param name="attributeId">The dependent attributeid</param>
        /// <param name="objectIdsInList">List of dependent objectids</param>
        /// <returns>List of the dependent object ids that reference any id of the list of objectid sent in</returns>
        public List<long> GetDependentObjectIDs(string dataSourceName, long classId, long attributeId, IReadOnlyList<long> objectIdsInList)
        {
            // if empty return an empty list, no dependents
            if (objectIdsInList.Count == 0)
            {
                return new List<long>();
            }
            DataOperation dataOperation = NewUnscopedDataOperation(dataSourceName);
            // The capacity is only a starting size; the builder grows as ids are appended.
            StringBuilder sb = new StringBuilder(objectIdsInList.Count * 2);

            foreach (long id in objectIdsInList)
            {
                sb.Append(id.ToString() + ",");
            }

            // Remove last comma
            sb.Length--;

            // The table name is the prefix followed directly by the class id, and the same name is
            // used in the SQL text and in the result's table definition.
            string tableName = "rmobjectinstance" + classId.ToString();
            var query = string.Format("Select objectid from dranerel.{0} where activestatus=0 and fk{1} IN ({2})", tableName, attributeId, sb.ToString());
            // The table definition declares only objectid as a big integer, which matches the
            // single column the query selects.
            TableDefinition tableDefinition = new TableDefinition(tableName, new[] { new ColumnDefinition("objectid", DataType.BigInteger) });
            GenericDataObjectList genericDataObjectList = dataOperation.SelectGenericList(tableDefinition, query);
            List<long> list = new List<long>();
            foreach (GenericDataObject item in genericDataObjectList)
            {
                object value = null;
                // Rows without an objectid value are skipped rather than added as zero.
                if (item.TryGetValue("objectid", out value))
                {
                    list.Add(Convert.ToInt64(value));
                }
            }

            return list;
        }

        /// <summary>
        /// Will set the base level class instance as active
        /// </summary>
        public void Activate(ISession session, IClass wvClass, IObject wvObject)
        {
            // Sets activestatus to 0 in the instance table of the given class for the object's
            // row. It then writes the activestatus column of RMOBJECT from the object's own data
            // copy, reusing the same one-element dirty-column array.
            DataOperation dataOperation = NewUnscopedDataOperation(session.DataSourceName);
            TableDefinition tableDefinition = _objectFacade.ObjectService.GetTableDefinition(session, wvClass);
            GenericDataObject dataObject = new GenericDataObject(tableDefinition);
            string[] dirtycolumns = new string[1];
            WhereClause where = new WhereClause();
            where.Add("objectid", wvObject.ID);
            dataObject.TableDefinition.GetColumnDefinition("activestatus").Property =
                Convert.ToString(0);
            dataObject["activestatus"] = 0;
            // Places "activestatus" at index 0 of the one-element array, so the update writes only
            // that column.
            dirtycolumns.SetValue("activestatus", 0);
            dataOperation.Update(dataObject, where, dirtycolumns);
            UpdateObjectTableOnly(session.DataSourceName, wvObject, dirtycolumns);
        }

        /// <inheritdoc />
        public IObject CheckForObjectExtensionAndClassAdjustments(ISession session, ref IClass wvClass, long objectId)
        {
            // Acts only for external classes that name an extension class. Otherwise wvClass is
            // left unchanged and null is returned.
            if (wvClass.IsExternal && wvClass.ExternalExtensionClassID != 0)
            {
                IClass @class = _dataObjectHelper.ProviderAccess.ClassProvider.FromID(session.DataSourceName,
                    wvClass.ExternalExtensionClassID);

                // A positive objectId switches the caller's class to the extension class with no
                // object lookup. Zero or negative ids go on to search the extension class for a
                // linked object.
                if (objectId > 0)
                {
                    // We are just concerned with the external extension class,
                    // we are not going to use the extended class
                    wvClass = @class;
                    return null;
                }

                long relatedClassID = wvClass.ID;
                // The link is the extension class's first system-required attribute that relates
                // back to the external class. If there is none, the class stays unchanged.
                IAttribute attribute = @class.Attributes.FirstOrDefault(p =>
                    p.RelatedClassID == relatedClassID && p.IsSystemRequired);

                if (attribute != null)
                {
                    // Looks for an extension object whose linking attribute equals objectId as
                    // text. When one is found, both the class swap and the returned object come
                    // from it.
                    IObject objectToCheck = ObjectService.GetObjectFromSimpleConstraint(session, @class,
                        attribute.Name, objectId.ToString());

                    if (objectToCheck != null)
                    {
                        wvClass = @class;
                        return objectToCheck;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the id of the first object of classID whose dataAddressToMatch equals value, or
        /// 0 when nothing matches. A dotted address such as A.B on a class extending an ODBC
        /// external class is resolved in two steps. First the external class is queried for B equal
        /// to value. The id of that row then becomes the value matched against A in this class.
        /// </summary>
        public long GetObjectIdForDefaultRelationship(ISession session, long classID, string dataAddressToMatch, string value)
        {
            long result = 0L;
            string matchValue = value;
            IClass @class = _dataObjectHelper.ProviderAccess.ClassProvider.FromID(session.DataSourceName, classID);
            if (dataAddressToMatch.Contains("."))
            {
                IClass externalClassThatThisExtends = @class.GetExternalClassThatThisExtends(session.DataSourceName);
                if (externalClassThatThisExtends != null && externalClassThatThisExtends.IsODBCExternal)
                {
                    // Only the first two dot-separated parts are used; any further parts are
                    // ignored.
                    string[] addressParts = dataAddressToMatch.Split(new char[1] { '.' });
                    dataAddressToMatch = addressParts[0];
                    string dataAddress = addressParts[1];
                    IFilter classFilter = _dataObjectHelper.ProviderAccess.FilterProvider.GetClassFilter(session.DataSourceName, _dataObjectHelper, externalClassThatThisExtends.ID);
                    IFilterQuery filterQuery = _dataObjectHelper.ServiceAccess.FilterQueryService.CreateFilterQuery(new CreateFilterQueryProps(session, classFilter));
                    filterQuery.AddConstraint(new FilterQueryConstraintProps(dataAddress, wvOperator.wvOperatorEQ, value));
                    // For classes with a composite key, the view attribute "1" is added to the
                    // query before it runs.
                    if (externalClassThatThisExtends.HasCompositeKey)
                    {
                        filterQuery.AddViewAttribute("1", "");
                    }

                    // Only the first result row is read. If there is no row, matchValue keeps the
                    // original value. A row whose ID is 0 ends the lookup with 0.
                    IViewData nextViewData = filterQuery.Execute(1L).GetNextViewData();
                    if (nextViewData != null)
                    {
                        if (nextViewData.ID != 0)
                        {
                            matchValue = nextViewData.ID.ToString();
                        }
                        else
                        {
                            return 0L;
                        }
                    }
                }
            }

            IFilter filter = _dataObjectHelper.ServiceAccess.FilterService.CreateFilterInstance(session.DataSourceName, classID);
            IFilterQuery matchQuery = _dataObjectHelper.ServiceAccess.FilterQueryService.CreateFilterQuery(new CreateFilterQueryProps(session, filter));
            matchQuery.AddConstraint(new FilterQueryConstraintProps(dataAddressToMatch, wvOperator.wvOperatorEQ, matchValue));
            if (@class.HasCompositeKey)
            {
                matchQuery.AddViewAttribute("1", "");
            }

            IViewData matchViewData = matchQuery.Execute(1L).GetNextViewData();
            if (matchViewData != null)
            {
                result = matchViewData.ID;
            }

            return result;
        }

        /// <summary>
        /// An empty input returns an empty list without touching the database. Result rows are
        /// turned into objects of the distinct attribute's related class, and each id is read from
        /// that attribute's column.
        /// </summary>
        public ICoreObjectList<IObject> GetAssociatedObjects(ISession session, IClass wvClass, IAttribute distinctAttribute, IAttribute whereAttribute, IEnumerable<IObject> inClauseObjects)
        {
            if (!inClauseObjects.Any()) return new CoreObjectList<IObject>();
            var queryBuilder = new ObjectQueryBuilder();
            var dop = NewUnscopedDataOperation(session.DataSourceName);
            var query = queryBuilder.GetAssociatedObjects(wvClass, distinctAttribute, whereAttribute,
                inClauseObjects);
            var gdoList = dop.SelectGenericList(query, 0);
            return ObjectListFromGDOList(_dataObjectHelper, session, gdoList, distinctAttribute.RelatedClassID,
                distinctAttribute);
        }

        /// <summary>
        /// The username, inclause, date flag and date go straight to the query builder. Each
        /// returned row's CLASSID and OBJECTID columns decide which object is loaded.
        /// </summary>
        public ICoreObjectList<IObject> GetAllInactiveObjectsForUser(ISession session, string username, string inclause, bool constrainbydate, DateTime date)
        {
            DataOperation datOp = NewUnscopedDataOperation(session.DataSourceName);
            ObjectQueryBuilder objectQueryBuilder = new ObjectQueryBuilder();           
            CompiledOperation opRead = objectQueryBuilder.GetInactiveObjectsForUser(username, inclause, constrainbydate, date);
            GenericDataObjectList gdoList = datOp.SelectGenericList(opRead, 0);

            return ObjectListFromGDOList(_dataObjectHelper, session, gdoList);
        }

        /// <summary>
        /// Turns rows into read-only objects. With defaultClassID -1, each row's CLASSID picks the
        /// class. A lookup happens only when it differs from the previous row's, so classes 7, 7, 9
        /// cost two lookups. With any other defaultClassID, that class is looked up once and
        /// CLASSID is not read. objectIDFromAttribute, when given, names the column holding the id
        /// instead of OBJECTID.
        /// </summary>
        public static ICoreObjectList<IObject> ObjectListFromGDOList(IDataObjectHelper dataObjectHelper, ISession session, GenericDataObjectList gdoList, long defaultClassID = -1, IAttribute objectIDFromAttribute = null)
        {
            long lastClassid = -1;
            IClass lastClass = defaultClassID == -1 ? null : dataObjectHelper.ProviderAccess.ClassProvider.FromID(session.DataSourceName, defaultClassID);

            var objectList = new CoreObjectList<IObject>();

            foreach (GenericDataObject obj in gdoList)
            {
                if (defaultClassID == -1)
                {
                    var classid = Convert.ToInt64(obj[rmobject.Columns.CLASSID]);
                    if (classid != lastClassid)
                    {
                        lastClassid = classid;
                        lastClass = dataObjectHelper.ProviderAccess.ClassProvider.FromID(session.DataSourceName, classid);
                    }
                }
                long objectid = objectIDFromAttribute == null ? Convert.ToInt64(
                    obj[rmobject.Columns.OBJECTID]) : Convert.ToInt64(obj[objectIDFromAttribute.ColumnName]);

                objectList.Add(dataObjectHelper.ProviderAccess.ObjectProvider.GetObject(session, lastClass, objectid, GetObjectFlags.gofReadOnly));
            }
            return objectList;
        }

        /// <summary>
        /// Same mapping as the GenericDataObjectList overload, but each row is a dictionary keyed
        /// by column name. A missing CLASSID or id key therefore throws from the dictionary
        /// indexer.
        /// </summary>
        public static ICoreObjectList<IObject> ObjectListFromGDOList(IDataObjectHelper dataObjectHelper, ISession session, List<Dictionary<string, object>> columnValuePair, long defaultClassID = -1, IAttribute objectIDFromAttribute = null)
        {
            long lastClassid = -1;
            IClass lastClass = defaultClassID == -1 ? null : dataObjectHelper.ProviderAccess.ClassProvider.FromID(session.DataSourceName, defaultClassID);

            var objectList = new CoreObjectList<IObject>();

            foreach (var obj in columnValuePair)
            {
                if (defaultClassID == -1)
                {

                    var classid = Convert.ToInt64(obj[rmobject.Columns.CLASSID]);
                    if (classid != lastClassid)
                    {
                        lastClassid = classid;
                        lastClass = dataObjectHelper.ProviderAccess.ClassProvider.FromID(session.DataSourceName, classid);
                    }
                }
                long objectid = objectIDFromAttribute == null ? Convert.ToInt64(
                    obj[rmobject.Columns.OBJECTID]) : Convert.ToInt64(obj[objectIDFromAttribute.ColumnName]);

                // Objects are fetched with the read-only flag, in the same order as the input
                // rows.
                objectList.Add(dataObjectHelper.ProviderAccess.ObjectProvider.GetObject(session, lastClass, objectid, GetObjectFlags.gofReadOnly));
            }
            return objectList;
        }

    }
}
