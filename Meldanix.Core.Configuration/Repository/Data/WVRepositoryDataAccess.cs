/*
 * Reads and writes the case-management configuration rows of the repository database: classes,
 * attributes, filters, screens, components, mobile apps and their layout positions. Most methods
 * open a fresh legacy data operation or DatabaseContext per call and run either a prebuilt static
 * query, a WhereClause, or a DynamicQuery assembled from WVWhereClause items. When the
 * transaction-scoped constructor is used, the shared _transactionScope enlists every
 * DatabaseContext, so multi-step work such as creating association-class attributes, upserting
 * positions or deleting comments and their blobs lands in one transaction. New keys come from
 * KeyGenerator counters named by lower-cased table names. Helper families compute rows to delete
 * by comparing stored rows with a kept-id list, group joined rows into relationship dictionaries
 * and lists, and map V3 screens to classes from component property rows.
 */
using static Meldanix.Scanning.Extensions;
using System;
using OrderType = Meldanix.Data.Legacy.OrderType;
using Guard = Meldanix.Common.Guard;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;
using Meldanix.Core.Configuration.Repository.Items.WorkView;
using Meldanix.Core.Configuration.Repository.Items.WorkView.DataObjectContainer;
using Meldanix.Core.Workview.Data;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Localization;
using Meldanix.Logging;
using FenteLor;
using Meldanix.WorkView;


using Select = Meldanix.Data.StaticQuery.Select;
using DataType = Meldanix.Data.DataType;

namespace Meldanix.Core.Configuration.Repository.Data
{
    /// <summary>
    /// Data access for case-management configuration rows in the repository database. All queries
    /// run through NewDataOperation or GetDatabaseContext, so they join the ambient transaction
    /// when one was supplied.
    /// </summary>
    internal class WVRepositoryDataAccess : DataAccessBase, IWVRepositoryDataAccess
    {
        /// <summary>
        /// Re-exposes the base class's data source name as public. The getter only forwards, so the
        /// value is whatever the base constructor established: the repository's name for the first
        /// and third constructors, and whatever the base derives from the transaction scope for the
        /// second.
        /// </summary>
        public new string DataSourceName
        {
            get
            {
                return base.DataSourceName;
            }
        }

        /// <summary>
        /// Keeps the repository access object for the relationship loads in
        /// getClassIDAndV3ScreenPairs. There is no transaction scope, so each context it opens runs
        /// on its own.
        /// </summary>
        public WVRepositoryDataAccess(RepositoryDataAccess repositoryDataAccess) : base(repositoryDataAccess.DataSourceName)
        {
            // The repository access object is used only by getClassIDAndV3ScreenPairs, which loads
            // component-property relationships through it.
            _repositoryDataAccess = repositoryDataAccess;
            // The base constructor has already run here, so this.DataSourceName is set before the
            // admin helper is built from it.
            _adminDataAccess = new WVAdminOperationsDataAccess(this.DataSourceName);
        }

        /// <summary>
        /// The transaction-scoped constructor also keeps repositoryDataAccess for the relationship
        /// loads in getClassIDAndV3ScreenPairs.
        /// </summary>
        public WVRepositoryDataAccess(RepositoryDataAccess repositoryDataAccess, TransactionScope transactionScope) : base(transactionScope)
        {
            // Set first so the same repository access path works whether or not a transaction
            // scope is given.
            _repositoryDataAccess = repositoryDataAccess;
            _adminDataAccess = new WVAdminOperationsDataAccess(this.DataSourceName);
            // Stored last. GetDatabaseContext and DeleteObjectComment read this field later, so it
            // must be set before any query method is called on this instance.
            _transactionScope = transactionScope;
        }

        /// <summary>
        /// This constructor sets neither _repositoryDataAccess nor _adminDataAccess.
        /// </summary>
        public WVRepositoryDataAccess(string dataSourceName) : base(dataSourceName) { }

        /// <summary>
        /// Each enum value is cast to long for the IN list. Placeholders bind in query order: the
        /// wanted property types first, then the component types to leave out. Rows are
        /// component-plus-property pairs ordered by component id, so one component's properties are
        /// adjacent.
        /// </summary>
        public IEnumerable<AggregateDataObject> GetAllPropertiesOfTypesExcludingTypes(IEnumerable<ComponentProperty> propertyTypes,IEnumerable<ComponentType> excludeTypes)
        {
            var dataOp = this.NewDataOperation();
            return (_getAllPropertyTypesExcludingTypes.ExecuteList(dataOp,
                new InClauseList(propertyTypes.Select(o => (long)o)),
                new InClauseList(excludeTypes.Select(o => (long)o))));
        }

        /// <summary>
        /// Unlike the non-mobile variant, the enum values are handed to InClauseList without a cast
        /// to long.
        /// </summary>
        public IEnumerable<AggregateDataObject> GetAllPropertyTypesForMobile(IEnumerable<MobileComponentProperty> propertyTypes)
        {
            var dataOp = this.NewDataOperation();
            return (_getAllPropertyTypesForMobile.ExecuteList(dataOp,
                new InClauseList(propertyTypes)));
        }

        /// <summary>
        /// Returns property rows of every component whose PRIMARYCOMPONENTID equals the given id,
        /// ordered by component id so each component's properties arrive together.
        /// </summary>
        public IEnumerable<AggregateDataObject> GetPropertiesForPrimaryComponent(Int64 primaryComponentID)
        {
            var dataOp = this.NewDataOperation();
            return (_getPropertiesForPrimaryComponent.ExecuteList(dataOp,
                primaryComponentID));
        }

        /// <summary>
        /// Same join and ordering as GetPropertiesForPrimaryComponent, but over script rows.
        /// </summary>
        public IEnumerable<AggregateDataObject> GetScriptsForPrimaryComponent(Int64 primaryComponentID)
        {
            var dataOp = this.NewDataOperation();
            return (_getScriptsForPrimaryComponent.ExecuteList(dataOp,
                primaryComponentID));
        }

        /// <summary>
        /// Same join and ordering as GetPropertiesForPrimaryComponent, but over style rows.
        /// </summary>
        public IEnumerable<AggregateDataObject> GetStylesForPrimaryComponent(Int64 primaryComponentID)
        {
            var dataOp = this.NewDataOperation();
            return (_getStylesForPrimaryComponent.ExecuteList(dataOp,
                primaryComponentID));
        }

        /// <summary>
        /// Components are tied to the app through their page: a component's PRIMARYCOMPONENTID must
        /// equal a page id of the app. Rows hold component and property columns, ordered by the
        /// component SEQNUM.
        /// </summary>
        public IEnumerable<AggregateDataObject> GetComponentsAndPropertiesForMobileApp(Int64 appID)
        {
            var dataOp = this.NewDataOperation();
            return (_getComponentsAndPropertiesForMobileApp.ExecuteList(dataOp,
                appID));
        }

        /// <summary>
        /// Same page-based join as GetComponentsAndPropertiesForMobileApp without the property
        /// rows; ordered by SEQNUM.
        /// </summary>
        public IEnumerable<AggregateDataObject> GetComponentsForMobileApp(Int64 appID)
        {
            var dataOp = this.NewDataOperation();
            return (_getComponentsForMobileApp.ExecuteList(dataOp,
                appID));
        }

        /// <summary>
        /// Each fab is reached through its component and that component's page, so only fabs on
        /// components placed on a page of the app are returned, with one row per fab property.
        /// </summary>
        public IEnumerable<AggregateDataObject> GetFabAndPropertiesForMobileApp(Int64 appID)
        {
            var dataOp = this.NewDataOperation();
            return (_getFabAndPropertiesForMobileApp.ExecuteList(dataOp,
                appID));
        }

        /// <summary>
        /// Same join path as GetFabAndPropertiesForMobileApp but one row per fab, ordered by the
        /// fab SEQNUM.
        /// </summary>
        public IEnumerable<AggregateDataObject> GetFabsForMobileApp(Int64 appID)
        {
            var dataOp = this.NewDataOperation();
            return (_getFabsForApp.ExecuteList(dataOp,
                appID));
        }

        /// <summary>
        /// Returns operation rows whose object key is a fab of the app and whose object type is
        /// MobileFab, ordered by operation SEQNUM.
        /// </summary>
        public IEnumerable<AggregateDataObject> GetFabOperationsForApp(Int64 appID)
        {
            var dataOp = this.NewDataOperation();
            return (_getFabOperationsForApp.ExecuteList(dataOp,
                appID));
        }

        /// <summary>
        /// Takes no app id: it returns fab operations across all apps whose OPERATIONPROPERTY is
        /// not None, together with the owning component's columns.
        /// </summary>
        public IEnumerable<AggregateDataObject> GetFabOperationsReferencingIDs()
        {
            var dataOp = this.NewDataOperation();
            return (_getFabOperationsReferencingIDs.ExecuteList(dataOp));
        }

        /// <summary>
        /// Operations here are keyed directly to a component, not a fab, and limited to the
        /// MobileComponent object type.
        /// </summary>
        public IEnumerable<AggregateDataObject> GetMobileComponentOperationsForApp(Int64 appID)
        {
            var dataOp = this.NewDataOperation();
            return (_getComponentOperationsForApp.ExecuteList(dataOp,
                appID));
        }

        /// <summary>
        /// Component counterpart of GetFabOperationsReferencingIDs, across all apps.
        /// </summary>
        public IEnumerable<AggregateDataObject> GetMobileComponentOperationsReferencingIDs()
        {
            var dataOp = this.NewDataOperation();
            return (_getComponentOperationsReferencingIDs.ExecuteList(dataOp));
        }

        /// <summary>
        /// Returns user-group rows of the fixed object type in _getMobilePageUsersForApp that are
        /// keyed by this app id.
        /// </summary>
        public IEnumerable<AggregateDataObject> GetMobilePageUsersForApp(Int64 appID)
        {
            var dataOp = this.NewDataOperation();
            return (_getMobilePageUsersForApp.ExecuteList(dataOp,
                appID));
        }

        /// <summary>
        /// Deletes the comments attached to one object. Blobs are removed first, while their
        /// numbers can still be read from the comment rows.
        /// </summary>
        public void DeleteObjectComment(long objectID, Meldanix.Core.Workflow.Common.Enumerations.ObjectCommentsObjectType objectType)
        {
            // One data operation serves the select and the final delete, so both run on the same
            // connection path.
            var dataop = this.NewDataOperation();
            var wc = new WhereClause();
            wc.Add(objectcomments.Columns.OBJECTNUM, objectID);
            // The enum is stored as its numeric value, so it is converted to long to match the
            // column.
            wc.Add(objectcomments.Columns.OBJECTTYPE, Convert.ToInt64(objectType));
            // Only rows that own a blob are loaded for blob cleanup. Rows with blob number 0 are
            // still removed by the second delete.
            wc.Add(objectcomments.Columns.OBBLOBNUM, 0, Operator.NotEquals);
            // Loads the comment rows that own a blob, for the blob pass that follows.
            var objectComments = dataop.SelectList<DataObjectList<objectcomments>>(wc);
            foreach (objectcomments objComm in objectComments)
            {
                if (objComm.obblobnum != 0)
                {
                    // Blob deletion uses _transactionScope, which is null unless the
                    // transaction-scoped constructor was used.
                    BlobAccess<objectdocumentation>.DeleteBlob(_transactionScope, objComm.obblobnum);
                }
            }
            // A fresh where clause is built so that the not-zero blob filter does not narrow the
            // row delete.
            wc = new WhereClause();
            wc.Add(objectcomments.Columns.OBJECTNUM, objectID);
            wc.Add(objectcomments.Columns.OBJECTTYPE, Convert.ToInt64(objectType));
            // Removes every comment row for the object and type, with or without a blob, after all
            // blobs are gone.
            dataop.Delete<objectcomments>(wc);
        }

        /// <summary>
        /// The key column is given by name, so any column can be used; Select returns one object.
        /// Callers in this class, such as GetAttributeType and the locking-password methods, treat
        /// a null result as "no such row".
        /// </summary>
        public T GetWVConfigurationObjectByID<T>(string primaryKeyName, object value) where T : DataObject, new()
        {
            var dataOp = this.NewDataOperation();
            var whereClause = new WhereClause();
            whereClause.Add(primaryKeyName, value);
            return dataOp.Select<T>(whereClause);
        }

        /// <summary>
        /// The caller builds the whole where clause; the result is a single object from a new
        /// legacy data operation.
        /// </summary>
        public T GetWVConfigurationObject<T>(WhereClause whereClause) where T : DataObject, new()
        {
            return this.NewDataOperation().Select<T>(whereClause);
        }

        /// <summary>
        /// Runs on its own DatabaseContext rather than a legacy data operation. It joins
        /// _transactionScope only through GetDatabaseContext.
        /// </summary>
        public IEnumerable<T> GetWVConfigurationObject<T>(DynamicQuery dynamicQuery) where T : DataObject, new()
        {
            // Fails fast on a blank data source name before a context is opened.
            Guard.StringIsNotNullOrWhitespace(DataSourceName, "DataSourceName");

            // The projection to T is a deferred LINQ Select, so mapping happens while the caller
            // enumerates. Unlike the DataObjectList overloads, no null filtering is applied to the
            // mapped rows.
            return GetDatabaseContext(DataSourceName).Execute(dynamicQuery.Compile()).Select(x => x.GetDataObject<T>());
        }

        /// <summary>
        /// Wraps one column condition as a one-item list for the list overload, so the same
        /// operator rules apply: only Equals, NotEquals, In and NotIn are accepted.
        /// </summary>
        public DataObjectList<T> GetWVConfigurationObjects<T>(DatabaseColumn columName, object columnValue, Operator op) where T : DataObject, new()
        {
            var whereClauseList = new List<WVWhereClause>();
            whereClauseList.Add(new WVWhereClause(columName, columnValue, op));
            return GetWVConfigurationObjects<T>(whereClauseList);
        }

        /// <summary>
        /// One-condition wrapper for the migrated overload that returns a plain list.
        /// </summary>
        public IEnumerable<T> GetWVConfigurationObjectsMigrated<T>(DatabaseColumn columName, object columnValue, Operator op) where T : DataObject, new()
        {
            var whereClauseList = new List<WVWhereClause>();
            whereClauseList.Add(new WVWhereClause(columName, columnValue, op));
            return GetWVConfigurationObjectsMigrated<T>(whereClauseList);
        }

