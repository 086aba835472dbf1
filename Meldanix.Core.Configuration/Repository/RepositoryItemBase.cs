using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.ChangeRecorder;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Logging.Legacy;
using FenteLor;
using Meldanix.Configuration;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Configuration.Repository.Data;

namespace Meldanix.Core.Configuration.Repository {
    /// <summary>
    /// Base class for a ServerRepository item object.  
    /// Is required to create read, write methods, etc for each "item type"
    /// </summary>
    internal abstract class RepositoryItemBase {
        // The Attribute instance that <see cref="RepositoryItemBase"/> uses to get the item type, data object type, ID column name, and name column name.
        private readonly RepositoryItemAttribute _attrib;
        /// <summary>
        /// Holds change events between a RecordChange call and the next GetAndClearRecordedChanges;
        /// the list has no locking, so one instance must not record from several threads at once.
        /// </summary>
        private readonly IList<IChangeEventItem> _recordedChanges = new List<IChangeEventItem>();

        /// <summary>
        /// A constructor that allows us to set the default values of the _attrib variable
        /// </summary>
        /// <param name="attrib">A RepositoryItemAttribute that contains the gathered attributes of the given RepositoryItemType</param>
        protected RepositoryItemBase(RepositoryItemAttribute attrib) {
            // A null attribute is accepted; only ItemType guards against it, and every other
            // property then throws NullReferenceException.
            this._attrib = attrib;
        }

        #region Properties

        /// <summary>
        /// Gets the groups that this item belongs to.
        /// </summary>
        public RepositoryItemTypeGroup[] ItemGroups {
            get { return _attrib.ItemGroups; }
        }

        /// <summary>
        /// Gets the repository item type.
        /// </summary>
        public RepositoryItemType ItemType {
            // This is the only property that tolerates a missing attribute, so it can run in error
            // messages even for a base constructed with null.
            get { return _attrib == null ? RepositoryItemType.Undefined : _attrib.ItemType; }
        }

        /// <summary>
        /// Gets the ID column name.
        /// </summary>
        public string IDColumnName {
            get { return _attrib.IDColumnName; }
        }

        /// <summary>
        /// Gets the name column name.
        /// </summary>
        public string NameColumnName {
            get { return _attrib.NameColumnName; }
        }

        /// <summary>
        /// Gets the list of Data Objects associated to this attribute.
        /// </summary>
        public System.Type DataObjectType {
            get { return _attrib.DataObjectType; }
        }
        #endregion

        #region Serialization
        /// <summary>
        /// Serializes all instances of the item type.
        /// </summary>
        public virtual RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context, CancellationToken cancellation) {
            // The cancellation token is dropped here; overriding only the shorter overload yields
            // serialization that cannot be cancelled.
            return this.Serialize(session, dataAccess, context);
        }

        public virtual RepositoryItemDataList Serialize(Session session, RepositoryDataAccess dataAccess, SerializationContext context) {
            // Null rather than an empty list tells callers this item type serializes nothing by
            // default.
            return null;
        }

        /// <summary>
        /// Serialize the items that are related/order-dependent to to itemIds of the given relatedToItemType
        /// </summary>
        public virtual IEnumerable<RepositoryItemDataList> SerializeRelatedOnDemandItems(Session session, RepositoryDataAccess dataAccess, SerializationContext context, IEnumerable<ItemID> relatedToItemList) {
            return System.Linq.Enumerable.Empty<RepositoryItemDataList>();
        }

        #region Relationship
        /// <summary>
        /// Serializes the relationship for all items for a given repository item.
        /// </summary>
        public virtual RepositoryRelationshipItemDataList SerializeRelationships(
            Session session,
            RepositoryDataAccess dataAccess,
            SerializationContext context,
            RepositoryRelationshipKey relationshipKey) {
            // Any relationship key that a derived type does not handle ends up here, so an
            // override should fall back to this base call for unknown keys.
            throw new Exception(string.Format("Unknown relationship (parent type: {0}, relationship: {1})", this.ItemType, relationshipKey));
        }