        /// <summary>
        /// The two-argument WVWhereClause constructor supplies the operator; the result goes
        /// through the same dynamic query path.
        /// </summary>
        public DataObjectList<T> GetWVConfigurationObjects<T>(DatabaseColumn columName, object columnValue) where T : DataObject, new()
        {
            var whereClauseList = new List<WVWhereClause>();
            whereClauseList.Add(new WVWhereClause(columName, columnValue));
            return GetWVConfigurationObjects<T>(whereClauseList);
        }

        /// <summary>
        /// Counts rows of T where the column equals the value, using the legacy SelectCount rather
        /// than the dynamic query.
        /// </summary>
        public long GetWVConfigurationObjectsCount<T>(DatabaseColumn columName, object columnValue) where T : DataObject, new()
        {
            var dataOp = this.NewDataOperation();
            var whereClause = new WhereClause();
            whereClause.Add(columName, columnValue);
            return dataOp.SelectCount<T>(whereClause);
        }

        /// <summary>
        /// Builds one dynamic SELECT over T with each clause added in turn. Operators other than
        /// Equals, NotEquals, In and NotIn throw NotImplementedException. Rows that do not map to T
        /// are dropped rather than returned as null.
        /// </summary>
        public DataObjectList<T> GetWVConfigurationObjects<T>(IEnumerable<WVWhereClause> whereClauseList) where T : DataObject, new()
        {
            var query = new DynamicQuery();
            // Selects every column of T's table; each clause below is added as a separate where
            // part.
            var select = Meldanix.Data.DynamicQuery.Select.From<T>().End;
            query.Add(select);
            foreach (var clause in whereClauseList)
            {
                // This placeholder is always replaced by a case below or by the exception in the
                // default branch.
                Where where = Where.Column(clause.ColumnName).Equals.Value.End;
                // The operator chooses which SQL comparison the dynamic query emits; the value is
                // embedded as a constant, not bound later.
                switch (clause.Operator)
                {
                    case Operator.Equals:
                        where = Where.Column(clause.ColumnName).Equals.ConstantValue(clause.ColumnValue).End;
                        break;
                    case Operator.NotEquals:
                        where = Where.Column(clause.ColumnName).NotEquals.ConstantValue(clause.ColumnValue).End;
                        break;
                    case Operator.In:
                        // For In and NotIn, ColumnValue must be an IEnumerable. The "as" cast
                        // gives null for anything else.
                        var idValuesIN = new InClauseList(clause.ColumnValue as IEnumerable);
                        where = Where.Column(clause.ColumnName).In.ConstantValues(idValuesIN).End;
                        break;
                    case Operator.NotIn:
                        // NotIn has the same IEnumerable requirement as In; GetToBeDeletedIds
                        // relies on this branch with its List<long> of kept ids.
                        var idValues = new InClauseList(clause.ColumnValue as IEnumerable);
                        where = Where.Column(clause.ColumnName).NotIn.ConstantValues(idValues).End;
                        break;
                    default:
                        throw new NotImplementedException();
                }
                // Each where part is added in list order; the query builder joins them, and the
                // GetToBeDeletedIds callers rely on the result narrowing to rows meeting every
                // condition.
                query.Add(where);
            }
            // The query is compiled only after every where clause has been added.
            var allDBObject = query.Compile().ExecuteList(NewDataOperation());
            // Collects only rows that map to T; the result list keeps database order.
            var ret = new DataObjectList<T>();
            foreach (var att in allDBObject)
            {
                T attTypeDBObject = att.GetDataObject<T>();
                if (attTypeDBObject != null) { ret.Add(attTypeDBObject); }
            }
            return ret;
        }

        /// <summary>
        /// Same as the DataObjectList overload, but returns a plain List&lt;T&gt;.
        /// </summary>
        public IEnumerable<T> GetWVConfigurationObjectsMigrated<T>(IEnumerable<WVWhereClause> whereClauseList) where T : DataObject, new()
        {
            // Body matches the DataObjectList overload line for line; a change to the operator
            // switch must be made in both.
            var query = new DynamicQuery();
            var select = Meldanix.Data.DynamicQuery.Select.From<T>().End;
            query.Add(select);
            foreach (var clause in whereClauseList)
            {
                Where where = Where.Column(clause.ColumnName).Equals.Value.End;
                // Same operator mapping as the DataObjectList overload.
                switch (clause.Operator)
                {
                    case Operator.Equals:
                        where = Where.Column(clause.ColumnName).Equals.ConstantValue(clause.ColumnValue).End;
                        break;
                    case Operator.NotEquals:
                        where = Where.Column(clause.ColumnName).NotEquals.ConstantValue(clause.ColumnValue).End;
                        break;
                    case Operator.In:
                        var idValuesIN = new InClauseList(clause.ColumnValue as IEnumerable);
                        where = Where.Column(clause.ColumnName).In.ConstantValues(idValuesIN).End;
                        break;
                    case Operator.NotIn:
                        var idValues = new InClauseList(clause.ColumnValue as IEnumerable);
                        where = Where.Column(clause.ColumnName).NotIn.ConstantValues(idValues).End;
                        break;
                    default:
                        throw new NotImplementedException();
                }
                query.Add(where);
            }
            IList<T> ret;
            // Compiled after all conditions are added and run on a fresh legacy data operation.
            var allDBObject = query.Compile().ExecuteList(NewDataOperation());
            ret = new List<T>();
            foreach (var att in allDBObject)
            {
                T attTypeDBObject = att.GetDataObject<T>();
                if (attTypeDBObject != null) { ret.Add(attTypeDBObject); }
            }
            return ret;
        }

        /// <summary>
        /// Returns every row of T where the column equals the single value, through the legacy
        /// SelectList.
        /// </summary>
        public DataObjectList<T> GetWVConfigurationObjectByIDList<T>(DatabaseColumn columnaName, object value) where T : DataObject, new()
        {
            var dataOp = NewDataOperation();
            var whereClause = new WhereClause();
            whereClause.Add(columnaName, value);
            return dataOp.SelectList<DataObjectList<T>>(whereClause);
        }

        /// <summary>
        /// The dataSourceName parameter hides the DataSourceName property. The context is opened on
        /// the caller's source, not this instance's.
        /// </summary>
        public IEnumerable<T> GetWVConfigurationObjectByIDList<T>(DynamicQuery dynamicQuery, string DataSourceName) where T : DataObject, new()
        {
            // Execution runs on a context for the given source, enlisted in _transactionScope when
            // set; mapping to T is deferred until enumeration.
            return GetDatabaseContext(DataSourceName).Execute(dynamicQuery.Compile()).Select(x => x.GetDataObject<T>());
        }

        /// <summary>
        /// The id list becomes a single In condition, so the In branch of GetWVConfigurationObjects
        /// builds the query.
        /// </summary>
        public DataObjectList<T> GetWVConfigurationObjectByIDList<T>(DatabaseColumn columnName, IEnumerable<long> ids) where T : DataObject, new()
        {
            var whereClauseWithInOperator = new WVWhereClause(columnName, ids, Operator.In);
            // The single clause is presented as a one-element sequence for the list overload.
            return GetWVConfigurationObjects<T>(whereClauseWithInOperator.AsEnumerable());
        }

        /// <summary>
        /// Orders by rmcomponent's SEQNUM column whatever T is, so T's table must have a column of
        /// that name.
        /// </summary>
        public DataObjectList<T> GetSeqNumOrderedChildren<T>(DatabaseColumn parentIDColumnName, long parentID) where T : DataObject, new()
        {
            var orderClause = new OrderClause();
            orderClause.Add(rmcomponent.Columns.SEQNUM.ColumnName, OrderType.Ascending);
            // Delegates to the OrderClause overload, so the rows come back ascending by sequence
            // number under the given parent.
            return GetWVConfigurationObjectByIDList<T>(parentIDColumnName, parentID, orderClause);
        }

        /// <summary>
        /// Orders by the SEQUENCEID column name taken from rmapplicationclasses, so T's table needs
        /// a SEQUENCEID column.
        /// </summary>
        public DataObjectList<T> GetSequenceIDOrderedChildren<T>(DatabaseColumn parentIDColumnName, long parentID) where T : DataObject, new()
        {
            var orderClause = new OrderClause();
            orderClause.Add(rmapplicationclasses.Columns.SEQUENCEID.ColumnName, OrderType.Ascending);
            // Same path as GetSeqNumOrderedChildren, with the sequence column taken from a
            // different table definition.
            return GetWVConfigurationObjectByIDList<T>(parentIDColumnName, parentID, orderClause);
        }

        /// <summary>
        /// Internal variant taking a caller-built where clause, so several conditions can be
        /// combined.
        /// </summary>
        internal DataObjectList<T> GetWVConfigurationObjectByIDList<T>(WhereClause whereClause) where T : DataObject, new()
        {
            var dataOp = NewDataOperation();
            return dataOp.SelectList<DataObjectList<T>>(whereClause);
        }

        /// <summary>
        /// Legacy path: the where clause filters on one column and the OrderClause sorts, both
        /// handled by SelectList.
        /// </summary>
        public DataObjectList<T> GetWVConfigurationObjectByIDList<T>(DatabaseColumn columnaName, object value, OrderClause orderClause) where T : DataObject, new()
        {
            var dataOperation = NewDataOperation();
            var whereClause = new WhereClause();
            whereClause.Add(columnaName, value);
            return dataOperation.SelectList<DataObjectList<T>>(whereClause, orderClause);
        }

        /// <summary>
        /// Order items are added after the WHERE. A null orderList leaves the result order up to
        /// the database.
        /// </summary>
        public IEnumerable<T> GetWVConfigurationObjectByIDList<T>(DatabaseColumn columnaName, object value, IList<Order> orderList = null) where T : DataObject, new()
        {
            // Uses this instance's data source; the context joins the transaction scope when one
            // exists.
            var dbContext = GetDatabaseContext(DataSourceName);

            DynamicQuery query = new DynamicQuery();

            query.Add(Meldanix.Data.DynamicQuery.Select.From<T>().End);

            // Equality on one column with the value embedded as a constant.
            query.Add(Where.Column(columnaName).Equals.ConstantValue(value).End);

            if (orderList != null)
            {
                foreach (var item in orderList)
                {
                    // Order items are added to the same query after the where part, so they sort
                    // the selected rows.
                    query.Add(item);
                }
            }

            return dbContext.Execute(query.Compile()).Select(x => x.GetDataObject<T>());
        }

        /// <summary>
        /// Always returns 0, never the key of the new row. Callers must set and read the key on
        /// dbobject themselves.
        /// </summary>
        public long CreateWVConfigurationObject<T>(T dbobject) where T : class, IDataState, IDataLoadable
        {
            // The insert runs on a new legacy operation, which joins the ambient transaction like
            // the other legacy calls.
            var dataOp = this.NewDataOperation();
            dataOp.Insert<T>(dbobject);
            return 0;
        }

        /// <summary>
        /// Always reports true; the update's own result is not checked.
        /// </summary>
        internal bool UpdateWVConfigurationObjectLegacy<T>(T dbobject, WhereClause where, string[] setColumns) where T : class, IDataState, IDataLoadable
        {
            var dataOp = this.NewDataOperation();
            dataOp.Update<T>(dbobject, where, setColumns);
            return true;
        }

        /// <summary>
        /// Returns true only when at least one row was changed.
        /// </summary>
        internal bool UpdateWVConfigurationObjectLegacy(string dataSourceName, IModifierQuery modifierQuery)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

            // Execute returns the number of affected rows, so zero matching rows gives false.
            return GetDatabaseContext(dataSourceName).Execute(modifierQuery) > 0;
        }

        /// <summary>
        /// With a null where or setColumns, the shape of the update is left to the data operation's
        /// defaults.
        /// </summary>
        public bool UpdateWVConfigurationObject<T>(T dbobject, WhereClause where = null, string[] setColumns = null) where T : class, IDataState, IDataLoadable
        {
            // Returns true whether or not any row matched.
            var dataOp = this.NewDataOperation();
            dataOp.Update<T>(dbobject, where, setColumns);
            return true;
        }

        /// <summary>
        /// Explicit interface implementation that forwards with a null where clause, leaving only
        /// the column list to narrow the update.
        /// </summary>
        bool IWVRepositoryDataAccess.UpdateWVConfigurationObject<T>(T dbobject, string[] setColumns)
        {
            return UpdateWVConfigurationObject<T>(dbobject, setColumns: setColumns);
        }

        public void DeleteWVConfigurationObjectByIDList<T>(DatabaseColumn primaryKeyName, IEnumerable<Int64> idList) where T : DataObject, new()
        {
            // The IN list is a placeholder bound at Execute, so the same query shape serves any
            // number of ids.
            Meldanix.Data.Delete<T>.Where.Column(primaryKeyName).In
                     .Values
                     .EndQuery
                     .Execute(this.NewDataOperation(), new InClauseList(idList));
        }

        /// <summary>
        /// String-keyed variant for tables whose key column holds text.
        /// </summary>
        internal void DeleteWVConfigurationObjectByIDList<T>(DatabaseColumn primaryKeyName, IEnumerable<String> idList) where T : DataObject, new()
        {
            Meldanix.Data.Delete<T>.Where.Column(primaryKeyName).In
                     .Values
                     .EndQuery
                     .Execute(this.NewDataOperation(), new InClauseList(idList));
        }

        public bool DeleteWVConfigurationObject<T>(T dbobject) where T : class, IDataState, IDataLoadable
        {
            var dataOp = this.NewDataOperation();

            // The row to delete is identified from the object itself by the data operation.
            dataOp.Delete<T>(dbobject);
            return true;
        }

        /// <summary>
        /// The second parameter is the key value, not an object; the delete is built as a constant
        /// equality and run on a context. Returns true whatever the row count.
        /// </summary>
        public bool DeleteWVConfigurationObject<T>(DatabaseColumn primaryKeyColumn, long dbobject) where T : DataObject, new()
        {
            var dbContext = GetDatabaseContext(DataSourceName);

            var deleteQuery = Meldanix.Data.Delete<T>.Where.Column(primaryKeyColumn).Equals.ConstantValue(dbobject).EndQuery;

            dbContext.Execute(deleteQuery);

            return true;
        }