        /// <summary>
        /// Serialize the relationships between the given item and the given item types
        /// </summary>
        public virtual IEnumerable<RepositoryRelationshipItemDataList> SerializeRelatedOnDemandItemsRelationships(Session session, RepositoryDataAccess dataAccess, SerializationContext context, IEnumerable<ItemID> relatedToItemList) {
            return System.Linq.Enumerable.Empty<RepositoryRelationshipItemDataList>();
        }
        #endregion
        #endregion

        #region SaveContext/AlterCommand

        #region Fields for uninitialized or unknown state variables
        // Internal, resource-heavy state variables go here. Assume they're uninitialized or unknown. Any method that needs these
        // must ensure that they're in the initialized/known command.

        // State: Uninit/Unknown
        /// <summary>
        /// Executes the necessary <see cref="AlterCommandMemento"/> to accomplish a given command.
        /// </summary>
        /// <remarks>
        /// This CAN be called outside of a transaction. We must make sure we dont do any illegal things here.
        /// </remarks>
        public virtual void ExecuteAlterCommand(
            RepositoryItemType commandItemType,
            RepositoryCommandType command,
            SaveContext context,
            RepositoryCommandData commandData,
            AlterCommandMemento successfulAlterQueries) {
        }

        // State: Uninit/Unknown
        /// <summary>
        /// Rolls back the <see cref="AlterCommandMemento"/> to accomplish a given command and restore the database.
        /// </summary>
        public virtual void RollBackAlterCommand(
            RepositoryItemType commandItemType,
            RepositoryCommandType command,
            SaveContext context,
            RepositoryCommandData commandData,
            AlterCommandMemento successfulAlterQueries) {
        }
        #endregion

        #region Fields for partial initialized state variables
        // Internal, relatively lightweight state variables go here. Assume they're partially initialized. Any method that needs these
        // must ensure that they're in the partially initialized command.
        
        // State: Partial
        /// <summary>
        /// Validates whether a command is valid.
        /// </summary>
        /// <remarks>
        /// This CAN be called outside of a transaction. We must make sure we dont do any illegal things here.
        /// </remarks>
        public virtual CommandValidationError Validate(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData) {
            //By default, validation passes
            return null;
        }

        // State: Partial
        /// <summary>
        /// Pre-transactional stuff. 
        /// </summary>
        /// <remarks>
        /// This CAN be called outside of a transaction. We must make sure we dont do any illegal things here.
        /// </remarks>
        public virtual void PreTransaction(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData) {
        }

        // State: Partial
        /// <summary>
        /// Pre-validation/execution stuff.
        /// </summary>
        /// <remarks>
        /// This CAN be called outside of a transaction. We must make sure we dont do any illegal things here.
        /// </remarks>
        public virtual void PreExecute(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context, RepositoryCommandData commandData) {
        }

        // State: Partial
        /// <summary>
        /// Executes a command.
        /// </summary>
        /// <param name="commandItemType">The RepositoryItemType of the command being executed.</param>
        /// <param name="command">The command to execute.</param>
        /// <param name="context">The context within which to execute.</param>
        /// <param name="cancellation">The CancellationToken used to track whether or not an operation has been cancelled.</param>
        /// <param name="commandData">The command to execute.</param>
        /// <param name="progress">The progress reporter used to track the progress of the given operation.</param>
        /// <exception cref="NotSupportedException">Thrown when the item type does not support executing commands.</exception>
        /// <returns><see cref="ExecuteCommandResults"/> containing information about an executed command.</returns>
        public virtual ExecuteCommandResults ExecuteCommand(RepositoryItemType commandItemType, RepositoryCommandType command, SaveContext context,
            ServerRepositoryCommandData commandData, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress) {
            // Item types that do not override this reject every command, even when Validate and
            // the pre-steps passed.
            throw new NotSupportedException();
        }

        // State: Partial
        /// <summary>
        /// Validates that the session has the privileges required by the repository items being installed/updated in a transaction.
        /// </summary>
        public virtual bool ValidateLicensesAndPrivileges(Session session, RepositoryCommandType commandType, RepositoryCommandData commandData, bool throwException) {
            return true;
        }
        #endregion
        #endregion

        #region Shared methods
        #region Serialization
        /// <summary>
        /// Determines if the ID is for a new item
        /// </summary>
        /// <param name="id">ID of item</param>
        /// <returns>true if item is new, otherwise false</returns>
        protected Boolean IsIDForNewItem(long id) {
            // New items carry IDs of -1000000 or lower; for example -1000000 and -1000005 count as
            // new, while -999999, -1 and 0 do not.
            return id <= -1000000;
        }

        /// <summary>
        /// A helper method to build the where clause for serialization.
        /// </summary>
        protected WhereClause BuildInitialSerializeWhereClause(SerializationContext context) {
            // If an item is limited or in subtree the where clause will be adapted to select only desired items
            WhereClause serializeWhereClause = new WhereClause();
            IEnumerable<long> idList;
            // Without a restriction list the clause stays empty and every row of the type is
            // loaded; an empty restriction list also adds no terms.
            if (context.TryGetRestrictToIdList(this.ItemType, out idList)) {
                foreach (long id in idList) {
                    // Each listed ID is OR-ed, so IDs 5 and 7 select rows where the ID column is 5
                    // or 7.
                    serializeWhereClause.Add(this.IDColumnName, id, Connector.OR);
                }
            }
            return serializeWhereClause;
        }

        /// <summary>
        /// A helper method to build the where clause for serialization.
        /// </summary>
        protected DynamicQuery BuildInitialSerializeWhereClause<TDataObject>(SerializationContext context) where TDataObject : DataObject, new() {
            TDataObject expression = new TDataObject();
            DynamicQuery query = new DynamicQuery();

            // The select must be added before the where terms so that the restricting conditions
            // attach to this query.
            query.Add(Select.From<TDataObject>().End);

            // If an item is limited or in subtree the where clause will be adapted to select only desired items
            IEnumerable<long> idList;
            if (context.TryGetRestrictToIdList(this.ItemType, out idList)) {
                foreach (long id in idList) {
                    // If no database column matches IDColumnName, FirstOrDefault passes null to
                    // Column, so the ID column name must match one of the data object's columns.
                    query.Add(Where
                                .Column(expression.DatabaseColumns.Where(x => x.Name == IDColumnName).FirstOrDefault()).Equals.ConstantValue(id)
                             .End, Connector.OR);
                }
            }
            return query;
        }

        /// <summary>
        /// Serializes all rows from the DataManager.
        /// </summary>
        /// <typeparam name="Tdataobject">The DataObject type to serialize.</typeparam>
        /// <param name="session">Session to execute the serialization of the rows within.</param>
        /// <param name="dataAccess">Repository dataaccess object used to read data from the data source.</param>
        /// <param name="context">Serialization context that is currently being performed.</param>
        /// <returns>Returns a generic serialized <see cref="RepositoryItemDataList"/> object.</returns>
        protected RepositoryItemDataList SerializeAllRows<Tdataobject>(Session session, RepositoryDataAccess dataAccess,
            SerializationContext context) where Tdataobject : DataObject, new() {
            RepositoryItemDataList rv = new RepositoryItemDataList(this._attrib.ItemType);

            WhereClause whereClause = this.BuildInitialSerializeWhereClause(context);

            // load the data objects & convert to generic data object
            IEnumerable<GenericDataObject> dataObjects = dataAccess.LoadAll<Tdataobject>(whereClause);
            foreach (GenericDataObject dataObject in dataObjects) {
                try {
                    ServerRepositoryItemData itemData = new ServerRepositoryItemData();
                    itemData.AddDataObject(dataObject);
                    rv.AddItem(itemData);
                } catch (Exception e) {
                    // Convert.ToInt64 runs inside the catch, so a missing or non-numeric ID column
                    // would throw here and replace the original error.
                    ConfigurationLog.Write("An error occured while serializing " + ItemType + " with ID: " + Convert.ToInt64(dataObject[IDColumnName]));
                    ConfigurationLog.Write(e);
                    // The first failing row aborts the whole list; rows already added are not
                    // returned.
                    throw;
                }
            }

            return rv;
        }