        /// <summary>
        /// Each call creates a new DatabaseContext. When a transaction scope is present, every
        /// context is enlisted in that same transaction, so work stays atomic with NewDataOperation
        /// calls.
        /// </summary>
        public DatabaseContext GetDatabaseContext(string dataSourceName)
        {
            // Rejects a blank source name before a context is created.
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

            DatabaseContext dbContext = new DatabaseContext(dataSourceName);

            if (_transactionScope != null)
            {
                // Enlisting here is what makes context-based work share the caller's transaction;
                // without a scope each context commits on its own.
                dbContext.UseTransaction(_transactionScope.Transaction);
            }

            return dbContext;
        }

        /// <summary>
        /// Runs the caller's modifier query on the given source; the affected row count is ignored
        /// and true is returned.
        /// </summary>
        public bool DeleteWVConfigurationObjects<T>(IModifierQuery modifierQuery, string dataSourceName) where T : DataObject, new()
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");

            GetDatabaseContext(dataSourceName).Execute(modifierQuery);

            return true;
        }

        /// <summary>
        /// Same as the overload above but on this instance's data source.
        /// </summary>
        public bool DeleteWVConfigurationObjects<T>(IModifierQuery modifierQuery) where T : DataObject, new()
        {
            Guard.StringIsNotNullOrWhitespace(DataSourceName, "DataSourceName");

            GetDatabaseContext(DataSourceName).Execute(modifierQuery);

            return true;
        }

        /// <summary>
        /// Deletes every row of T matching the where clause; always returns true.
        /// </summary>
        public bool DeleteWVConfigurationObject<T>(WhereClause wh) where T : class, IDataState, IDataLoadable, new()
        {
            var dataOp = this.NewDataOperation();
            dataOp.Delete<T>(wh);
            return true;
        }

        /// <summary>
        /// Deletes rows where the first column equals a value and the second is in a list. The
        /// second ColumnValue must be an IEnumerable.
        /// </summary>
        internal void DeleteWVConfigurationObjectByEqualAndInOperator<T>(WVWhereClause whereClauseEqualOperator, WVWhereClause whereClauseWithInOperator) where T : DataObject, new()
        {
            // Placeholders bind in order: the equality value first, then the IN list built from
            // the second clause's value.
            Meldanix.Data.Delete<T>.Where
                .Column(whereClauseEqualOperator.ColumnName).Equals.Value.And
                .Column(whereClauseWithInOperator.ColumnName).In.Values
                .EndQuery
                .Execute(this.NewDataOperation(), whereClauseEqualOperator.ColumnValue, new InClauseList(whereClauseWithInOperator.ColumnValue as IEnumerable));
        }

        /// <summary>
        /// Returns the largest sequenceid among rows matching columnValue.
        /// GenerateClassAttributeObject adds 1 to it, so an empty set yields the first sequence 1
        /// only when the SQL max converts to 0.
        /// </summary>
        public long GetMaximumSequenceId<T>(DatabaseColumn columnName, object columnValue) where T : DataObject, new()
        {
            // The table definition lets a column named "sequenceid" be built for T's own table, so
            // T must have that column.
            var tableDef = TableDefinitionManager.GetTableDefinition<T>();
            var sequenceIDColumn = DatabaseColumn.Create("sequenceid", tableDef);
            // Runs SELECT MAX(sequenceid) from T filtered by one equality placeholder.
            var result = Select.Columns(sequenceIDColumn.SQLMaxOf()).From<T>()
                .Where.Column(columnName).Equals.Value.EndQuery.Execute(this.NewDataOperation(), columnValue);
            // The maximum is converted to long before it is returned to callers such as
            // GenerateClassAttributeObject.
            return Convert.ToInt64(result.GetSqlMax(sequenceIDColumn));
        }

        /// <summary>
        /// Behaves like GetMaximumSequenceId but on seqnum. Convert.ToDecimal turns a DBNull max
        /// into an exception rather than 0.
        /// </summary>
        public long GetMaximumSeqNum<T>(DatabaseColumn columnName, object columnValue) where T : DataObject, new()
        {
            var tableDef = TableDefinitionManager.GetTableDefinition<T>();
            // Same construction as GetMaximumSequenceId, but on a column named "seqnum".
            var seqNumIDColumn = DatabaseColumn.Create("seqnum", tableDef);
            var result = Select.Columns(seqNumIDColumn.SQLMaxOf()).From<T>()
                .Where.Column(columnName).Equals.Value.EndQuery.Execute(this.NewDataOperation(), columnValue);
            // The maximum passes through decimal before it is narrowed to long.
            decimal? dMaxSeqNum = Convert.ToDecimal(result.GetSqlMax(seqNumIDColumn));
            return dMaxSeqNum.HasValue ? Convert.ToInt64(dMaxSeqNum.Value) : 0;
        }

        /// <summary>
        /// The key name is lower-cased before calling KeyGenerator, so "RMCLASS" and "rmclass"
        /// share one counter.
        /// </summary>
        internal long GenerateWorkViewID(string typeName)
        {
            // Each call consumes a key from the counter named by the lower-cased type name in the
            // rmkey table.
            return KeyGenerator.GenerateKey<rmkey>(DataSourceName, typeName.ToLower());
        }

        /// <summary>
        /// Returns primary keys of rows that match the equality but are not in the kept list. An
        /// empty kept list returns nothing rather than selecting every row. Rows whose key maps to
        /// 0 are skipped.
        /// </summary>
        internal List<long> GetToBeDeletedIds<T>(Tuple<DatabaseColumn, object> equalWhereClauseCriteria, Tuple<DatabaseColumn, List<long>> notInWhereClauseCriteria) where T : DataObject, new()
        {
            var deletedIDs = new List<long>();

            // Guard against an empty kept list; with no ids, a NOT IN over nothing would select
            // every row matching the equality. Example: parent 7, kept [1, 2], stored rows with
            // keys 1, 2, 3 under parent 7 give [3].
            if (notInWhereClauseCriteria.Item2.Count > 0)
            {
                var whereClauseList = new List<WVWhereClause>();
                whereClauseList.Add(new WVWhereClause(equalWhereClauseCriteria.Item1, equalWhereClauseCriteria.Item2));
                whereClauseList.Add(new WVWhereClause(notInWhereClauseCriteria.Item1, notInWhereClauseCriteria.Item2, Operator.NotIn));

                // All conditions are combined in one dynamic query through the list overload.
                var objectList = GetWVConfigurationObjects<T>(whereClauseList);
                foreach (var attributeObject in objectList)
                {
                    // The key is read per row type; rows mapping to 0 are not added.
                    var typeToBeDeletedID = getTobeDeleteObjectID(attributeObject);
                    if (typeToBeDeletedID != 0)
                    {
                        deletedIDs.Add(typeToBeDeletedID);
                    }
                }
            }
            return deletedIDs;
        }

        /// <summary>
        /// Same as above with several equality conditions joined by AND. The empty-list guard again
        /// prevents all matching rows from being returned.
        /// </summary>
        internal List<long> GetToBeDeletedIds<T>(List<Tuple<DatabaseColumn, object>> equalWhereClauseCriteriaList, Tuple<DatabaseColumn, List<long>> notInWhereClauseCriteria) where T : DataObject, new()
        {
            var deletedIDs = new List<long>();
            var whereClauseList = new List<WVWhereClause>();
            // With an empty equality list but a non-empty kept list, the query has only the NOT IN
            // condition and returns every row of T outside the kept list.
            if (notInWhereClauseCriteria.Item2.Count > 0)
            {
                foreach (var equalWhereClauseCriteria in equalWhereClauseCriteriaList)
                {
                    whereClauseList.Add(new WVWhereClause(equalWhereClauseCriteria.Item1, equalWhereClauseCriteria.Item2));
                }
                whereClauseList.Add(new WVWhereClause(notInWhereClauseCriteria.Item1, notInWhereClauseCriteria.Item2, Operator.NotIn));
                // Every equality condition plus the NOT IN condition form one query.
                var objectList = GetWVConfigurationObjects<T>(whereClauseList);

                foreach (var attributeObject in objectList)
                {
                    var typeToBeDeletedID = getTobeDeleteObjectID(attributeObject);
                    if (typeToBeDeletedID != 0)
                    {
                        deletedIDs.Add(typeToBeDeletedID);
                    }
                }
            }
            return deletedIDs;
        }

        /// <summary>
        /// Maps already-loaded rows to their keys and drops zero keys. Unsupported row types throw.
        /// </summary>
        internal List<long> GetToBeDeletedIds<T>(List<T> attributeObjectList) where T : DataObject, new()
        {
            // Works on rows already in memory, so no query runs; null elements give 0 and are
            // skipped.
            var deletedIDs = new List<long>();
            foreach (var attributeObject in attributeObjectList)
            {
                var typeToBeDeletedID = getTobeDeleteObjectID(attributeObject);
                if (typeToBeDeletedID != 0)
                {
                    deletedIDs.Add(typeToBeDeletedID);
                }
            }

            return deletedIDs;
        }

        /// <summary>
        /// Returns whole rows instead of keys. An empty kept list returns an empty list.
        /// </summary>
        internal List<T> GetToBeDeletedObjects<T>(List<Tuple<DatabaseColumn, object>> equalWhereClauseCriteriaList, Tuple<DatabaseColumn, List<long>> notInWhereClauseCriteria) where T : DataObject, new()
        {
            // Despite its name this list holds the row objects themselves.
            var deletedIDs = new List<T>();
            var whereClauseList = new List<WVWhereClause>();

            // Same empty-kept-list guard as GetToBeDeletedIds.
            if (notInWhereClauseCriteria.Item2.Count > 0)
            {
                foreach (var equalWhereClauseCriteria in equalWhereClauseCriteriaList)
                {
                    whereClauseList.Add(new WVWhereClause(equalWhereClauseCriteria.Item1, equalWhereClauseCriteria.Item2));
                }
                whereClauseList.Add(new WVWhereClause(notInWhereClauseCriteria.Item1, notInWhereClauseCriteria.Item2, Operator.NotIn));
                var objectList = GetWVConfigurationObjects<T>(whereClauseList);
                foreach (var attributeObject in objectList)
                {
                    deletedIDs.Add(attributeObject);
                }
            }
            return deletedIDs;
        }

        /// <summary>
        /// Unlike GetToBeDeletedIds, an empty notInIDs here deletes every row matching the
        /// equality. The unused in-list value is still passed to Execute.
        /// </summary>
        public void DeleteObjectsEqualButNotIn<T>(DatabaseColumn equalColumn, Object equalToValue, DatabaseColumn notInColumn, ICollection<long> notInIDs) where T : DataObject, new()
        {
            IModifierQuery<T> query = null;

            // Chooses between the two query shapes. Example: equality parent 5 with kept {10, 11}
            // deletes rows under parent 5 whose key is neither 10 nor 11.
            if (notInIDs.Count > 0)
            {
                query = Meldanix.Data.Delete<T>.Where
                             .Column(equalColumn).Equals.ConstantValue(equalToValue).And
                           .Column(notInColumn).NotIn.Values.EndQuery;
            }
            else
            {
                query = Meldanix.Data.Delete<T>.Where.Column(equalColumn).Equals.ConstantValue(equalToValue).EndQuery;
            }

            // The IN list is bound to the NotIn placeholder of the first query shape.
            query.Execute(this.NewDataOperation(), new InClauseList(notInIDs));
        }

        /// <summary>
        /// Single-equality variant returning row objects; an empty kept list returns an empty list.
        /// </summary>
        internal List<T> GetToBeDeletedObjects<T>(Tuple<DatabaseColumn, object> equalWhereClauseCriteria, Tuple<DatabaseColumn, List<long>> notInWhereClauseCriteria) where T : DataObject, new()
        {
            var deletedIDs = new List<T>();
            var whereClauseList = new List<WVWhereClause>();

            if (notInWhereClauseCriteria.Item2.Count > 0)
            {
                whereClauseList.Add(new WVWhereClause(equalWhereClauseCriteria.Item1, equalWhereClauseCriteria.Item2));
                whereClauseList.Add(new WVWhereClause(notInWhereClauseCriteria.Item1, notInWhereClauseCriteria.Item2, Operator.NotIn));
                var objectList = GetWVConfigurationObjects<T>(whereClauseList);
                foreach (var attributeObject in objectList)
                {
                    deletedIDs.Add(attributeObject);
                }
            }
            return deletedIDs;
        }

        /// <summary>
        /// Maps each supported row type to its own key column. A null row yields 0, which callers
        /// treat as "nothing to delete". A new table type must be added here, or it throws
        /// NotImplementedException.
        /// </summary>
        private static long getTobeDeleteObjectID<T>(T attributeObject)
        {
            if (attributeObject != null)
            {
                // Types are tested in this order and the first match wins; since "is" also matches
                // derived types, a subtype of a listed type returns the listed type's key.
                if (attributeObject is rmfulltextattribute)
                {
                    return (attributeObject as rmfulltextattribute).fulltextattributeid;
                }
                else if (attributeObject is rmattributekeytype)
                {
                    return (attributeObject as rmattributekeytype).attrkeytypeid;
                }
                else if (attributeObject is rmfilterentryattribute)
                {
                    return (attributeObject as rmfilterentryattribute).filterentryid;
                }
                else if (attributeObject is rmclassdoctype)
                {
                    // For this type the value returned is the item type number, not a separate row
                    // key.
                    return (attributeObject as rmclassdoctype).itemtypenum;
                }
                else if (attributeObject is rmcalendarxfilter)
                {
                    return (attributeObject as rmcalendarxfilter).filterid;
                }
                else if (attributeObject is rmdatasetvalue)
                {
                    return (attributeObject as rmdatasetvalue).dsvalueid;
                }
                else if (attributeObject is rmdocfolderdoctype)
                {
                    return (attributeObject as rmdocfolderdoctype).docfolderdoctypeid;
                }
                else if (attributeObject is userghscatalog)
                {
                    // For this type the value returned is the user group number.
                    return (attributeObject as userghscatalog).usergroupnum;
                }
                else if (attributeObject is rmfiltersort)
                {
                    return (attributeObject as rmfiltersort).filtersortid;
                }
                else if (attributeObject is rmfilterviewattribute)
                {
                    return (attributeObject as rmfilterviewattribute).filterviewattributeid;
                }
                else if (attributeObject is rmfilterconstraint)
                {
                    return (attributeObject as rmfilterconstraint).filterconstraintid;
                }
                else if (attributeObject is rmdoctypeassociation)
                {
                    return (attributeObject as rmdoctypeassociation).doctypeassocid;
                }
                else if (attributeObject is timerwindow)
                {
                    return (attributeObject as timerwindow).timerwindownum;
                }
                else if (attributeObject is rmusersecurityattribute)
                {
                    return (attributeObject as rmusersecurityattribute).usersecurityattributeid;
                }
                else if (attributeObject is rmclasssecurityattribute)
                {
                    return (attributeObject as rmclasssecurityattribute).classsecurityattributeid;
                }
                else if (attributeObject is rmconstraint)
                {
                    return (attributeObject as rmconstraint).rmconstraintid;
                }
                else
                {
                    throw new NotImplementedException();
                }
            }
            return 0;
        }

        internal static rmattribute CreateAssociationClassAttribute(string dataSourceName, long relatedClassID)
        {
            // Uses "No Name", which is not one of the sequence names, so the result is always a
            // Related attribute.
            return CreateAssociationClassAttribute("No Name", dataSourceName, relatedClassID);
        }

        /// <summary>
        /// "sequence1ID" and "sequence2ID" become plain Number attributes with no related class.
        /// Every other name becomes a required Related attribute that points at relatedClassID.
        /// </summary>
        internal static rmattribute CreateAssociationClassAttribute(string attributeName, string dataSourceName, long relatedClassID)
        {
            var tableDef = TableDefinitionManager.GetTableDefinition<rmattribute>(false);
            var attribute = new rmattribute();
            // The attribute key comes from the rmattribute table name, lower-cased to match
            // GenerateWorkViewID.
            attribute.attributeid = KeyGenerator.GenerateKey<rmkey>(dataSourceName, tableDef.TableName.ToLower());
            // String.Equals here is ordinal and case-sensitive, so "Sequence1ID" takes the Related
            // branch.
            if (attributeName.Equals("sequence1ID") || attributeName.Equals("sequence2ID"))
            {
                attribute.displayname = attribute.attributename = attributeName;
                // The attribute type enum is stored as long in the datatype column.
                attribute.datatype = (long)Meldanix.WorkView.AttributeType.Number;
            }
            else
            {
                attribute.displayname = attribute.attributename = attributeName;
                attribute.relatedclassid = relatedClassID;
                // Marks the parent as required, which the sequence attributes do not get.
                attribute.bparentmustexist = 1;
                // Only this branch sets relatedclassid; the sequence attributes keep the default.
                attribute.datatype = (long)Meldanix.WorkView.AttributeType.Relation;
            }
            return attribute;
        }

        /// <summary>
        /// orderBy must not be null; it is iterated without a check.
        /// </summary>
        public IEnumerable<rmusergobject> GetAllUserGroupObjects(IList<Order> orderBy)
        {
            var dbContext = GetDatabaseContext(DataSourceName);

            DynamicQuery query = new DynamicQuery();

            query.Add(Meldanix.Data.DynamicQuery.Select.From<rmusergobject>().End);

            // Each Order item is appended after the select, so the rows come back sorted by these
            // items in list order.
            foreach (var item in orderBy)
            {
                query.Add(item);
            }

            return dbContext.Execute(query.Compile()).Select(x => x.GetDataObject<rmusergobject>());
        }

        public Meldanix.Data.Legacy.DataOperation GetDataoperator()
        {
            // Hands out a new legacy operation that behaves like the ones used internally, so
            // callers' work takes the same transaction path.
            return this.NewDataOperation();
        }

        internal List<long> GetClassDocTypeByID(long classId, ICollection docIdList)
        {
            List<long> classDocTypeList = new List<long>();
            var inClauseList = new InClauseList(docIdList);

            // Placeholders are the class id then the IN list. Example: class 4 with docIdList [10,
            // 11, 12] and linked rows for 10 and 12 returns [10, 12].
            DataObjectList<rmclassdoctype> outCollection = (_classDocTypesById
                                                         .ExecuteList<rmclassdoctype>(NewDataOperation(),
                                                         classId, inClauseList));
            classDocTypeList.AddRange(outCollection.Select(x => x.itemtypenum));
            return classDocTypeList;
        }

        internal List<long> GetToBeDeletedrmUsergObject(long objectType, long objectKey, ICollection list)
        {
            List<long> rmUsergObjectList = new List<long>();
            var inClauseList = new InClauseList(list);

            // Placeholders: object type, object key, then the kept group list. The result holds
            // rmobjectkey values of rows whose group is not in the kept list.
            DataObjectList<rmusergobject> outCollection = _deletedrmUsergObject.ExecuteList<rmusergobject>(NewDataOperation(),
                objectType, objectKey, inClauseList);
            rmUsergObjectList.AddRange(outCollection.Select(x => x.rmobjectkey));
            return rmUsergObjectList;
        }

        internal IEnumerable<userghscatalog> GetcatlogUsergObjects(long catlogId, ICollection list)
        {
            var dbContext = GetDatabaseContext(DataSourceName);
            var inClauseList = new InClauseList(list);
            // Returns rows for the catalog whose group number is in the list; mapping is deferred
            // until enumeration.
            return dbContext.Execute(_userghscatalogObjects,
                catlogId,
                inClauseList)
                .Select(x => x.GetDataObject<userghscatalog>());
        }

        /// <summary>
        /// The view name is spliced into DDL, so it is checked for illegal SQL characters first.
        /// The existence check comes before CREATE VIEW so the user gets a localized error instead
        /// of a database failure. Rights are granted only after the view exists.
        /// </summary>
        internal void CreateFilterUserFriendlyView(IFilter filter, Session session, string viewName)
        {
            Meldanix.Common.Core.WorkView.WorkViewUtilities.TestAndReportIfIllegalSQLCharacters(viewName, Strings.GetString("STR_WV_INVALID_SQL_IN_TOKEN"));
            // Admin operations use the session's data source, not this instance's.
            var wvOperationsDataAccess = new WVAdminOperationsDataAccess(session.DataSourceName);
            var dataOp = NewDataOperation();
            // The filter's SQL is generated with this instance's legacy operation and becomes the
            // body of the view.
            var filterSQL = ServiceProvider.GetRequiredService<IWorkViewUtility>().GetFilterSQLByID(session, filter, dataOp, false, true, true, true);
            if (wvOperationsDataAccess.CheckIfViewExists(viewName))
            {
                // The message names both the view and the filter's localized name.
                throw new InvalidOperationException(Strings.GetString("STR_RC_OS_FILTER_REPORT_VIEW_ALREADY_PRESENT", viewName, filter.NameLocalized));
            }
            // The view is always created in the dranerel schema.
            var sqlView = String.Format("Create View dranerel.{0} as {1}", viewName, filterSQL);
            // The DDL runs through the admin helper rather than the normal data operation.
            wvOperationsDataAccess.ExecuteSqlAsAdmin(sqlView);
            wvOperationsDataAccess.GrantRights(viewName);
        }

        internal void DropFilterUserFriendlyView(Session session, string viewName)
        {
            var wvOperationsDataAccess = new WVAdminOperationsDataAccess(session.DataSourceName);
            // Dropping only if the view exists means a missing view is not an error.
            wvOperationsDataAccess.DropIfViewExists(viewName);
        }

        internal void RollBackAlterQueries(List<AlterQuery> alterQueries)
        {
            // Rolls back in list order, which for the list ExecuteAlterQueries fills is the order
            // the queries were applied.
            foreach (var query in alterQueries)
            {
                query.Rollback();
            }
        }

        /// <summary>
        /// Placeholder values must match the query's placeholders in order.
        /// </summary>
        internal void ExecuteQuery<T>(IModifierQuery<T> query, params object[] placeholderValues) where T : DataObject, new()
        {
            // Runs on a new legacy operation, so it joins the ambient transaction like the other
            // legacy calls.
            query.Execute(NewDataOperation(), placeholderValues);
        }

        /// <summary>
        /// Only the status column is written, as 1 for active and 0 otherwise, on every script row
        /// for the object and script type.
        /// </summary>
        internal void SetUnityScriptHookActiveStatus(ObjectType objectType, long objectID, UnityScriptType scriptType, bool setActive)
        {
            // Only status is set on the object; the update below writes that single column, so
            // other fields left at their defaults are not written.
            var scriptObject = new rmunityscript()
            {
                status = (setActive == true) ? 1 : 0
            };
            WhereClause whereClause = new WhereClause();
            whereClause.Add(rmunityscript.Columns.OBJECTTYPE, (long)objectType);
            whereClause.Add(rmunityscript.Columns.OBJECTKEY, objectID);
            whereClause.Add(rmunityscript.Columns.SCRIPTTYPE, (long)scriptType);
            // Every row matching object type, key and script type gets the same status.
            NewDataOperation().Update(scriptObject, whereClause, new string[] { rmunityscript.Columns.STATUS });
        }

        internal void DeleteUnityScriptEvent(ObjectType objectType, long objectID, UnityScriptType scriptType)
        {
            WhereClause whereClause = new WhereClause();
            whereClause.Add(rmunityscript.Columns.OBJECTTYPE, (long)objectType);
            whereClause.Add(rmunityscript.Columns.OBJECTKEY, objectID);
            whereClause.Add(rmunityscript.Columns.SCRIPTTYPE, (long)scriptType);
            // Deletes every script row for that object and script type.
            NewDataOperation().Delete<rmunityscript>(whereClause);
        }

        /// <summary>
        /// Works as an upsert: first it updates the position, and only if no row matched does it
        /// generate a key and insert. The key is taken only on the insert path, so updates never
        /// consume keys.
        /// </summary>
        internal void SetClassPositionOnLayout(long appId, long classId, long xPos, long yPos)
        {
            var dataOp = NewDataOperation();
            var clsPosition = new rmappclasspositions()
            {
                applicationid = appId,
                classid = classId,
                xpos = xPos,
                ypos = yPos
            };
            WhereClause whereClause = new WhereClause();
            whereClause.Add(rmappclasspositions.Columns.APPLICATIONID, appId);
            whereClause.Add(rmappclasspositions.Columns.CLASSID, classId);
            // Update returns the affected row count. Example: app 3 and class 9 already placed
            // updates x and y and returns 1, so no insert runs; a first placement returns 0 and
            // falls to the insert.
            if (dataOp.Update<rmappclasspositions>(clsPosition, whereClause, new string[] { rmappclasspositions.Columns.XPOS, rmappclasspositions.Columns.YPOS }) == 0)
            {
                // The table-key enum name is lower-cased so it names the same counter that
                // GenerateWorkViewID would use for that table.
                clsPosition.appclassid = KeyGenerator.GenerateKey<rmkey>(DataSourceName, WVTableKeys.RMAPPCLASSPOSITIONS.ToString().ToLower());
                dataOp.Insert<rmappclasspositions>(clsPosition);
            }
        }

        /// <summary>
        /// Same upsert pattern as the class position, also covering width and height.
        /// </summary>
        internal void SetPagePositionOnLayout(long mobileAppId, long pageId, long xPos, long yPos, long width, long height)
        {
            var dataOp = NewDataOperation();
            var position = new rmapppageposition()
            {
                mobileappid = mobileAppId,
                mobileapppageid = pageId,
                xpos = xPos,
                ypos = yPos,
                width = width,
                height = height
            };
            WhereClause whereClause = new WhereClause();
            whereClause.Add(rmapppageposition.Columns.MOBILEAPPID, mobileAppId);
            whereClause.Add(rmapppageposition.Columns.MOBILEAPPPAGEID, pageId);
            // Position and size are updated together; zero rows affected means the page has no
            // position row yet.
            if (dataOp.Update<rmapppageposition>(position, whereClause, new string[] { rmapppageposition.Columns.XPOS, rmapppageposition.Columns.YPOS, rmapppageposition.Columns.WIDTH, rmapppageposition.Columns.HEIGHT }) == 0)
            {
                // A key is generated only when a new position row is inserted.
                position.apppagepositionid = KeyGenerator.GenerateKey<rmkey>(DataSourceName, WVTableKeys.RMAPPPAGEPOSITION.ToString().ToLower());
                dataOp.Insert<rmapppageposition>(position);
            }
        }

        internal DataObjectList<rmaction> GetActionListByActionType(ActionType actionType)
        {
            var dataOp = this.NewDataOperation();
            // The action type enum binds as long to the ACTIONTYPE placeholder.
            var types = _queryGetActionsByActionType.ExecuteList<rmaction>(dataOp,
                                (long)actionType);
            return types;
        }

        internal void DeleteWorkflowEventsForWV(long wfeventsource, long itemTypeID)
        {
            var dataOp = this.NewDataOperation();
            var whereClause = new WhereClause();
            whereClause.Add(workitemtypexwfevent.Columns.WFEVENTSOURCE, wfeventsource);
            whereClause.Add(workitemtypexwfevent.Columns.WORKITEMTYPENUM, itemTypeID);
            // Removes every link row for that event source and item type.
            dataOp.Delete<workitemtypexwfevent>(whereClause);
        }

        /// <summary>
        /// Counts objects in the given classes. An empty list returns 0 without a query. Any count
        /// over 1000 is reported as -1, so callers get either an exact small count or a "too many"
        /// signal.
        /// </summary>
        internal long GetClassObjectsCount(List<long> classIDList)
        {
            var classObjCount = 0L;
            // An empty list skips the query; InClauseList is never built from zero ids.
            if (classIDList.Count > 0)
            {
                var idValues = new InClauseList(classIDList);
                var dataOp = this.NewDataOperation();
                var resultSet = _queryObjectsByClassIDCount
                           .Execute(dataOp, idValues);
                // The count result is nullable; a null count leaves 0.
                var result = resultSet
                             .GetSqlCount(rmobject.Columns.OBJECTID);
                if (result != null)
                {
                    classObjCount = result.Value;
                }
                // Example: 1500 objects give -1; exactly 1000 gives 1000.
                if (classObjCount > 1000)
                {
                    classObjCount = -1;
                }
            }
            return classObjCount;
        }

        /// <summary>
        /// Clears the locked flag and the stored password in one update. Only those two columns are
        /// written, so encryptiontype and obuniqueid keep their old values. A missing application
        /// does nothing.
        /// </summary>
        internal void RemoveApplicationConfigurationLockingPassword(long applicationID)
        {
            // Loads the whole application row so its current flags can be edited in memory.
            var rmApplication = GetWVConfigurationObjectByID<rmapplication>(rmapplication.Columns.RMAPPLICATIONID, applicationID);
            if (rmApplication != null)
            {
                // SetFlag clears only the lock bit; other flag bits are kept.
                rmApplication.flags = rmApplication.flags.SetFlag(ApplicationFlags.ConfigurationLocked, false);
                rmApplication.encryptedpassword = String.Empty;
                WhereClause whereClause = new WhereClause();
                whereClause.Add(rmapplication.Columns.RMAPPLICATIONID, applicationID);
                // The update writes only the password and flags columns listed here.
                NewDataOperation().Update<rmapplication>(rmApplication, whereClause,
                    new string[] { rmapplication.Columns.ENCRYPTEDPASSWORD, rmapplication.Columns.FLAGS });
            }
        }

        /// <summary>
        /// Sets the locked flag together with the password, encryption type and unique id. A
        /// missing application does nothing.
        /// </summary>
        internal void SetApplicationConfigurationLockingPassword(long applicationID, string encryptedpassword, long encryptiontype, System.Int64 uniqueid)
        {
            var rmApplication = GetWVConfigurationObjectByID<rmapplication>(rmapplication.Columns.RMAPPLICATIONID, applicationID);
            if (rmApplication != null)
            {
                // Sets the lock bit while keeping the other flag bits.
                rmApplication.flags = rmApplication.flags.SetFlag(ApplicationFlags.ConfigurationLocked, true);
                rmApplication.encryptedpassword = encryptedpassword;
                rmApplication.encryptiontype = encryptiontype;
                rmApplication.obuniqueid = uniqueid;
                WhereClause whereClause = new WhereClause();
                whereClause.Add(rmapplication.Columns.RMAPPLICATIONID, applicationID);
                // Writes exactly the four columns changed above.
                NewDataOperation().Update<rmapplication>(rmApplication, whereClause,
                    new string[] { rmapplication.Columns.FLAGS,
                        rmapplication.Columns.ENCRYPTEDPASSWORD,
                        rmapplication.Columns.ENCRYPTIONTYPE,
                        rmapplication.Columns.OBUNIQUEID });
            }
        }

        /// <summary>
        /// Returns -1 when the attribute does not exist.
        /// </summary>
        internal long GetAttributeType(long attributeID)
        {
            var attribute = GetWVConfigurationObjectByID<rmattribute>(rmattribute.Columns.ATTRIBUTEID, attributeID);
            if (attribute != null)
            {
                // The datatype column holds the attribute type as a number.
                return attribute.datatype;
            }
            return -1;
        }

        /// <summary>
        /// The table and column names are formatted straight into SQL in the dranerel schema. Only the
        /// first row of the reader is read, which for COUNT is the single result.
        /// </summary>
        internal long GetCountOfCoulmnValuesInInstanceTable(string tableName, string coulmnName)
        {
            var countValue = 0L;

            // The block runs inside a transaction scope obtained from the base class and disposed
            // at its end.
            using (ObtainTransactionScope())
            {
                var provider = this.Database.Properties.DatabaseProvider;
                CompiledOperation selectCountVal = null;
                {
                    // The operation takes no parameters; all text comes from the format string.
                    selectCountVal = new CompiledOperation(string.Format("Select COUNT({0}) from dranerel.{1}", coulmnName, tableName), new ParameterInfo[0] { });
                }
                if (selectCountVal != null)
                {
                    // The reader is disposed after the first row is read.
                    using (IDataReader r = this.NewDataOperation().ExecuteReader(selectCountVal))
                    {
                        while (r.Read())
                        {
                            // The first column of the first row is converted to long; no rows
                            // leave the count at 0.
                            countValue = Convert.ToInt64(r.GetValue(0));
                            break;
                        }
                    }
                }
            }
            return countValue;
        }

        /// <summary>
        /// Each filter-related query binds 0 for USERNUM, so the rows returned are those with user
        /// 0 or a null user. Table keys not listed return null, not an empty list.
        /// </summary>
        internal IEnumerable<AggregateDataObject> ExecuteFilterSerilizationQuery(WVTableKeys tableName)
        {
            var dataOp = NewDataOperation();
            switch (tableName)
            {
                case WVTableKeys.RMFILTERVIEWATTRIBUTE:
                    // Every filter-related query binds this single value to the USERNUM
                    // placeholder.
                    return _filterSerializationViewAttributeQuery.ExecuteList(dataOp, 0);

                case WVTableKeys.RMFILTERCONSTRAINT:
                    return _filterSerializationConstraintAttributeQuery.ExecuteList(dataOp, 0);

                case WVTableKeys.RMFILTERSORT:
                    return _filterSerializationSorttAttributeQuery.ExecuteList(dataOp, 0);

                case WVTableKeys.RMFILTERENTRYATTRIBUTE:
                    return _filterSerializationEntryAttributeQuery.ExecuteList(dataOp, 0);

                case WVTableKeys.RMDOCTYPEASSOCIATION:
                    return _filterSerializationDocAssociationQuery.ExecuteList(dataOp, 0);

                case WVTableKeys.RMUNITYSCRIPT:
                    return _filterSerializationUnityScriptQuery.ExecuteList(dataOp, 0);

                default:
                    return null;
            }
        }

        internal IEnumerable<AggregateDataObject> GetAppsForGuid(Guid appGuid)
        {
            var dataOp = NewDataOperation();
            // Placeholders: the property enum, then the GUID as text. Convert.ToString on a Guid
            // gives the hyphenated lower-case form, so stored values must match that exact text.
            return _getAppsForGuid.ExecuteList(dataOp, MobileAppProperty.Guid, Convert.ToString(appGuid));
        }

        /// <summary>
        /// Only RMCONSTRAINT is supported. Any other key returns null.
        /// </summary>
        internal IEnumerable<AggregateDataObject> ExecuteConstraintSetSerializationQuery(WVTableKeys tableName)
        {
            var dataOp = NewDataOperation();
            switch (tableName)
            {
                case WVTableKeys.RMCONSTRAINT:
                    // This query has no placeholders and returns rows ordered by constraint
                    // sequence.
                    return _constraintSerializationAttributeQuery.ExecuteList(dataOp);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Groups rows by the value of keyColumnName, matched case-sensitively, and converts it to
        /// TKey. The first row for a key creates its list. Throws if a row lacks that column.
        /// </summary>
        public static Dictionary<TKey, List<T>> CreateRelationshipDictionary<TKey, T>(IEnumerable<AggregateDataObject> objList, string keyColumnName) where T : DataObject
        {
            var result = new Dictionary<TKey, List<T>>();
            foreach (var obj in objList)
            {
                // Each row is mapped to T first; the key is read from that object's column values.
                var relationship = obj.GetDataObject<T>();
                // ChangeType turns the stored value into TKey. Example: key column "classid" with
                // values 3, 3, 5 gives {3: [a, b], 5: [c]}.
                var pkey = (TKey)Convert.ChangeType(relationship.ColumnValues
                    .Where(o => string.Equals(o.ColumnName, keyColumnName, StringComparison.Ordinal))
                    .Select(o => o.Value).First(), typeof(TKey));
                List<T> relationships;
                if (!result.TryGetValue(pkey, out relationships))
                {
                    relationships = new List<T>();
                    result.Add(pkey, relationships);
                }
                relationships.Add(relationship);
            }
            return result;
        }

        /// <summary>
        /// Returns null when the component has no row for that property.
        /// </summary>
        public string GetComponentPropValue(Meldanix.WorkView.ComponentProperty property, long componentID)
        {
            var dataOp = NewDataOperation();
            // Placeholders: property as long, then component id. Execute returns one row, which
            // may not map to a property object.
            var compValue = _getPropertyValueForComponent.Execute(dataOp, (long)property, componentID)
                .GetDataObject<rmcomponentprop>();
            // The null-conditional gives null when no property row maps.
            return compValue?.value;
        }

        /// <summary>
        /// A missing or non-numeric value gives 0.
        /// </summary>
        public long GetComponentPropValueAsLong(Meldanix.WorkView.ComponentProperty property, long componentID)
        {
            long retVal;
            // TryParse returns false for null or text such as "abc", so those give 0; "42" gives
            // 42.
            if (long.TryParse(GetComponentPropValue(property, componentID), out retVal))
            {
                return retVal;
            }

            return 0;
        }

        public IEnumerable<AggregateDataObject> GetComponentsForGuid(Guid guid)
        {
            var dataOp = NewDataOperation();
            // The GUID is compared as text against the AppGuid property value of components.
            return _getComponentsForGuid.ExecuteList(dataOp, Convert.ToString(guid));
        }

        /// <summary>
        /// Builds one relationship item per distinct parent id, in first-seen order, and appends
        /// each child id to its parent's item.
        /// </summary>
        public static RepositoryRelationshipItemDataList CreateRelationshipList<TChild>(
            RepositoryItemType parentItemType,
            RepositoryRelationshipKey relationshipKey,
            IEnumerable<AggregateDataObject> objectList,
            Func<TChild, long> fnGetParentID,
            Func<TChild, long> fnGetChildID
            ) where TChild : DataObject, new()
        {
            var resultList = new RepositoryRelationshipItemDataList(parentItemType, relationshipKey);
            var parentToItemDic = new Dictionary<long, RepositoryRelationshipItemData>();
            // Example: rows (p1, c1), (p2, c2), (p1, c3) give items p1 with [c1, c3] and p2 with
            // [c2], in that order.
            foreach (var objRow in objectList)
            {
                var obj = objRow.GetDataObject<TChild>();
                var parentID = fnGetParentID.Invoke(obj);
                var childID = fnGetChildID.Invoke(obj);

                RepositoryRelationshipItemData relItemData;
                if (!parentToItemDic.TryGetValue(parentID, out relItemData))
                {
                    relItemData = new RepositoryRelationshipItemData(parentID);
                    // The item is added to the result only once, when its parent is first seen;
                    // later children are appended to the same object.
                    resultList.AddItem(relItemData);
                    parentToItemDic.Add(parentID, relItemData);
                }

                relItemData.AddRelationship(childID);
            }
            return resultList;
        }

        /// <summary>
        /// Only screens whose Behavior flags include IsDefault are kept. A class with two default
        /// screens makes Dictionary.Add throw.
        /// </summary>
        public Dictionary<long, long> GetClassID2DefaultV3ScreenID()
        {
            var classID2ScreenID = new Dictionary<long, long>();
            // The callback captures the dictionary, so pairs are recorded as
            // getClassIDAndV3ScreenPairs reports them, keyed by class.
            Action<long, long> fnProcessPair = (clsID, screenID) => { classID2ScreenID.Add(clsID, screenID); };
            getClassIDAndV3ScreenPairs(Meldanix.WorkView.ComponentScreenBehaviors.IsDefault,
                fnProcessPair);
            return classID2ScreenID;
        }

        /// <summary>
        /// Passing None skips the behavior filter, so every valid V3 screen is mapped to its class.
        /// </summary>
        public Dictionary<long, long> GetV3ScreenID2ClassID()
        {
            var screenID2ClassID = new Dictionary<long, long>();
            // Keyed by screen, so one screen reported for two classes makes Dictionary.Add throw.
            Action<long, long> fnProcessPair = (clsID, screenID) => { screenID2ClassID.Add(screenID, clsID); };
            getClassIDAndV3ScreenPairs(Meldanix.WorkView.ComponentScreenBehaviors.None,
                fnProcessPair);
            return screenID2ClassID;
        }

        /// <summary>
        /// Finds components whose data source type is V3Processor and whose data source is a class.
        /// For each one it reports the pair (class id, screen object id) taken from the
        /// DataSourceClass and ObjectSourceID properties. Components with a missing or duplicated
        /// property are logged and skipped.
        /// </summary>
        private void getClassIDAndV3ScreenPairs(Meldanix.WorkView.ComponentScreenBehaviors includeBehaviors, Action<long, long> fnProcessPair)
        {
            var propWClause = new WhereClause();
            // Selects DataSourceType property rows of components; the value is compared below as
            // text.
            propWClause.Add(rmcomponentprop.Columns.RMCOMPONENTPROPERTY, Meldanix.WorkView.ComponentProperty.DataSourceType);
            // Property values are stored as text, so the enum is compared as its numeric string.
            propWClause.Add(rmcomponentprop.Columns.VALUE, Convert.ToInt64(Meldanix.WorkView.ComponentDataSourceType.V3Processor).ToString());
            // The result is keyed by component id, so each V3 component appears once in the loop
            // below.
            var propComponentIDs = _repositoryDataAccess.LoadRelationshipIDs<rmcomponentprop>(
                rmcomponentprop.Columns.RMCOMPONENTID, rmcomponentprop.Columns.RMCOMPONENTPROPID, propWClause);

            var propAttributeWClause = new WhereClause();
            propAttributeWClause.Add(rmcomponentprop.Columns.RMCOMPONENTPROPERTY, Meldanix.WorkView.ComponentProperty.ObjectSourceID);
            // Groups every ObjectSourceID property row by component id; a component may have
            // several, checked below.
            var propAttByComponentID
                = _repositoryDataAccess.LoadRelatedDataObjects<rmcomponentprop>(rmcomponentprop.Columns.RMCOMPONENTID,
                    propAttributeWClause);

            var propClassWClause = new WhereClause();
            propClassWClause.Add(rmcomponentprop.Columns.RMCOMPONENTPROPERTY, Meldanix.WorkView.ComponentProperty.DataSourceID);
            // Same text comparison, but for the Class value of DataSourceID.
            propClassWClause.Add(rmcomponentprop.Columns.VALUE, Convert.ToInt64(Meldanix.WorkView.ComponentDataSourceType.Class).ToString());
            var propClassIDs = _repositoryDataAccess.LoadRelationshipIDs<rmcomponentprop>(
                rmcomponentprop.Columns.RMCOMPONENTID, rmcomponentprop.Columns.RMCOMPONENTPROPID, propClassWClause);

            var propClassClassWClause = new WhereClause();
            propClassClassWClause.Add(rmcomponentprop.Columns.RMCOMPONENTPROPERTY, Meldanix.WorkView.ComponentProperty.DataSourceClass);
            // Groups DataSourceClass rows by component; the first one supplies the class id.
            var propClassClassByComponentID
                = _repositoryDataAccess.LoadRelatedDataObjects<rmcomponentprop>(rmcomponentprop.Columns.RMCOMPONENTID,
                    propClassClassWClause);

            var propBehaviorWClause = new WhereClause();
            propBehaviorWClause.Add(rmcomponentprop.Columns.RMCOMPONENTPROPERTY, Meldanix.WorkView.ComponentProperty.Behavior);
            // Behavior rows are loaded even when no behavior filter is requested; they are only
            // read when includeBehaviors is not None.
            var propBehaviorByComponentID
                = _repositoryDataAccess.LoadRelatedDataObjects<rmcomponentprop>(rmcomponentprop.Columns.RMCOMPONENTID,
                    propBehaviorWClause);

            // All five lookups are loaded before the loop, so each component is checked against
            // in-memory maps with no further queries.
            foreach (var screenComponnetEntry in propComponentIDs)
            {
                var componentID = screenComponnetEntry.Key;
                // propClassIDs holds the components whose DataSourceID property is Class.
                // Components without it are left out.
                if (!propClassIDs.ContainsKey(componentID))
                {
                    ErrorViewerWriter.WriteMessage($"Cannot load Action for Component (ID: {componentID}). " +
                        "It has an ObjectType but not a DataSourceType.");
                    continue;
                }
                List<rmcomponentprop> componentProps;
                // Missing, null and empty lists are treated alike as "no ObjectSourceID".
                if (!propAttByComponentID.TryGetValue(componentID, out componentProps) || componentProps == null || componentProps.Count == 0)
                {
                    ErrorViewerWriter.WriteMessage($"Cannot load Action for Component (ID: {componentID}). " +
                        "It has an ObjectType but not an ObjectSourceID.");
                    continue;
                }
                if (componentProps.Count > 1)
                {
                    ErrorViewerWriter.WriteMessage($"Cannot load Action for Component (ID: {componentID}). " +
                        "It cannot have multiple ObjectSourceID properties.");
                    continue;
                }
                List<rmcomponentprop> classProps;
                // The class id must come from exactly one DataSourceClass row.
                if (!propClassClassByComponentID.TryGetValue(componentID, out classProps) || classProps == null || classProps.Count == 0)
                {
                    ErrorViewerWriter.WriteMessage($"Cannot load Action for Component (ID: {componentID}). " +
                        "It has a DataSourceType but not a DataSourceID.");
                    continue;
                }
                if (classProps.Count > 1)
                {
                    ErrorViewerWriter.WriteMessage($"Cannot load Action for Component (ID: {componentID}). " +
                        "It cannot have multiple DataSourceID properties.");
                    continue;
                }
                // A component with no Behavior property is silently skipped when a behavior is
                // required.
                if (includeBehaviors != Meldanix.WorkView.ComponentScreenBehaviors.None)
                {
                    List<rmcomponentprop> behaviorProps;
                    if (!propBehaviorByComponentID.TryGetValue(componentID, out behaviorProps) || behaviorProps == null || behaviorProps.Count <= 0)
                    {
                        continue;
                    }
                    if (behaviorProps.Count > 1)
                    {
                        ErrorViewerWriter.WriteMessage($"Cannot load Action for Component (ID: {componentID}). " +
                            "It cannot have multiple Behavior properties.");
                        continue;
                    }
                    // The stored behavior text is parsed as a number and tested against the
                    // requested flags; components without them are skipped without a message.
                    if (!Convert.ToInt64(behaviorProps[0].value).IsFlagSet(includeBehaviors))
                    {
                        continue;
                    }
                }
                // Both ids are stored as text and parsed here. A non-numeric value throws
                // FormatException.
                var objectID = Convert.ToInt64(componentProps[0].value);
                var classID = Convert.ToInt64(classProps[0].value);

                // Pairs are reported as (class id, screen object id); both map builders depend on
                // this argument order.
                fnProcessPair(classID, objectID);
            }
        }

        /// <summary>
        /// Rewrites old dataset values to the new value directly in each affected class's instance
        /// table. Any failure is rethrown as one localized error naming the last class reached, and
        /// the original exception is dropped.
        /// </summary>
        internal void UpdateDataSetValueAttributes(string datasetName, rmdatasetvalue newValue, rmdatasetvalue oldValue, IProgress<RepositoryProgressInfo> progress)
        {
            // One legacy operation serves the attribute read and every update, so all updates go
            // through the same operation.
            var dataOp = NewDataOperation();
            // Placeholder: the dataset id of the old value.
            var allDBObject = _queryForAttributesRelatedToDataSetValue.ExecuteList(dataOp, oldValue.datasetid);

            var workViewUtility = ServiceProvider.GetRequiredService<IWorkViewUtility>();
            // These two track the class being processed, for the error message in the catch.
            var failedClassName = string.Empty;
            long failedClassId = 0L;
            try
            {
                foreach (var att in allDBObject)
                {
                    // which attributes of which classes need checking
                    var attributeDB = att.GetDataObject<FenteLor.rmattribute>();
                    var classDB = att.GetDataObject<FenteLor.rmclass>();
                    if (classDB != null && attributeDB != null)
                    {
                        // This is only the starting value. GetColumnInfo overwrites it through its
                        // out parameter.
                        DataType attributeType = DataType.AnalogySlider;
                        failedClassName = classDB.classdisplayname;
                        failedClassId = classDB.classid;
                        // The table name is derived from the class row and prefixed with the fixed
                        // schema.
                        var tableName = "dranerel." + Meldanix.Common.Core.WorkView.WorkViewUtilities.GetTableName(classDB);
                        // Returns the column name for the attribute and sets attributeType through
                        // the out parameter.
                        var c = WVUtilities.GetColumnInfo(attributeDB, out attributeType);

                        // Text-ID columns are skipped and keep their old values.
                        if (!workViewUtility.IsTextIDColumn(c))
                        {
                            // The table and column names are spliced in. Both values are bound as
                            // parameters with the attribute's type.
                            var updateQuery = "update " + tableName + " set " + c + " = ? WHERE " + c + " = ?";
                            var updatedValue = newValue.datavalue;
                            var oldDataValue = oldValue.datavalue;

                            switch (attributeType)
                            {
                                case DataType.Yes_No:
                                    // For Yes_No, the current culture's currency symbol is removed
                                    // from both values before matching.
                                    oldDataValue = oldValue.datavalue.Replace(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol, string.Empty).Trim();
                                    updatedValue = newValue.datavalue.Replace(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol, string.Empty).Trim();
                                    break;

                                case DataType.Date:
                                    // Both values are formatted with this data source's date
                                    // format before binding.
                                    updatedValue = WVUtilities.GetDateFormatString(DataSourceName, newValue.datavalue);
                                    oldDataValue = WVUtilities.GetDateFormatString(DataSourceName, oldValue.datavalue);
                                    break;

                                case DataType.Number:                                
                                case DataType.AnalogySlider:                              
                                case DataType.ExecutableField:
                                case DataType.File:
                                case DataType.Identifier:
                                case DataType.List:
                                case DataType.Related:
                                case DataType.RichText:
                                case DataType.Text:
                                case DataType.Time:
                                default:
                                    break;
                            }

                            // Parameters bind in order: the new value for the SET, then the old
                            // value for the WHERE.
                            var operation = new CompiledOperation(updateQuery,
                                new ParameterInfo(attributeType, 0, updatedValue),
                                new ParameterInfo(attributeType, 0, oldDataValue));
                            // Runs one update per affected class and attribute; rows not holding
                            // the old value are untouched.
                            dataOp.ExecuteNonQuery(operation);
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw new Exception(Strings.GetString("STR_OS_DATASET_VALUE_UPDATE_ERROR", failedClassName, failedClassId, datasetName, newValue.datavalue));
            }
        }

        /// <summary>
        /// Returns 0 when the filter has no view item. Otherwise it returns the number of rows
        /// deleted, matched by the data addresses of the removed view attributes.
        /// </summary>
        internal long DeleteViewitemedfltcolentries(List<rmfilterviewattribute> toBeDeletedObjects, long filterID)
        {
            var dataOp = NewDataOperation();
            int rowsAffected = 0;
            // Looks up the view-item filter row linked to this filter; no row means there is
            // nothing to delete.
            var filterObject = _rmViewItemFilterByFilterID.Execute<rmviewitemfilter>(dataOp, filterID);

            if (filterObject != null)
            {
                // Placeholders: the view item id, then the data addresses of the removed view
                // attributes.
                return _deleteRmviewitemedfltcolQuery.Execute(dataOp, filterObject.viewitemid, new InClauseList(toBeDeletedObjects.Select(x => x.dataaddress)));
            }

            return rowsAffected;
        }

        internal long DeleteViewitemedfltcolentries(long filterID)
        {
            var dataOp = NewDataOperation();
            int rowsAffected = 0;
            var filterObject = _rmViewItemFilterByFilterID.Execute<rmviewitemfilter>(dataOp, filterID);

            if (filterObject != null)
            {
                // Deletes every edited column row of the view item, whatever its data address.
                return _deleteRmviewitemedfltcolQueryByViewItemId.Execute(dataOp, filterObject.viewitemid);
            }

            return rowsAffected;
        }

        /// <summary>
        /// Screen actions on V3 screens take their class from the V3 map, and all others use the
        /// screen's classid. Errors are logged with the id and then rethrown.
        /// </summary>
        internal void GetScreenActionSerializerData(RepositoryItemDataList repositoryItemDataList)
        {
            var dataOp = NewDataOperation();
            // The rows come ordered by screen class and then action sequence, and items are added
            // in that order.
            var screenActions = _screenActionSerializerQuery.ExecuteList(dataOp);
            // Built once before the loop; screen ids found here override the screen's own classid.
            var v3ClassList = GetV3ScreenID2ClassID();
            foreach (var screenActionData in screenActions)
            {
                var scrActCls = screenActionData.GetDataObject<rmscreenaction>();
                try
                {
                    var screen = screenActionData.GetDataObject<rmscreen>();
                    var action = screenActionData.GetDataObject<rmaction>();
                    long clsIdForScreen;
                    if (!v3ClassList.TryGetValue(scrActCls.screenid, out clsIdForScreen))
                    {
                        clsIdForScreen = screen.classid;
                    }
                    var repositoryItem = new ServerRepositoryItemData();
                    repositoryItem.AddObject<Common.Core.Configuration.Repository.WVScreenActionData>(
                        new Common.Core.Configuration.Repository.WVScreenActionData()
                    {
                        ID = scrActCls.screenactionid,
                        ActionID = action.actionid,
                        ClassID = clsIdForScreen,
                        Name = action.rmactionname.Trim()
                    });
                    repositoryItemDataList.AddItem(repositoryItem);
                }
                catch (Exception ex)
                {
                    // The id is logged as "Unknown" when the screen-action row did not map.
                    ConfigurationLog.Write($"An error occured while serializing {RepositoryItemType.ScreenAction} with ID: {(scrActCls != null ? Convert.ToString(scrActCls.screenactionid) : "Unknown")}");
                    ConfigurationLog.Write(ex);
                    throw;
                }
            }
        }

        internal IEnumerable<AggregateDataObject> GetResourceSerializerData()
        {
            var dataOp = NewDataOperation();
            return _resourceSerializerQuery.ExecuteList(dataOp);
        }

        /// <summary>
        /// Creates four attributes on the association class, in a fixed order the returned array
        /// keeps: related attribute 1, related attribute 2, sequence1ID, sequence2ID. Class rows
        /// are taken from the save context first, so classes not yet committed still resolve.
        /// </summary>
        internal IAttribute[] CreateAssociationClassAttributes(long classId, long associationId1, long associationId2, SaveContext context)
        {
            // Fixed size four; each slot is filled in the order given in the summary.
            var attributeList = new IAttribute[4];
            var dataObjectHelper = ServiceProvider.GetRequiredService<IDataObjectHelper>();
            var dataOp = this.NewDataOperation();
            rmclass assoc1dbObject;
            // The save context is asked first; the database lookup runs only when the context has
            // no such class.
            var associationClassData1 = context.GetWVClassByID(associationId1);
            if (associationClassData1 != null)
            {
                assoc1dbObject = associationClassData1.ClassDbObject;
            }
            else
            {
                assoc1dbObject = GetWVConfigurationObjectByID<rmclass>(rmclass.Columns.CLASSID, associationId1);
            }
            // The related attribute is named after the associated class. A null class lookup
            // throws here.
            rmattribute attributeSet1 = CreateAssociationClassAttribute(assoc1dbObject.classname, this.DataSourceName, associationId1);
            // The attribute row is inserted before its class link, and its key was already
            // generated in CreateAssociationClassAttribute.
            this.CreateWVConfigurationObject<rmattribute>(attributeSet1);
            // Links the new attribute to the association class with the next sequence number.
            GenerateClassAttributeObject(classId, attributeSet1.attributeid);
            attributeList[0] = new Meldanix.WorkView.Core.Attribute(this.DataSourceName, attributeSet1, dataObjectHelper);

            rmclass assoc2dbObject;
            var associationClassData2 = context.GetWVClassByID(associationId2);
            if (associationClassData2 != null)
            {
                assoc2dbObject = associationClassData2.ClassDbObject;
            }
            else
            {
                assoc2dbObject = GetWVConfigurationObjectByID<rmclass>(rmclass.Columns.CLASSID, associationId2);
            }
            rmattribute attributeSet2 = CreateAssociationClassAttribute(assoc2dbObject.classname, this.DataSourceName, associationId2);
            this.CreateWVConfigurationObject<rmattribute>(attributeSet2);
            GenerateClassAttributeObject(classId, attributeSet2.attributeid);
            attributeList[1] = new Meldanix.WorkView.Core.Attribute(this.DataSourceName, attributeSet2, dataObjectHelper);

            // A related class id of 0 is passed, but the sequence branch does not set
            // relatedclassid.
            rmattribute attributeSequence1 = CreateAssociationClassAttribute("sequence1ID",
                                                                             this.DataSourceName, 0);
            this.CreateWVConfigurationObject<rmattribute>(attributeSequence1);
            GenerateClassAttributeObject(classId, attributeSequence1.attributeid);
            attributeList[2] = new Meldanix.WorkView.Core.Attribute(this.DataSourceName, attributeSequence1, dataObjectHelper);

            rmattribute attributeSequence2 = CreateAssociationClassAttribute("sequence2ID",
                                                                             this.DataSourceName, 0);
            this.CreateWVConfigurationObject<rmattribute>(attributeSequence2);
            GenerateClassAttributeObject(classId, attributeSequence2.attributeid);
            attributeList[3] = new Meldanix.WorkView.Core.Attribute(this.DataSourceName, attributeSequence2, dataObjectHelper);

            return attributeList;
        }

        /// <summary>
        /// The class-attribute row reuses the attribute id as its own key. Its sequence is the
        /// class's current maximum plus 1; for example, a maximum of 3 gives 4.
        /// </summary>
        internal void GenerateClassAttributeObject(long classId, long attributeId)
        {
            var classAttributes = new rmclassattributes();
            // The class-attribute row reuses the attribute id as its own key rather than drawing a
            // new key.
            classAttributes.classattributeid = attributeId;
            classAttributes.classid = classId;
            classAttributes.attributeid = attributeId;
            // As long as each insert is visible to the next MAX query, four calls on a class whose
            // maximum is 4 give 5, 6, 7 and 8.
            classAttributes.sequenceid = GetMaximumSequenceId<rmclassattributes>(rmclassattributes.Columns.CLASSID, classId) + 1;
            CreateWVConfigurationObject<rmclassattributes>(classAttributes);
        }

        /// <summary>
        /// Each query is added to the success list only after it executes, so a failure leaves
        /// exactly the applied queries for RollBackAlterQueries.
        /// </summary>
        internal void ExecuteAlterQueries(List<AlterQuery> alterQueries, List<AlterQuery> SuccessfulAlterQueries)
        {
            foreach (AlterQuery query in alterQueries)
            {
                // Each query reorganizes its table before it runs.
                query.ReOrganizeDB2Table();
                query.Execute();
                // Added only after Execute returns, so a throwing query is not in the success
                // list.
                SuccessfulAlterQueries.Add(query);
            }
        }

        internal IAttribute[] GetAllWVAttributesForClass(long classID)
        {
            var dataOp = NewDataOperation();
            List<IAttribute> wvAttasList = new List<IAttribute>();
            var dataObjectHelper = ServiceProvider.GetRequiredService<IDataObjectHelper>();
            // Returns only attributes linked to this class, because the filter on the class id
            // drops rows where the joins found no class.
            var resultSets = _allAttributesOfAClass.ExecuteList(dataOp, classID);
            foreach (var resultSet in resultSets)
            {
                var att = resultSet.GetDataObject<rmattribute>();
                // Each row is wrapped as an Attribute bound to this instance's data source.
                wvAttasList.Add(new Meldanix.WorkView.Core.Attribute(this.DataSourceName, att, dataObjectHelper));
            }
            return wvAttasList.ToArray();
        }

        /// <summary>
        /// Deletes the four association attributes before the class itself.
        /// </summary>
        internal void RollBackAssociationClassAttributes(SaveContext context, WVClass wvClass, long applicationID)
        {
            // Each attribute is removed through the attribute handler with this instance as its
            // data access.
            WVAttributeHandler.DeleteAttribute(wvClass.ID, wvClass.Association1AttributeId, this);
            WVAttributeHandler.DeleteAttribute(wvClass.ID, wvClass.Association2AttributeId, this);
            WVAttributeHandler.DeleteAttribute(wvClass.ID, wvClass.Sequence1ID, this);
            WVAttributeHandler.DeleteAttribute(wvClass.ID, wvClass.Sequence2ID, this);

            // The class is deleted last, with a new repository access built from the context's
            // session.
            WVClassHandler.DeleteClass(wvClass.ID, applicationID, this, new RepositoryDataAccess(context.Session));
        }

        /// <summary>
        /// Filter view attributes joined to their filter; the single placeholder is the USERNUM
        /// value, and rows with a null user also match.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _filterSerializationViewAttributeQuery =
            Select.Columns(rmfilterviewattribute.Columns.All, rmfilter.Columns.All)
                  .From<rmfilterviewattribute>()
                  .InnerJoin<rmfilter>()
                  .On.Column(rmfilterviewattribute.Columns.FILTERID).Equals.Column(rmfilter.Columns.FILTERID)
                  .Where
                  .Column(rmfilter.Columns.USERNUM).Equals.Value
                  .Or.Column(rmfilter.Columns.USERNUM).Is.Null
                  .EndQuery;

        /// <summary>
        /// Same join and user condition as the view-attribute query, for constraints.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _filterSerializationConstraintAttributeQuery =
            Select.Columns(rmfilterconstraint.Columns.All, rmfilter.Columns.All)
                  .From<rmfilterconstraint>()
                  .InnerJoin<rmfilter>()
                  .On.Column(rmfilterconstraint.Columns.FILTERID).Equals.Column(rmfilter.Columns.FILTERID)
                  .Where
                  .Column(rmfilter.Columns.USERNUM).Equals.Value
                  .Or.Column(rmfilter.Columns.USERNUM).Is.Null
                  .EndQuery;

        /// <summary>
        /// Same join and user condition as the view-attribute query, for sort entries.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _filterSerializationSorttAttributeQuery =
            Select.Columns(rmfiltersort.Columns.All, rmfilter.Columns.All)
                  .From<rmfiltersort>()
                  .InnerJoin<rmfilter>()
                  .On.Column(rmfiltersort.Columns.FILTERID).Equals.Column(rmfilter.Columns.FILTERID)
                  .Where
                  .Column(rmfilter.Columns.USERNUM).Equals.Value
                  .Or.Column(rmfilter.Columns.USERNUM).Is.Null
                  .EndQuery;

        /// <summary>
        /// Same join and user condition as the view-attribute query, for entry attributes.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _filterSerializationEntryAttributeQuery =
            Select.Columns(rmfilterentryattribute.Columns.All, rmfilter.Columns.All)
                  .From<rmfilterentryattribute>()
                  .InnerJoin<rmfilter>()
                  .On.Column(rmfilterentryattribute.Columns.FILTERID).Equals.Column(rmfilter.Columns.FILTERID)
                  .Where
                  .Column(rmfilter.Columns.USERNUM).Equals.Value
                  .Or.Column(rmfilter.Columns.USERNUM).Is.Null
                  .EndQuery;

        /// <summary>
        /// Association type 2 limits results to associations with filters; rmobjectkey holds the
        /// filter id.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _filterSerializationDocAssociationQuery =
            Select.Columns(rmdoctypeassociation.Columns.All, rmfilter.Columns.All)
                  .From<rmdoctypeassociation>()
                  .InnerJoin<rmfilter>()
                  .On.Column(rmdoctypeassociation.Columns.RMOBJECTKEY).Equals.Column(rmfilter.Columns.FILTERID)
                  .Where.BeginScope
                            .Column(rmfilter.Columns.USERNUM).Equals.Value
                         .Or.Column(rmfilter.Columns.USERNUM).Is.Null
                  .EndScope
                  .And.Column(rmdoctypeassociation.Columns.ASSOCIATIONTYPE).Equals.ConstantValue(2L)
                  .EndQuery;

        /// <summary>
        /// Object type 8 limits results to scripts on filters.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _filterSerializationUnityScriptQuery =
            Select.Columns(rmunityscript.Columns.All, rmfilter.Columns.All)
                  .From<rmunityscript>()
                  .InnerJoin<rmfilter>()
                  .On.Column(rmunityscript.Columns.OBJECTKEY).Equals.Column(rmfilter.Columns.FILTERID)
                  .Where.BeginScope
                            .Column(rmfilter.Columns.USERNUM).Equals.Value
                         .Or.Column(rmfilter.Columns.USERNUM).Is.Null
                  .EndScope
                  .And.Column(rmunityscript.Columns.OBJECTTYPE).Equals.ConstantValue(8L)
                  .EndQuery;

        /// <summary>
        /// No placeholders: every constraint with its constraint set, ordered by sequence.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _constraintSerializationAttributeQuery =
            Select.Columns(rmconstraint.Columns.All, rmconstraintset.Columns.All)
                  .From<rmconstraint>()
                  .InnerJoin<rmconstraintset>()
                  .On.Column(rmconstraint.Columns.CONSTRAINTSETID).Equals.Column(rmconstraintset.Columns.CONSTRAINTSETID)
                  .OrderAscendingBy.Column(rmconstraint.Columns.SEQUENCEID)
                  .EndQuery;

        /// <summary>
        /// The left joins give one row per attribute per class. Rows with no class are skipped by
        /// UpdateDataSetValueAttributes.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _queryForAttributesRelatedToDataSetValue =
            Select.Columns(rmattribute.Columns.All, rmclass.Columns.All)
              .From<rmattribute>()
              .LeftOuterJoin<rmdatasetvalue>().On.Column(rmdatasetvalue.Columns.DATASETID).Equals.Column(rmattribute.Columns.DATASETID)
              .LeftOuterJoin<rmclassattributes>().On.Column(rmclassattributes.Columns.ATTRIBUTEID).Equals.Column(rmattribute.Columns.ATTRIBUTEID)
              .LeftOuterJoin<rmclass>().On.Column(rmclass.Columns.CLASSID).Equals.Column(rmclassattributes.Columns.CLASSID)
              .Where
              .Column(rmdatasetvalue.Columns.DATASETID).Equals.Value
              .EndQuery;

        /// <summary>
        /// Left joins keep screen actions whose screen or action is missing; those rows come back
        /// without mapped screen or action objects.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _screenActionSerializerQuery =
            Select.Columns(rmscreenaction.Columns.All, rmscreen.Columns.All, rmaction.Columns.All)
              .From<rmscreenaction>()
              .LeftOuterJoin<rmscreen>().On.Column(rmscreen.Columns.SCREENID).Equals.Column(rmscreenaction.Columns.SCREENID)
              .LeftOuterJoin<rmaction>().On.Column(rmaction.Columns.ACTIONID).Equals.Column(rmscreenaction.Columns.ACTIONID)
              .OrderAscendingBy.Column(rmscreen.Columns.CLASSID)
              .OrderAscendingBy.Column(rmscreenaction.Columns.SEQUENCEID)
              .EndQuery;

        /// <summary>
        /// Every resource row, with no filter.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _resourceSerializerQuery =
            Select.From<rmresource>()
              .EndQuery;

        private static Meldanix.Data.StaticQuery.IQuery _systemResourcePathQuery = Select.From<rmsystemproperties>()
                                                                                         .Where.Column(rmsystemproperties.Columns.SYSTEMPROPERTYNAME)
                                                                                         .Equals.Value.EndQuery;
        /// <summary>
        /// Attributes linked through the class-attribute table to a class; the placeholder is the
        /// class id.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _allAttributesOfAClass =
            Select.From<rmattribute>()
                  .LeftOuterJoin<rmclassattributes>().On.Column(rmclassattributes.Columns.ATTRIBUTEID).Equals.Column(rmattribute.Columns.ATTRIBUTEID)
                  .LeftOuterJoin<rmclass>().On.Column(rmclass.Columns.CLASSID).Equals.Column(rmclassattributes.Columns.CLASSID)
                  .Where.Column(rmclass.Columns.CLASSID).Equals.Value
            .EndQuery;

        /// <summary>
        /// One placeholder: the action type.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _queryGetActionsByActionType =
            Select.From<rmaction>()
                  .Where.Column(rmaction.Columns.ACTIONTYPE).Equals.Value
            .EndQuery;

        /// <summary>
        /// Selects groups on the object that are not in the kept list.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _deletedrmUsergObject =
            Select.From<rmusergobject>()
                  .Where.Column(rmusergobject.Columns.RMOBJECTTYPE).Equals.Value
                    .And.Column(rmusergobject.Columns.RMOBJECTKEY).Equals.Value
                    .And.Column(rmusergobject.Columns.USERGROUPNUM).NotIn.Values
            .EndQuery;

        /// <summary>
        /// Placeholders: the catalog number, then the list of group numbers.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _userghscatalogObjects =
           Select.From<userghscatalog>()
                 .Where.Column(userghscatalog.Columns.HSCATALOGNUM).Equals.Value
                   .And.Column(userghscatalog.Columns.USERGROUPNUM).In.Values
           .EndQuery;

        /// <summary>
        /// Placeholders: the class id, then the list of item type numbers.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _classDocTypesById =
           Select.From<rmclassdoctype>()
                 .Where.Column(rmclassdoctype.Columns.CLASSID).Equals.Value
                   .And.Column(rmclassdoctype.Columns.ITEMTYPENUM).In.Values
           .EndQuery;

        /// <summary>
        /// A single COUNT of object ids over every class in the IN list.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _queryObjectsByClassIDCount =
            Select.Columns(rmobject.Columns.OBJECTID.SQLCountOf())
                .From<rmobject>()
            .Where.Column(rmobject.Columns.CLASSID).In.Values
            .EndQuery;

        /// <summary>
        /// One placeholder: the filter id; Execute reads a single view-item filter row.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _rmViewItemFilterByFilterID =
            Select.From<rmviewitemfilter>()
                  .Where.Column(rmviewitemfilter.Columns.FILTERID).Equals.Value
            .EndQuery;

        /// <summary>
        /// Placeholders: the view item id, then the list of data addresses.
        /// </summary>
        private static IModifierQuery<rmviewitemedfltcol> _deleteRmviewitemedfltcolQuery =
                          Meldanix.Data.Delete<rmviewitemedfltcol>.Where.Column(rmviewitemedfltcol.Columns.VIEWITEMID).Equals.Value
                                .And.Column(rmviewitemedfltcol.Columns.DATAADDRESS).In.Values.EndQuery;

        /// <summary>
        /// Deletes all edited column rows of one view item.
        /// </summary>
        private static IModifierQuery<rmviewitemedfltcol> _deleteRmviewitemedfltcolQueryByViewItemId =
                          Meldanix.Data.Delete<rmviewitemedfltcol>.Where.Column(rmviewitemedfltcol.Columns.VIEWITEMID).Equals.Value
                                .EndQuery;

        /// <summary>
        /// Apps joined to their property rows; placeholders are the property type and the value
        /// text.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getAppsForGuid =
            Select.From<rmmobileapp>()
                      .InnerJoin<rmmobileappprop>().On.Column(rmmobileapp.Columns.MOBILEAPPID).Equals.Column(rmmobileappprop.Columns.MOBILEAPPID)
                      .Where.Column(rmmobileappprop.Columns.MOBILEAPPPROPERTY).Equals.Value
                      .And.Column(rmmobileappprop.Columns.VALUE).Equals.Value
                      .EndQuery;

        /// <summary>
        /// The property type is fixed to AppGuid, leaving the value text as the only placeholder.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getComponentsForGuid =
            Select.From<rmcomponent>()
                      .InnerJoin<rmcomponentprop>().On.Column(rmcomponent.Columns.RMCOMPONENTID).Equals.Column(rmcomponentprop.Columns.RMCOMPONENTID)
                      .Where.Column(rmcomponentprop.Columns.RMCOMPONENTPROPERTY).Equals.ConstantValue((long)ComponentProperty.AppGuid)
                          .And.Column(rmcomponentprop.Columns.VALUE).Equals.Value
                      .EndQuery;

        /// <summary>
        /// Placeholders: the property type first, then the component id, matching
        /// GetComponentPropValue's argument order.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getPropertyValueForComponent =
            Select.From<rmcomponentprop>()
                  .Where.Column(rmcomponentprop.Columns.RMCOMPONENTPROPERTY).Equals.Value
                      .And.Column(rmcomponentprop.Columns.RMCOMPONENTID).Equals.Value
                      .EndQuery;

        /// <summary>
        /// Ordered by component id so rows of one component are adjacent.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getPropertiesForPrimaryComponent =
            Select.From<rmcomponentprop>()
                      .InnerJoin<rmcomponent>().On.Column(rmcomponent.Columns.RMCOMPONENTID).Equals.Column(rmcomponentprop.Columns.RMCOMPONENTID)
                      .Where.Column(rmcomponent.Columns.PRIMARYCOMPONENTID).Equals.Value
                      .OrderAscendingBy.Column(rmcomponentprop.Columns.RMCOMPONENTID)
                      .EndQuery;

        private static Meldanix.Data.StaticQuery.IQuery _getScriptsForPrimaryComponent =
            Select.From<rmcomponentscript>()
                      .InnerJoin<rmcomponent>().On.Column(rmcomponent.Columns.RMCOMPONENTID).Equals.Column(rmcomponentscript.Columns.RMCOMPONENTID)
                      .Where.Column(rmcomponent.Columns.PRIMARYCOMPONENTID).Equals.Value
                      .OrderAscendingBy.Column(rmcomponentscript.Columns.RMCOMPONENTID)
                      .EndQuery;

        private static Meldanix.Data.StaticQuery.IQuery _getStylesForPrimaryComponent =
            Select.From<rmcomponentstyles>()
                      .InnerJoin<rmcomponent>().On.Column(rmcomponent.Columns.RMCOMPONENTID).Equals.Column(rmcomponentstyles.Columns.RMCOMPONENTID)
                      .Where.Column(rmcomponent.Columns.PRIMARYCOMPONENTID).Equals.Value
                      .OrderAscendingBy.Column(rmcomponentstyles.Columns.RMCOMPONENTID)
                      .EndQuery;

        /// <summary>
        /// Placeholders: the IN list of property types, then the NOT IN list of component types.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getAllPropertyTypesExcludingTypes =
            Select.Columns(rmcomponent.Columns.All, rmcomponentprop.Columns.All)
                      .From<rmcomponent>()
                      .InnerJoin<rmcomponentprop>().On.Column(rmcomponent.Columns.RMCOMPONENTID).Equals.Column(rmcomponentprop.Columns.RMCOMPONENTID)
                      .Where.Column(rmcomponentprop.Columns.RMCOMPONENTPROPERTY).In.Values
                          .And.Column(rmcomponent.Columns.RMCOMPONENTTYPE).NotIn.Values
                      .OrderAscendingBy.Column(rmcomponent.Columns.RMCOMPONENTID)
                      .EndQuery;

        /// <summary>
        /// The join to pages makes the app id reachable; rows are ordered by component SEQNUM.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getComponentsAndPropertiesForMobileApp =
            Select.Columns(rmmobilecomponentprop.Columns.All, rmmobilecomponent.Columns.All)
                      .From<rmmobilecomponentprop>()
                        .InnerJoin<rmmobilecomponent>().On.Column(rmmobilecomponent.Columns.MOBILECOMPONENTID).Equals.Column(rmmobilecomponentprop.Columns.MOBILECOMPONENTID)
                        .InnerJoin<rmmobileapppage>().On.Column(rmmobileapppage.Columns.MOBILEAPPPAGEID).Equals.Column(rmmobilecomponent.Columns.PRIMARYCOMPONENTID)
                      .Where.Column(rmmobileapppage.Columns.MOBILEAPPID).Equals.Value
                      .OrderAscendingBy.Column(rmmobilecomponent.Columns.SEQNUM)
                      .EndQuery;

        /// <summary>
        /// Fabs reach the app through their component and its page; ordered by fab SEQNUM.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getFabAndPropertiesForMobileApp =
        Select.Columns(rmmobilefab.Columns.All, rmmobilefabprop.Columns.All)
                  .From<rmmobilefab>()
                    .InnerJoin<rmmobilefabprop>().On.Column(rmmobilefabprop.Columns.MOBILEFABID).Equals.Column(rmmobilefab.Columns.MOBILEFABID)
                    .InnerJoin<rmmobilecomponent>().On.Column(rmmobilefab.Columns.MOBILECOMPONENTID).Equals.Column(rmmobilecomponent.Columns.MOBILECOMPONENTID)
                    .InnerJoin<rmmobileapppage>().On.Column(rmmobileapppage.Columns.MOBILEAPPPAGEID).Equals.Column(rmmobilecomponent.Columns.PRIMARYCOMPONENTID)
                  .Where.Column(rmmobileapppage.Columns.MOBILEAPPID).Equals.Value
                  .OrderAscendingBy.Column(rmmobilefab.Columns.SEQNUM)
                  .EndQuery;

        private static Meldanix.Data.StaticQuery.IQuery _getFabsForApp =
        Select.From<rmmobilefab>()
                  .InnerJoin<rmmobilecomponent>().On.Column(rmmobilefab.Columns.MOBILECOMPONENTID).Equals.Column(rmmobilecomponent.Columns.MOBILECOMPONENTID)
                  .InnerJoin<rmmobileapppage>().On.Column(rmmobileapppage.Columns.MOBILEAPPPAGEID).Equals.Column(rmmobilecomponent.Columns.PRIMARYCOMPONENTID)
                  .Where.Column(rmmobileapppage.Columns.MOBILEAPPID).Equals.Value
                  .OrderAscendingBy.Column(rmmobilefab.Columns.SEQNUM)
                  .EndQuery;

        /// <summary>
        /// Operations are tied to fabs through RMOBJECTKEY, and the MobileFab object type keeps
        /// component operations out.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getFabOperationsForApp =
        Select.From<rmoperation>()
                  .InnerJoin<rmmobilefab>().On.Column(rmmobilefab.Columns.MOBILEFABID).Equals.Column(rmoperation.Columns.RMOBJECTKEY)
                  .InnerJoin<rmmobilecomponent>().On.Column(rmmobilefab.Columns.MOBILECOMPONENTID).Equals.Column(rmmobilecomponent.Columns.MOBILECOMPONENTID)
                  .InnerJoin<rmmobileapppage>().On.Column(rmmobileapppage.Columns.MOBILEAPPPAGEID).Equals.Column(rmmobilecomponent.Columns.PRIMARYCOMPONENTID)
                  .Where.Column(rmmobileapppage.Columns.MOBILEAPPID).Equals.Value
                        .And.Column(rmoperation.Columns.RMOBJECTTYPE).Equals.ConstantValue(ObjectType.MobileFab)
                  .OrderAscendingBy.Column(rmoperation.Columns.SEQNUM)
                  .EndQuery;

        /// <summary>
        /// No placeholders: all fab operations with a property other than None, across every app.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getFabOperationsReferencingIDs =
                   Select.Columns(rmoperation.Columns.All, rmmobilecomponent.Columns.All)
                         .From<rmoperation>()
                             .InnerJoin<rmmobilefab>().On.Column(rmmobilefab.Columns.MOBILEFABID).Equals.Column(rmoperation.Columns.RMOBJECTKEY)
                             .InnerJoin<rmmobilecomponent>().On.Column(rmmobilefab.Columns.MOBILECOMPONENTID).Equals.Column(rmmobilecomponent.Columns.MOBILECOMPONENTID)
                         .Where.Column(rmoperation.Columns.OPERATIONPROPERTY).NotEquals.ConstantValue(OperationProperty.None)
                               .And.Column(rmoperation.Columns.RMOBJECTTYPE).Equals.ConstantValue(ObjectType.MobileFab)
                         .OrderAscendingBy.Column(rmoperation.Columns.SEQNUM)
                         .EndQuery;

        /// <summary>
        /// Operations are tied to components through RMOBJECTKEY, limited to the MobileComponent
        /// object type.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getComponentOperationsForApp =
        Select.From<rmoperation>()
                  .InnerJoin<rmmobilecomponent>().On.Column(rmmobilecomponent.Columns.MOBILECOMPONENTID).Equals.Column(rmoperation.Columns.RMOBJECTKEY)
                  .InnerJoin<rmmobileapppage>().On.Column(rmmobileapppage.Columns.MOBILEAPPPAGEID).Equals.Column(rmmobilecomponent.Columns.PRIMARYCOMPONENTID)
                  .Where.Column(rmmobileapppage.Columns.MOBILEAPPID).Equals.Value
                        .And.Column(rmoperation.Columns.RMOBJECTTYPE).Equals.ConstantValue(ObjectType.MobileComponent)
                  .OrderAscendingBy.Column(rmoperation.Columns.SEQNUM)
                  .EndQuery;

        /// <summary>
        /// No placeholders: all component operations with a property other than None, across every
        /// app.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getComponentOperationsReferencingIDs =
                   Select.Columns(rmoperation.Columns.All, rmmobilecomponent.Columns.All)
                         .From<rmoperation>()
                             .InnerJoin<rmmobilecomponent>().On.Column(rmmobilecomponent.Columns.MOBILECOMPONENTID).Equals.Column(rmoperation.Columns.RMOBJECTKEY)
                         .Where.Column(rmoperation.Columns.OPERATIONPROPERTY).NotEquals.ConstantValue(OperationProperty.None)
                               .And.Column(rmoperation.Columns.RMOBJECTTYPE).Equals.ConstantValue(ObjectType.MobileComponent)
                         .OrderAscendingBy.Column(rmoperation.Columns.SEQNUM)
                         .EndQuery;

        /// <summary>
        /// Object type 95 is joined on the app id, not the page id, so there is one row per page of
        /// the app.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getMobilePageUsersForApp =
        Select.From<rmusergobject>()
                  .InnerJoin<rmmobileapppage>().On.Column(rmusergobject.Columns.RMOBJECTKEY).Equals.Column(rmmobileapppage.Columns.MOBILEAPPID)
                  .Where.Column(rmusergobject.Columns.RMOBJECTTYPE).Equals.ConstantValue(95L)
                        .And.Column(rmmobileapppage.Columns.MOBILEAPPID).Equals.Value
                  .EndQuery;

        /// <summary>
        /// Components placed on any page of the app, in SEQNUM order.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getComponentsForMobileApp =
            Select.From<rmmobilecomponent>()
                      .InnerJoin<rmmobileapppage>().On.Column(rmmobileapppage.Columns.MOBILEAPPPAGEID).Equals.Column(rmmobilecomponent.Columns.PRIMARYCOMPONENTID)
                      .Where.Column(rmmobileapppage.Columns.MOBILEAPPID).Equals.Value
                      .OrderAscendingBy.Column(rmmobilecomponent.Columns.SEQNUM)
                      .EndQuery;

        /// <summary>
        /// One placeholder: the IN list of mobile property types; ordered by component SEQNUM.
        /// </summary>
        private static Meldanix.Data.StaticQuery.IQuery _getAllPropertyTypesForMobile =
            Select.Columns(rmmobilecomponent.Columns.All, rmmobilecomponentprop.Columns.All)
                      .From<rmmobilecomponent>()
                      .InnerJoin<rmmobilecomponentprop>().On.Column(rmmobilecomponent.Columns.MOBILECOMPONENTID).Equals.Column(rmmobilecomponentprop.Columns.MOBILECOMPONENTID)
                      .Where.Column(rmmobilecomponentprop.Columns.COMPONENTPROPERTY).In.Values
                      .OrderAscendingBy.Column(rmmobilecomponent.Columns.SEQNUM)
                      .EndQuery;

        /// <summary>
        /// Built by the first two constructors from the resolved data source name; the name-only
        /// constructor leaves it null.
        /// </summary>
        private Meldanix.Core.Workview.Data.WVAdminOperationsDataAccess _adminDataAccess;
        /// <summary>
        /// Read only by getClassIDAndV3ScreenPairs. Instances built from a data source name alone
        /// leave it null, so the V3 screen maps need one of the other constructors.
        /// </summary>
        private RepositoryDataAccess _repositoryDataAccess;
        /// <summary>
        /// Null unless the transaction-scoped constructor ran; GetDatabaseContext enlists contexts
        /// only when it is set, and DeleteObjectComment passes it to blob deletion.
        /// </summary>
        internal TransactionScope _transactionScope = null;
    }
}