        /// <summary>
        /// Serializes all rows from the DataManager.
        /// </summary>
        /// <typeparam name="Tdataobject">The DataObject type to serialize.</typeparam>
        /// <param name="session">Session to execute the serialization of the rows within.</param>
        /// <param name="dataAccess">Repository dataaccess object used to read data from the data source.</param>
        /// <param name="context">Serialization context that is currently being performed.</param>
        /// <param name="orderList">Order constraints on the query to load the results.</param>
        /// <returns>Returns a generic serialized <see cref="RepositoryItemDataList"/> object.</returns>
        protected RepositoryItemDataList SerializeAllRows<Tdataobject>(Session session, RepositoryDataAccess dataAccess,
            SerializationContext context, IList<Order> orderList) where Tdataobject : DataObject, new() {

            RepositoryItemDataList rv = new RepositoryItemDataList(this._attrib.ItemType);
            DynamicQuery query = BuildInitialSerializeWhereClause<Tdataobject>(context);

            foreach (var item in orderList) {
                // Order terms are appended after the where terms, so they come last in the query.
                query.Add(item);
            }

            foreach (Tdataobject dobject in dataAccess.LoadAll2<Tdataobject>(query, dataAccess.DataSourceName)) {
                try {
                    var itemdata = new ServerRepositoryItemData();
                    itemdata.AddDataObject(dobject);
                    rv.AddItem(itemdata);
                } catch (Exception e) {
                    ConfigurationLog.Write(
                        string.Format("An error occured while serializing {0} with ID: {1}", this.ItemType, Convert.ToInt64(dobject.ColumnValues.Where(x => x.ColumnName == this.IDColumnName).Select(x => x.Value).FirstOrDefault())));
                    ConfigurationLog.Write(e);
                    throw;
                }
            }
            return rv;
        }
        #endregion

        #region Validation
        /// <summary>
        /// Ensures that the repository item doesn't have a name constraint violation that would cause
        /// the ID to be unknown.  This is usually called from IRespositoryInstallable.Validate
        /// </summary>
        /// <typeparam name="Tdataobject">The dataobject underlying the repository item</typeparam>
        /// <param name="context">The save context to use for allocation</param>
        /// <param name="commandData">The repository item data</param>
        /// <returns>true, if there is a violation, false otherwise</returns>
        protected bool IsUniqueNameViolation<Tdataobject>(SaveContext context,
            RepositoryCommandData commandData,
            out CommandValidationError validationError) where Tdataobject : DataObject, new() {
            // Undefined as scope selects the unscoped name check, so the name must be unique
            // across the whole item type.
            return IsUniqueNameViolation<Tdataobject>(context, commandData, RepositoryItemType.Undefined, string.Empty, string.Empty, out validationError);
        }

        /// <summary>
        /// Ensures that the repository item doesn't have a name constraint violation that would cause
        /// the ID to be unknown.  This is usually called from IRespositoryInstallable.Validate
        /// </summary>
        /// <typeparam name="Tdataobject">The dataobject underlying the repository item</typeparam>
        /// <param name="commandData">The repository item data</param>
        /// <returns>true, if there is a violation. false otherwise</returns>
        protected bool IsUniqueNameViolation<Tdataobject>(SaveContext context,
            RepositoryCommandData commandData,
            RepositoryItemType scopedToItemType,
            string scopedToColumnName,
            string subScopeColumnName,
            out CommandValidationError validationError) where Tdataobject : DataObject, new() {
            validationError = null;

            RepositoryDataAccess repDA = context.GetDataAccess<RepositoryDataAccess>();
            var dataObject = commandData.GetDataObject<Tdataobject>();
            // First throws if the data object lacks the ID or name column, so both column names
            // must be set on the attribute before calling this.
            var itemId = Convert.ToInt64(dataObject.ColumnValues.First(o => string.Equals(o.ColumnName, this._attrib.IDColumnName, StringComparison.Ordinal)).Value);
            var name = Convert.ToString(dataObject.ColumnValues.First(o => string.Equals(o.ColumnName, this._attrib.NameColumnName, StringComparison.Ordinal)).Value);

            bool violation;
            if (scopedToItemType != RepositoryItemType.Undefined) {
                // The scope column must exist in the data object whenever a scope type is given,
                // or First throws.
                var scopeId = Convert.ToInt64(dataObject.ColumnValues.First(o => string.Equals(o.ColumnName, scopedToColumnName, StringComparison.Ordinal)).Value);
                // A new scope's placeholder ID is swapped for its allocated ID first, so names are
                // compared within the scope as it will be stored.
                scopeId = context.AllocateIDIfRequired(scopedToItemType, 0, scopeId);

                long? subScopeId = null;
                if (!string.IsNullOrWhiteSpace(subScopeColumnName)) {
                    // subscope id may be null
                    subScopeId = Convert.ToInt64(dataObject.ColumnValues.First(o => string.Equals(o.ColumnName, subScopeColumnName, StringComparison.Ordinal)).Value);
                }

                // The item's own ID is passed along so that its existing row is not counted as a
                // clash with itself.
                violation = repDA.IsNameInUse<Tdataobject>(name, itemId, scopeId, subScopeId, this._attrib.IDColumnName, this._attrib.NameColumnName, scopedToColumnName, subScopeColumnName);
            } else {
                violation = repDA.IsNameInUse<Tdataobject>(name, itemId, this._attrib.IDColumnName, this._attrib.NameColumnName);
            }
            if (violation) {
                validationError = new CommandValidationError(new ItemID(this._attrib.ItemType, itemId), CommandValidationErrorType.NameUniqueConstraint);
            }
            // The return value and validationError always agree: true exactly when an error was
            // built.
            return validationError != null;
        }

        /// <summary>
        /// Check for unique name violation where scope is WFWorkflow type and sub scope is not set
        /// </summary>
        protected bool IsWFActionOrRuleUniqueNameViolation<Tdataobject>(SaveContext context,
            RepositoryCommandData commandData,
            out CommandValidationError validationError) where Tdataobject : DataObject, new() {
            validationError = null;

            RepositoryDataAccess repDA = context.GetDataAccess<RepositoryDataAccess>();
            var dataObject = commandData.GetDataObject<Tdataobject>();
            var itemId = Convert.ToInt64(dataObject.ColumnValues.First(o => string.Equals(o.ColumnName, this._attrib.IDColumnName, StringComparison.Ordinal)).Value);
            var name = Convert.ToString(dataObject.ColumnValues.First(o => string.Equals(o.ColumnName, this._attrib.NameColumnName, StringComparison.Ordinal)).Value);

            string scopeColumnName = (string)action.Columns.SCOPE;
            string subScopeColumnName = (string)action.Columns.SUBSCOPE;

            var scopeId = Convert.ToInt64(dataObject.ColumnValues.First(o => string.Equals(o.ColumnName, scopeColumnName, StringComparison.Ordinal)).Value);
            // The subscope column is read even for workflow scopes, so both columns must exist in
            // the data object.
            var subScopeId = Convert.ToInt64(dataObject.ColumnValues.First(o => string.Equals(o.ColumnName, subScopeColumnName, StringComparison.Ordinal)).Value);

            bool violation = false;

            // each HSW item could have negative IDs
            if (scopeId > 0 || IsIDForNewItem(scopeId)) {
                // WF scope
                scopeId = context.AllocateIDIfRequired(RepositoryItemType.WFWorkflow, 0, scopeId);

                // The subscope is not used for a workflow scope, so names only have to be unique
                // per workflow.
                violation = repDA.IsNameInUse<Tdataobject>(name, itemId, scopeId, null, this._attrib.IDColumnName, this._attrib.NameColumnName, scopeColumnName, subScopeColumnName);
            } else if (scopeId == 0 || scopeId == -1 || scopeId == -2) {
                // all three HSW types supported
                switch (scopeId) {
                    case 0:
                        subScopeId = context.AllocateIDIfRequired(RepositoryItemType.WFLifecycle3, 0, subScopeId);
                        break;
                    case -1:
                        subScopeId = context.AllocateIDIfRequired(RepositoryItemType.WFLifecycle89, 0, subScopeId);
                        break;
                    case -2:
                        subScopeId = context.AllocateIDIfRequired(RepositoryItemType.WFLifecycle193, 0, subScopeId);
                        break;
                }

                // Any other scope value, such as -3 or -999999, skips both branches and reports no
                // violation.
                violation = repDA.IsNameInUse<Tdataobject>(name, itemId, scopeId, subScopeId, this._attrib.IDColumnName, this._attrib.NameColumnName, scopeColumnName, subScopeColumnName);
            }

            if (violation) {
                validationError = new CommandValidationError(new ItemID(this._attrib.ItemType, itemId), CommandValidationErrorType.NameUniqueConstraint);
            }
            return validationError != null;
        }

        #endregion

        #region Date Created/Modified
        /// <summary>
        /// Logs a repository item change in dbo.repitemtimestamp using the current date time and the
        /// id of the user performing the change.
        /// </summary>
        protected void LogRepositoryItemChange(SaveContext context, long id, ExecuteCommandResults results, RepositoryItemChangeType changeType) {
            LogRepositoryItemChange(context, this.ItemType, id, results, changeType);
        }

        /// <summary>
        /// Logs a repository item change in dbo.repitemtimestamp using the current date time and the
        /// id of the user performing the change.
        /// </summary>
        protected void LogRepositoryItemChange(SaveContext context, RepositoryItemType itemType, long id, ExecuteCommandResults results, RepositoryItemChangeType changeType) {
            // Zero, negative placeholder and new-item IDs have no stored row to stamp, so they are
            // skipped.
            if (id <= 0) {
                // ignore new items
                return;
            }
            // The existing comment says this data access runs on a new transaction, so the stamp
            // does not touch the command's transaction.
            RepositoryDataAccess repository = context.GetDataAccess<RepositoryDataAccess>(); // use new the transaction to avoid updating the existing transaction
            // The stamp is written under the user of the context's session.
            long userId = context.Session.User.ID;

            try {
                if (changeType == RepositoryItemChangeType.Created) {
                    DateTime date = repository.LogRepositoryItemCreated(itemType, id, userId);
                    // may be null when from task
                    if (results != ExecuteCommandResults.None) {
                        results.SetCreatedItemInfo(itemType, id, date, userId);
                        // A newly created item also counts as last updated by the same user at the
                        // same time.
                        results.SetLastUpdatedItemInfo(itemType, id, date, userId);
                    }
                } else if (changeType == RepositoryItemChangeType.Modified) {
                    DateTime date = repository.LogRepositoryItemModified(itemType, id, userId);
                    // may be null when from task
                    if (results != ExecuteCommandResults.None) {
                        results.SetLastUpdatedItemInfo(itemType, id, date, userId);
                    }
                }
            } catch (Exception exception) {
                ErrorViewerWriter.Write(
                    TraceCategory.None,
                    $"Unable to log creation/modified date and user for item {itemType}, id {id}",
                    Microsoft.Extensions.Logging.LogLevel.Error);
                ErrorViewerWriter.Write(exception, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }
        }
        #endregion

        #region Logging
        /// <summary>
        /// Helper method to log trace messages for this class.
        /// Uses the current session parameter.
        /// </summary>
        /// <param name="session">Session from which the message is logged</param>
        /// <param name="format">Format string</param>
        /// <param name="args">Array of arguments to be inserted into the format string</param>
        protected void Log(Session session, string format, params object[] args) {
            ConfigurationLog.Write(session, TraceLevel.Info, format, args);
        }

        /// <summary>
        /// Logs the Exception instance to the configuration log.
        /// </summary>
        /// <param name="e">Exception to be logged</param>
        protected void Log(Session session, Exception e) {
            ConfigurationLog.Write(session, TraceLevel.Info, e);
        }
        #endregion

        #region Relationships
        protected RepositoryItemTimestampMap GetTimestampMap(SerializationContext context, RepositoryDataAccess dataAccess) {
            RepositoryItemTimestampMap map;
            // The map is loaded once per serialization context under a fixed cache key, and every
            // item type shares it.
            context.Cache.TryAddItemHighCacheHit("RepositoryItemTimestampMap",
                () => dataAccess.LoadRepositoryItemTimestamps(), out map);
            return map;
        }

        protected void AddItemCreatedAndLastModifiedTimestamps(RepositoryItemTimestampMap timestampMap, long id, RepositoryItemData itemData) {
            RepositoryItemType type = ItemType;
            Tuple<RepositoryItemType, long> idPair = new Tuple<RepositoryItemType, long>(type, id);
            repitemtimestamp timestampObj;
            if (timestampMap.TryGetValue(idPair, out timestampObj)) {
                // The empty-time value marks an unknown creation date, so created info is set only
                // for a real date while last-modified is always copied.
                if (timestampObj.createddate != BelviZaEmptyTime.Value) {
                    itemData.SetCreatedInfo(timestampObj.createddate, timestampObj.createdusernum);
                }
                itemData.SetLastModifiedInfo(timestampObj.lastmodifieddate, timestampObj.lastmodifiedusernum);
            }
        }

        /// <summary>
        /// Create a relationship item data list for the item type of the current item data list being built with the given relation key.
        /// </summary>
        /// <param name="relationshipKey">relation key to serialize</param>
        /// <param name="parentId2ChildIdList">dictionary mapping IDs of parent to related IDs</param>
        protected RepositoryRelationshipItemDataList CreateRelationshipList(RepositoryRelationshipKey relationshipKey,
            Dictionary<long, List<long>> parentId2ChildIdList) {
            RepositoryRelationshipItemDataList relationshipList = new RepositoryRelationshipItemDataList(this.ItemType, relationshipKey);
            foreach (var record in parentId2ChildIdList) {
                RepositoryRelationshipItemData itemData = new RepositoryRelationshipItemData(record.Key);
                // The whole dictionary is passed for each key; which pairs belong to record.Key is
                // left to AddRelationships.
                itemData.AddRelationships(parentId2ChildIdList);
                relationshipList.AddItem(itemData);
            }
            return relationshipList;
        }

        /// <summary>
        /// Create a relationship item data list for the item type of the current item data list being built with the given relation key.
        /// </summary>
        /// <param name="relationshipKey">relation key to serialize</param>
        /// <param name="parentId2ChildIdList">dictionary mapping IDs of parent to related IDs</param>
        protected RepositoryRelationshipItemDataList CreateRelationshipList(RepositoryRelationshipKey relationshipKey,
            Dictionary<long, HashSet<long>> parentId2ChildIdList) {
            RepositoryRelationshipItemDataList relationshipList = new RepositoryRelationshipItemDataList(this.ItemType, relationshipKey);
            foreach (var record in parentId2ChildIdList) {
                RepositoryRelationshipItemData itemData = new RepositoryRelationshipItemData(record.Key);
                itemData.AddRelationships(parentId2ChildIdList);
                relationshipList.AddItem(itemData);
            }
            return relationshipList;
        }

        /// <summary>
        /// Create a relationship item data list for the item type of the current item data list being built with the given relation key.
        /// </summary>
        protected RepositoryRelationshipItemDataList CreateRelationshipList<Tdataobject>(RepositoryRelationshipKey relationshipKey,
            Dictionary<long, List<Tdataobject>> parentId2ChildIdList, Func<Tdataobject, long> fnGetRelatedId, Predicate<Tdataobject> fnFilter)
            where Tdataobject : DataObject, new() {
            RepositoryRelationshipItemDataList relationshipList = new RepositoryRelationshipItemDataList(this.ItemType, relationshipKey);
            foreach (var record in parentId2ChildIdList) {
                RepositoryRelationshipItemData itemData = new RepositoryRelationshipItemData(record.Key);
                // Each parent gets one item data entry; the filter and ID selector decide which
                // child objects become relationships.
                itemData.AddRelationships(parentId2ChildIdList, fnGetRelatedId, fnFilter);
                relationshipList.AddItem(itemData);
            }
            return relationshipList;
        }

        /// <summary>
        /// Create relationship item data from the result of a relationship query.
        /// </summary>
        /// <typeparam name="Tdataobject">The <see cref="DataObject"/> class that is being queried for the relationship data.</typeparam>
        /// <param name="relationshipKey">The relationship being serialized.</param>
        /// <param name="dataAccess">The <see cref="RepositoryDataAccess"/> object that provides the session and database connection used by this method.</param>
        /// <param name="parentItemIdColumnName">The column name in the database for the parent item.</param>
        /// <param name="relatedItemIdColumnName">The column name in the database for the related item.</param>
        /// <param name="where">Optional where clause used to limit the database results.</param>
        /// <param name="order">Optional order clause ued to order the database results.</param>
        /// <returns>A <see cref="RepositoryRelationshipItemDataList"/>.</returns>
        protected RepositoryRelationshipItemDataList CreateRelationshipList<Tdataobject>(RepositoryRelationshipKey relationshipKey,
            RepositoryDataAccess dataAccess, string parentItemIdColumnName, string relatedItemIdColumnName, WhereClause where = null, OrderClause order = null)
            where Tdataobject : DataObject, new() {
            // Where and order are optional, so with neither every relationship row of the table is
            // loaded.
            var pid2cidlist = dataAccess.LoadRelationshipIDs<Tdataobject>(parentItemIdColumnName, relatedItemIdColumnName, where, order);
            return this.CreateRelationshipList(relationshipKey, pid2cidlist);
        }

        /// <summary>
        /// Create relationship item data from the result of a relationship query.
        /// </summary>
        /// <typeparam name="Tdataobject">The <see cref="DataObject"/> class that is being queried for the relationship data.</typeparam>
        /// <param name="relationshipKey">The relationship being serialized.</param>
        /// <param name="dataAccess">The <see cref="RepositoryDataAccess"/> object that provides the session and database connection used by this method.</param>
        /// <param name="parentItemIdColumnName">The column name in the database for the parent item.</param>
        /// <param name="relatedItemIdColumnName">The column name in the database for the related item.</param>
        /// <param name="dynamicQuery">Optional dynamic query that can be used to further limit the reults.</param>
        /// <returns>A <see cref="RepositoryRelationshipItemDataList"/>.</returns>
        protected RepositoryRelationshipItemDataList CreateRelationshipList<Tdataobject>(RepositoryRelationshipKey relationshipKey,
            RepositoryDataAccess dataAccess, string parentItemIdColumnName, string relatedItemIdColumnName, DynamicQuery dynamicQuery)
            where Tdataobject : DataObject, new() {
            var pid2cidlist = dataAccess.LoadRelationshipIDs<Tdataobject>(parentItemIdColumnName, relatedItemIdColumnName, dynamicQuery);
            return this.CreateRelationshipList(relationshipKey, pid2cidlist);
        }

        #endregion

        internal void RecordChange(IChangeEventItem change) {
            this._recordedChanges.Add(change);
        }

        internal IEnumerable<IChangeEventItem> GetAndClearRecordedChanges() {
            // A snapshot copy is returned before clearing, so callers keep the events while later
            // records start a fresh list.
            IChangeEventItem[] retVal = new IChangeEventItem[this._recordedChanges.Count];
            this._recordedChanges.CopyTo(retVal, 0);
            this._recordedChanges.Clear();
            return retVal;
        }
        #endregion
    }
}
