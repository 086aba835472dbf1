/*
 * Reads and writes repository configuration data against one data source: bulk loads of tables
 * that are grouped into dictionaries keyed by a parent ID, name-uniqueness checks, created and
 * modified timestamps for repository items, and overview and details documentation text that is
 * kept inline or in a blob. The queries that have a fixed shape are built once in the static
 * constructor and shared by all instances, while each call opens its own data operation through
 * the base class. An instance carries the Session, the data source name or a TransactionScope,
 * depending on which constructor made it. GetDatabaseContext enlists in the transaction when one
 * is held. CreateTransaction obtains a scope and takes the database lock row before it stores that
 * scope.
 */
using Schema = FenteLor;
using System;
using Select = Meldanix.Data.StaticQuery.Select;
using Guard = Meldanix.Common.Guard;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Unity;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Unity;
using Meldanix.Workflow;
using DocumentIDAndNameData = Meldanix.Common.Core.Configuration.Repository.DocumentIDAndNameData;

namespace Meldanix.Core.Configuration.Repository.Data
{
    public class RepositoryDataAccess : DataAccessBase
    {
        /// <summary>
        /// Shared query over user group security keys; callers pass the key set number first, then
        /// the user group number, matching the order of the two Where values.
        /// </summary>
        private static IQuery _getUserGroupInstitutionIDs;

        /// <summary>
        /// Returns item number and name filtered by item type and status, in that parameter order.
        /// </summary>
        private static IQuery _getIconIDsQuery;

        /// <summary>
        /// Distinct project rows joined to their versions and, through outer joins, to handler
        /// categories; one project can still yield several rows when versions or handlers differ in
        /// interface name.
        /// </summary>
        private static IQuery _getUnityProjectsQuery;

        /// <summary>
        /// Pairs each workflow event with its work item type link rows; parameters are scope, then
        /// event source.
        /// </summary>
        private static IQuery _getWFEventsForEventSourceQuery;

        /// <summary>
        /// Comment rows for one object type and a list of object numbers, the list bound as an IN
        /// clause.
        /// </summary>
        private static readonly IQuery _getObjectCommentRowsQuery;

        /// <summary>
        /// Comment rows for exactly one object type and one object number; used to find blobs
        /// before the rows are deleted.
        /// </summary>
        private static readonly IQuery _getObjectCommentsForTypeAndIDQuery;

        /// <summary>
        /// Loads every document type to keyword type link with its sequence number, unfiltered;
        /// ordering is applied later in LoadDocType2KeyTypeMap.
        /// </summary>
        private static IQuery _getKeywordTypesAssignedToDocumentTypeQuery;

        /// <summary>
        /// Single shared row template marked new with slock set to 1, inserted only when the lock
        /// row is absent.
        /// </summary>
        private static wflocktable _insertLockTable;

        /// <summary>
        /// Writes slock = 1 where slock = 1, so the stored value never changes; the statement
        /// exists for its rows-affected count and for touching the lock row.
        /// </summary>
        private static IModifierQuery<wflocktable> _lockUpdateQuery;

        private readonly Session _session;

        private readonly string _dataSourceName;

        /// <summary>
        /// Set by the transaction constructor or by CreateTransaction; when non-null,
        /// GetDatabaseContext attaches new contexts to it.
        /// </summary>
        private TransactionScope _transaction;

        private const long START_VALUE_FOR_VERSION_NUMBER = 1L;

        /// <summary>
        /// Runs once per process, so every instance shares the same compiled query objects and the
        /// same lock row template.
        /// </summary>
        static RepositoryDataAccess()
        {
            // Parameters are key set number, then user group number.
            _getUserGroupInstitutionIDs = Select.Columns(Schema.usergroupseckeys.Columns.USERGROUPNUM, Schema.usergroupseckeys.Columns.KEYVALUECHAR)
                                            .From<Schema.usergroupseckeys>()
                                            .Where.Column(Schema.usergroupseckeys.Columns.KEYSETNUM).Equals.Value
                                            .And.Column(Schema.usergroupseckeys.Columns.USERGROUPNUM).Equals.Value
                                            .EndQuery;

            _getIconIDsQuery = Select.Columns(Schema.itemdata.Columns.ITEMNUM, Schema.itemdata.Columns.ITEMNAME)
                .From<Schema.itemdata>()
                .Where.Column(Schema.itemdata.Columns.ITEMTYPENUM).Equals.Value
                .And.Column(Schema.itemdata.Columns.STATUS).Equals.Value
                .EndQuery;

            _getUnityProjectsQuery = Select
                .Distinct.Columns(
                Schema.unityprojectinfo.Columns.UNITYPROJECTNUM,
                Schema.unityprojectinfo.Columns.UNITYPROJECTNAME,
                Schema.unityprojectinfo.Columns.UNITYPROJECTDESC,
                Schema.unityprojectinfo.Columns.PROJECTLANGUAGE,
                Schema.unityprojectinfo.Columns.UNITYPROJECTTYPE,
                Schema.unityhandlercat.Columns.INTERFACENAME)
                .From<Schema.unityprojectinfo>()
                    .InnerJoin<Schema.unityprojectver>()
                        .On.Column(Schema.unityprojectinfo.Columns.UNITYPROJECTNUM).Equals.Column(Schema.unityprojectver.Columns.UNITYPROJECTNUM)
                    .LeftOuterJoin<Schema.unityhandler>()
                        .On.Column(Schema.unityprojectver.Columns.UNITYASSEMBLYNUM).Equals.Column(Schema.unityhandler.Columns.UNITYASSEMBLYNUM)
                    .LeftOuterJoin<Schema.unityhandlercat>()
                        .On.Column(Schema.unityhandler.Columns.UNITYHANDLERNUM).Equals.Column(Schema.unityhandlercat.Columns.UNITYHANDLERNUM)
                .EndQuery;
            _getWFEventsForEventSourceQuery = Select.Columns(Schema.workitemtypexwfevent.Columns.All, Schema.wfevent.Columns.All)
                .From<Schema.wfevent>()
                .InnerJoin<Schema.workitemtypexwfevent>()
                .On.Column(Schema.wfevent.Columns.WFEVENTNUM).Equals.Column(Schema.workitemtypexwfevent.Columns.WFEVENTNUM)
                .Where.Column(Schema.wfevent.Columns.SCOPE).Equals.Value
                .And.Column(Schema.wfevent.Columns.WFEVENTSOURCE).Equals.Value
                .EndQuery;
            _getObjectCommentRowsQuery = Select.From<Schema.objectcomments>()
                .Where.Column(Schema.objectcomments.Columns.OBJECTTYPE).Equals.Value
                .And.Column(Schema.objectcomments.Columns.OBJECTNUM).In.Values
                .EndQuery;
            _getObjectCommentsForTypeAndIDQuery = Select.From<Schema.objectcomments>()
                .Where.Column(Schema.objectcomments.Columns.OBJECTTYPE).Equals.Value
                .And.Column(Schema.objectcomments.Columns.OBJECTNUM).Equals.Value
                .EndQuery;
            _getKeywordTypesAssignedToDocumentTypeQuery = Select.Columns(Schema.itemtypexkeyword.Columns.ITEMTYPENUM, Schema.itemtypexkeyword.Columns.KEYTYPENUM, Schema.itemtypexkeyword.Columns.SEQNUM).From<Schema.itemtypexkeyword>().EndQuery;

            // The template is built before it is assigned to the static field so IsNew and slock
            // are already set when CreateDbLock first reads it.
            wflocktable lockTable = new wflocktable();
            lockTable.IsNew = true;
            lockTable.slock = 1;

            _insertLockTable = lockTable;
            _lockUpdateQuery = Meldanix.Data.Update<wflocktable>.Set.Column(wflocktable.Columns.SLOCK).Equals.ConstantValue(1)
                    .Where.Column(wflocktable.Columns.SLOCK).Equals.ConstantValue(1)
                    .EndQuery;
        }

        /// <summary>
        /// The only constructor that sets _session; methods that read Session or _session, such as
        /// GetIconIDAndNameData and InsertDocumentationForItem, need an instance built this way.
        /// </summary>
        internal RepositoryDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
            _dataSourceName = session.DataSourceName;
        }

        // Used when creating a transaction.
        internal RepositoryDataAccess(string dataSourceName)
            : base(dataSourceName)
        {
            // Leaves _session and _transaction null, so contexts from this instance run outside
            // any transaction until CreateTransaction is called.
            _dataSourceName = dataSourceName;
        }

        internal RepositoryDataAccess(TransactionScope transaction)
            : base(transaction)
        {
            // Holding the scope makes GetDatabaseContext enlist every context it creates in this
            // transaction.
            _dataSourceName = transaction.DataSourceName;
            _transaction = transaction;
        }

        public string DataSourceName
        {
            get
            {
                return _dataSourceName;
            }
        }

        public Session Session
        {
            get
            {
                return _session;
            }
        }

        public TransactionScope Transaction
        {
            get
            {
                return _transaction;
            }
        }

        /// <summary>
        /// Order matters: the scope is obtained first, then the lock row is taken, and only
        /// afterwards is the scope stored; if CreateDbLock throws, this instance keeps no
        /// transaction.
        /// </summary>
        internal TransactionScope CreateTransaction()
        {
            TransactionScope transaction = ObtainTransactionScope();
            CreateDbLock();

            _transaction = transaction;

            return transaction;
        }

        private void CreateDbLock()
        {
            // One data operation serves the probe update, the possible insert and the final update
            // so all three run through the same operation.
            DataOperation op = NewDataOperation();

            // An update that touches no rows means the lock row does not exist yet; for example a
            // fresh database returns 0 here, the template row is inserted, and the second update
            // then finds exactly that row.
            if (_lockUpdateQuery.Execute(op) < 1L)
            {
                // Couldn't update the lock.  It must not be in the db yet.  Insert it.
                op.Insert(_insertLockTable);
            }

            // Update to get an exclusive lock.
            _lockUpdateQuery.Execute(op);
        }

        /// <summary>
        /// Typed load of every row of T, or only the rows matching where; a null where selects the
        /// whole table.
        /// </summary>
        public DataObjectList<T> LoadAll2<T>(WhereClause where = null)
            where T : DataObject, new()
        {
            DataOperation dataOperation = NewDataOperation();

            if (where != null)
            {
                return dataOperation.SelectList<DataObjectList<T>>(where);
            }
            else
            {
                return dataOperation.SelectList<DataObjectList<T>>();
            }
        }

        /// <summary>
        /// Runs a compiled dynamic query against the named source and maps each result row to T;
        /// the source passed here is used instead of the instance's own name.
        /// </summary>
        public IEnumerable<T> LoadAll2<T>(DynamicQuery dynamicQuery, string DataSourceName) where T : DataObject, new()
        {
            return GetDatabaseContext(DataSourceName).Execute(dynamicQuery.Compile()).Select(x => x.GetDataObject<T>());
        }

        /// <summary>
        /// Returns untyped GenericDataObject rows using T only for its table definition; the final
        /// 0 argument is passed through unchanged to SelectGenericList.
        /// </summary>
        public DataObjectList<GenericDataObject> LoadAll<T>(WhereClause where) where T : DataObject, new()
        {
            DataOperation dataOperation = NewDataOperation();

            TableDefinition tableDef = TableDefinitionManager.GetTableDefinition<T>();

            if (where != null)
            {
                return dataOperation.SelectGenericList(tableDef, where, null, 0);
            }
            else
            {
                return dataOperation.SelectGenericList(tableDef, null, null, 0);
            }
        }

        public DataObjectList<GenericDataObject> LoadAll<T>(WhereClause where, OrderClause order) where T : DataObject, new()
        {
            DataOperation dataOperation = NewDataOperation();

            TableDefinition tableDef = TableDefinitionManager.GetTableDefinition<T>();

            return dataOperation.SelectGenericList(tableDef, where, order, 0);
        }

        /// <summary>
        /// Keeps only the table's own columns whose names appear in columnNames with ordinal,
        /// case-sensitive matching; names that match no column are dropped silently, and a name
        /// repeated in the list still yields one column, because the filter walks the table's
        /// columns rather than the list.
        /// </summary>
        public DataObjectList<GenericDataObject> LoadSpecificColumnsOnly<T>(IEnumerable<string> columnNames, WhereClause where)
            where T : DataObject, new()
        {
            DataOperation dataOperation = NewDataOperation();

            ColumnDefinition[] colDefs = TableDefinitionManager.GetTableDefinition<T>().Columns.Where(o => columnNames.Contains(o.ColumnName, StringComparer.Ordinal)).ToArray();

            // The ad hoc definition reuses the CLR type name as the table name, so it selects from
            // the same table as T with fewer columns.
            TableDefinition tableDef = new TableDefinition(typeof(T).Name, colDefs);

            if (where != null)
            {
                return dataOperation.SelectGenericList(tableDef, where, null, 0);
            }
            else
            {
                return dataOperation.SelectGenericList(tableDef, null, null, 0);
            }
        }

        /// <summary>
        /// Builds a one-to-many map from two numeric columns; rows (1,10), (1,11), (2,20) give {1:
        /// [10, 11], 2: [20]}. Values keep query order and duplicates are kept, and each cell goes
        /// through Convert.ToInt64, so the columns must hold values convertible to long.
        /// </summary>
        public Dictionary<long, List<long>> LoadRelationshipIDs<T>(string keyColumnName, string valueColumnName, WhereClause where = null, OrderClause order = null) where T : DataObject, new()
        {
            DataOperation dataOperation = NewDataOperation();
            TableDefinition tableDef = TableDefinitionManager.GetTableDefinition<T>();
            var relationships = new Dictionary<long, List<long>>();

            foreach (GenericDataObject grp in dataOperation.SelectGenericList(tableDef, where, order, 0))
            {
                long key = Convert.ToInt64(grp[keyColumnName]);
                long value = Convert.ToInt64(grp[valueColumnName]);

                List<long> relatedIds;
                if (!relationships.TryGetValue(key, out relatedIds))
                {
                    relatedIds = new List<long>();
                    relationships.Add(key, relatedIds);
                }
                relatedIds.Add(value);
            }

            return relationships;

        }

        /// <summary>
        /// Same grouping as the WhereClause overload but over a DataTable from a compiled dynamic
        /// query, run on this instance's data source and inside its transaction when one is held.
        /// </summary>
        public Dictionary<long, List<long>> LoadRelationshipIDs<T>(string keyColumnName, string valueColumnName, DynamicQuery dynamicQuery) where T : DataObject, new()
        {

            DatabaseContext context = GetDatabaseContext(DataSourceName);
            var relationships = new Dictionary<long, List<long>>();
            foreach (DataRow row in context.ExecuteDataTable(dynamicQuery.Compile()).Rows)
            {
                long key = Convert.ToInt64(row[keyColumnName]);
                long value = Convert.ToInt64(row[valueColumnName]);

                List<long> relatedIds;
                if (!relationships.TryGetValue(key, out relatedIds))
                {
                    relatedIds = new List<long>();
                    relationships.Add(key, relatedIds);
                }
                relatedIds.Add(value);
            }

            return relationships;

        }

        /// <summary>
        /// Groups link rows by document type first, then sorts each group by sequence number and
        /// keeps only the keyword type IDs.
        /// </summary>
        public Dictionary<long, List<long>> LoadDocType2KeyTypeMap()
        {
            DataOperation dataOperation = NewDataOperation();
            Dictionary<long, List<itemtypexkeyword>> tempDictionary = new Dictionary<long, List<itemtypexkeyword>>();

            foreach (itemtypexkeyword itemXKeyType in _getKeywordTypesAssignedToDocumentTypeQuery.ExecuteList<itemtypexkeyword>(dataOperation))
            {
                long docTypeId = itemXKeyType.itemtypenum;
                long keyTypeId = itemXKeyType.keytypenum;
                List<itemtypexkeyword> relatedXTables;
                if (!tempDictionary.TryGetValue(docTypeId, out relatedXTables))
                {
                    relatedXTables = new List<itemtypexkeyword>();
                    tempDictionary.Add(docTypeId, relatedXTables);
                }
                relatedXTables.Add(itemXKeyType);
            }

            Dictionary<long, List<long>> finalDictionary = new Dictionary<long, List<long>>();
            // Example: document type 5 with rows (keytype 9, seq 2) and (keytype 3, seq 1) becomes
            // {5: [3, 9]}; OrderBy is stable, so rows with equal seqnum keep query order.
            foreach (var pair in tempDictionary)
            {
                finalDictionary.Add(pair.Key, pair.Value
                                      .OrderBy(o => o.seqnum)
                                      .Select(o => o.keytypenum)
                                      .ToList());
            }

            return finalDictionary;
        }

        /// <summary>
        /// Convenience overload that fixes the key type to long.
        /// </summary>
        public Dictionary<long, List<T>> LoadRelatedDataObjects<T>(string keyColumnName, WhereClause where = null, OrderClause order = null)
            where T : DataObject, new()
        {
            return LoadRelatedDataObjects<long, T>(keyColumnName, where, order);
        }

        /// <summary>
        /// Groups typed rows by the value of one named column converted to Tkey.
        /// </summary>
        public Dictionary<Tkey, List<T>> LoadRelatedDataObjects<Tkey, T>(string keyColumnName, WhereClause where = null, OrderClause order = null)
            where T : DataObject, new()
        {
            DataOperation dataOperation = NewDataOperation();

            TableDefinition tableDef = TableDefinitionManager.GetTableDefinition<T>();

            Dictionary<Tkey, List<T>> relationships = new Dictionary<Tkey, List<T>>();

            foreach (T dataObj in dataOperation.SelectList<DataObjectList<T>>(where, order))
            {
                // Finds the key column by ordinal name in the row's column values; First throws
                // InvalidOperationException when no column has that name, and Convert.ChangeType
                // throws when the value cannot become Tkey.
                Tkey key = (Tkey)Convert.ChangeType(dataObj.ColumnValues.Where(o => string.Equals(o.ColumnName, keyColumnName, StringComparison.Ordinal)).Select(o => o.Value).First(), typeof(Tkey));

                List<T> relatedDataObjects;
                if (!relationships.TryGetValue(key, out relatedDataObjects))
                {
                    relatedDataObjects = new List<T>();
                    relationships.Add(key, relatedDataObjects);
                }
                relatedDataObjects.Add(dataObj);
            }

            return relationships;
        }

        public Dictionary<long, List<T>> LoadRelatedDataObjects<T>(string keyColumnName, DynamicQuery dynamicQuery)
          where T : DataObject, new()
        {
            return LoadRelatedDataObjects<long, T>(keyColumnName, dynamicQuery);
        }

        /// <summary>
        /// Dynamic-query twin of the grouping overload above, running through GetDatabaseContext so
        /// it honours the held transaction.
        /// </summary>
        public Dictionary<Tkey, List<T>> LoadRelatedDataObjects<Tkey, T>(string keyColumnName, DynamicQuery dynamicQuery)
         where T : DataObject, new()
        {
            DatabaseContext context = GetDatabaseContext(DataSourceName);

            Dictionary<Tkey, List<T>> relationships = new Dictionary<Tkey, List<T>>();

            foreach (T dataObj in context.Execute(dynamicQuery.Compile()).Select(x => x.GetDataObject<T>()))
            {
                Tkey key = (Tkey)Convert.ChangeType(dataObj.ColumnValues.Where(o => string.Equals(o.ColumnName, keyColumnName, StringComparison.Ordinal)).Select(o => o.Value).First(), typeof(Tkey));

                List<T> relatedDataObjects;
                if (!relationships.TryGetValue(key, out relatedDataObjects))
                {
                    relatedDataObjects = new List<T>();
                    relationships.Add(key, relatedDataObjects);
                }
                relatedDataObjects.Add(dataObj);
            }

            return relationships;
        }

        public IReadOnlyDictionary<long, IEnumerable<T>> LoadRelatedDataObjectsReadOnly<T>(string keyColumnName, WhereClause where = null, OrderClause order = null)
           where T : DataObject, new()
        {
            return LoadRelatedDataObjectsReadOnly<long, T>(keyColumnName, where, order);
        }

        /// <summary>
        /// The name is checked by Guard before any context is built; a fresh context is created on
        /// every call, and only when a transaction is held is it told to use that transaction.
        /// </summary>
        public DatabaseContext GetDatabaseContext(string dataSourceName)
        {
            Guard.StringIsNotNullOrWhitespace(dataSourceName, nameof(dataSourceName));

            DatabaseContext context = null;
            if (_transaction == null)
            {
                context = new DatabaseContext(dataSourceName);
            }
            else
            {
                context = new DatabaseContext(dataSourceName);
                context.UseTransaction(_transaction.Transaction);
            }
            return context;

        }

        /// <summary>
        /// Same grouping as LoadRelatedDataObjects, but the result is exposed as a read-only
        /// dictionary of sequences so callers cannot add to the groups through the returned type.
        /// </summary>
        public IReadOnlyDictionary<Tkey, IEnumerable<T>> LoadRelatedDataObjectsReadOnly<Tkey, T>(string keyColumnName, WhereClause where = null, OrderClause order = null)
            where T : DataObject, new()
        {
            DataOperation dataOperation = NewDataOperation();

            TableDefinition tableDef = TableDefinitionManager.GetTableDefinition<T>();

            Dictionary<Tkey, IEnumerable<T>> relationships = new Dictionary<Tkey, IEnumerable<T>>();

            foreach (T dataObj in dataOperation.SelectList<DataObjectList<T>>(where, order))
            {
                Tkey key = (Tkey)Convert.ChangeType(dataObj.ColumnValues.Where(o => string.Equals(o.ColumnName, keyColumnName, StringComparison.Ordinal)).Select(o => o.Value).First(), typeof(Tkey));

                IEnumerable<T> relatedDataObjects;
                if (!relationships.TryGetValue(key, out relatedDataObjects))
                {
                    relatedDataObjects = new List<T>();
                    relationships.Add(key, relatedDataObjects);
                }
                ((List<T>)relatedDataObjects).Add(dataObj);
            }

            return relationships;
        }

        /// <summary>
        /// Loads every timestamp row and keys it by the pair of repository item type and item
        /// number.
        /// </summary>
        public RepositoryItemTimestampMap LoadRepositoryItemTimestamps()
        {
            DataOperation op = NewDataOperation();

            RepositoryItemTimestampMap timestamps = new RepositoryItemTimestampMap();
            foreach (repitemtimestamp repitemtimestamp in op.SelectList<DataObjectList<repitemtimestamp>>())
            {
                timestamps.Add(new Tuple<RepositoryItemType, long>((RepositoryItemType)repitemtimestamp.repitemtype, repitemtimestamp.repitemnum), repitemtimestamp);
            }

            return timestamps;
        }

        /// <summary>
        /// Reads the key values a user group holds in one fixed key set and returns those that
        /// parse as whole numbers.
        /// </summary>
        public List<long> GetUserGroupInstitutionIDs(long userGroupID)
        {
            const long INSTITUTIONS_KEYSET = 54;

            List<long> institutions = new List<long>();
            DataOperation op = NewDataOperation();

            // Key values that are not whole numbers are skipped.
            foreach (usergroupseckeys ugSecKeys in _getUserGroupInstitutionIDs.ExecuteList<usergroupseckeys>(op, INSTITUTIONS_KEYSET, userGroupID))
            {
                long institutionId;
                // Example: key values "12", "7" and "A1" yield [12, 7].
                if (long.TryParse(ugSecKeys.keyvaluechar, out institutionId))
                {
                    institutions.Add(institutionId);
                }
            }

            return institutions;
        }

        /// <summary>
        /// Groups every form field row by its form number; forms with no fields get no entry.
        /// </summary>
        public Dictionary<long, List<uffield>> GetUnityFormFields()
        {
            Dictionary<long, List<uffield>> ufFormFields = new Dictionary<long, List<uffield>>();

            foreach (uffield ufField in LoadAll2<uffield>(null))
            {
                List<uffield> fields;
                if (!ufFormFields.TryGetValue(ufField.ufformnum, out fields))
                {
                    fields = new List<uffield>();
                    ufFormFields.Add(ufField.ufformnum, fields);
                }

                fields.Add(ufField);
            }

            return ufFormFields;
        }

        /// <summary>
        /// Groups every attachment document type link by form number, in load order.
        /// </summary>
        public Dictionary<long, List<ufattachxdoctype>> GetUnityFormAttachmentDocTypes()
        {
            Dictionary<long, List<ufattachxdoctype>> ufFormAttachmentDocTypes = new Dictionary<long, List<ufattachxdoctype>>();

            foreach (ufattachxdoctype ufAttachXDocType in LoadAll2<ufattachxdoctype>(null))
            {
                List<ufattachxdoctype> docTypes;
                if (!ufFormAttachmentDocTypes.TryGetValue(ufAttachXDocType.ufformnum, out docTypes))
                {
                    docTypes = new List<ufattachxdoctype>();
                    ufFormAttachmentDocTypes.Add(ufAttachXDocType.ufformnum, docTypes);
                }

                docTypes.Add(ufAttachXDocType);
            }

            return ufFormAttachmentDocTypes;
        }

        /// <summary>
        /// Groups every custom query token row by its query number.
        /// </summary>
        public Dictionary<long, List<cqquerytokens>> GetCustomQueryTokens()
        {
            Dictionary<long, List<cqquerytokens>> queryTokens = new Dictionary<long, List<cqquerytokens>>();

            foreach (cqquerytokens queryToken in LoadAll2<cqquerytokens>(null))
            {
                List<cqquerytokens> tokens;
                if (!queryTokens.TryGetValue(queryToken.cqnum, out tokens))
                {
                    tokens = new List<cqquerytokens>();
                    queryTokens.Add(queryToken.cqnum, tokens);
                }

                tokens.Add(queryToken);
            }

            return queryTokens;
        }

        /// <summary>
        /// Groups every notification row by its notification list number.
        /// </summary>
        public Dictionary<long, List<notification>> GetNotificationRecipients()
        {
            Dictionary<long, List<notification>> notificationRecipients = new Dictionary<long, List<notification>>();

            foreach (notification notificationRecipient in LoadAll2<notification>(null))
            {
                List<notification> recipients;
                if (!notificationRecipients.TryGetValue(notificationRecipient.notilistnum, out recipients))
                {
                    recipients = new List<notification>();
                    notificationRecipients.Add(notificationRecipient.notilistnum, recipients);
                }

                recipients.Add(notificationRecipient);
            }

            return notificationRecipients;
        }

        /// <summary>
        /// Groups every notification keyword row by notification list number; the local name reuses
        /// "recipients" although the items are keyword mappings.
        /// </summary>
        public Dictionary<long, List<notificationkw>> GetKeywordMappings()
        {
            Dictionary<long, List<notificationkw>> notificationKeywordTypes = new Dictionary<long, List<notificationkw>>();

            foreach (notificationkw keywordMapping in LoadAll2<notificationkw>(null))
            {
                List<notificationkw> recipients;
                if (!notificationKeywordTypes.TryGetValue(keywordMapping.notilistnum, out recipients))
                {
                    recipients = new List<notificationkw>();
                    notificationKeywordTypes.Add(keywordMapping.notilistnum, recipients);
                }

                recipients.Add(keywordMapping);
            }

            return notificationKeywordTypes;
        }

        /// <summary>
        /// Copies every tracking notification row into a new list without filtering.
        /// </summary>
        public List<doctracknotification> GetDocTrackingNotifications()
        {
           List<doctracknotification> docTracks = new List<doctracknotification>();
           
            foreach (doctracknotification notification in LoadAll2<doctracknotification>(null))
            {
                docTracks.Add(notification);
            }
            return docTracks;
        }

        /// <summary>
        /// For each message, collects the field IDs whose default value starts with "$^", across
        /// all segments linked to that message. Segment fields are grouped by segment once up front
        /// so each link row costs one dictionary lookup instead of a rescan.
        /// </summary>
        public Dictionary<long, HashSet<long>> GetHL7MessageFieldIDs()
        {
            Dictionary<long, HashSet<long>> messageFieldIDs = new Dictionary<long, HashSet<long>>();

            Dictionary<long, List<hl7segmentfield>> segmentFields = LoadAll2<hl7segmentfield>(null)
                                                                        .GroupBy(o => o.hl7segmentnum)
                                                                        .ToDictionary(o1 => o1.Key, o2 => o2.ToList());

            foreach (hl7msgxsegment hl7MessageToSegmentRow in LoadAll2<hl7msgxsegment>(null))
            {
                HashSet<long> fieldIDs;
                // The message entry is created before the segment lookup, so a message whose
                // segments have no matching fields still maps to an empty set.
                if (!messageFieldIDs.TryGetValue(hl7MessageToSegmentRow.hl7messagenum, out fieldIDs))
                {
                    fieldIDs = new HashSet<long>();
                    messageFieldIDs.Add(hl7MessageToSegmentRow.hl7messagenum, fieldIDs);
                }

                List<hl7segmentfield> tempFields;
                if (segmentFields.TryGetValue(hl7MessageToSegmentRow.hl7segmentnum, out tempFields))
                {
                    foreach (hl7segmentfield field in tempFields)
                    {
                        // The Contains check is redundant with HashSet.Add, which ignores
                        // duplicates anyway; a field shared by two segments of one message is
                        // listed once.
                        if (field.defaultfieldvalue.StartsWith("$^") &&
                            !fieldIDs.Contains(field.hl7fieldnum))
                        {
                            // Only add the field if it isn't contained in the hash set already.
                            fieldIDs.Add(field.hl7fieldnum);
                        }
                    }
                }
            }

            return messageFieldIDs;
        }

        /// <summary>
        /// Same walk as GetHL7MessageFieldIDs but returns whole field rows in a list, so if a
        /// message links the same segment twice, its matching fields appear twice.
        /// </summary>
        public Dictionary<long, List<hl7segmentfield>> GetHL7MessageSegmentFields()
        {
            Dictionary<long, List<hl7segmentfield>> messageSegmentFields = new Dictionary<long, List<hl7segmentfield>>();

            Dictionary<long, List<hl7segmentfield>> segmentFields = LoadAll2<hl7segmentfield>(null)
                                                                        .GroupBy(o => o.hl7segmentnum)
                                                                        .ToDictionary(o1 => o1.Key, o2 => o2.ToList());

            foreach (hl7msgxsegment hl7MessageToSegmentRow in LoadAll2<hl7msgxsegment>(null))
            {
                List<hl7segmentfield> fields;
                if (!messageSegmentFields.TryGetValue(hl7MessageToSegmentRow.hl7messagenum, out fields))
                {
                    fields = new List<hl7segmentfield>();
                    messageSegmentFields.Add(hl7MessageToSegmentRow.hl7messagenum, fields);
                }

                List<hl7segmentfield> tempFields;
                if (segmentFields.TryGetValue(hl7MessageToSegmentRow.hl7segmentnum, out tempFields))
                {
                    foreach (hl7segmentfield field in tempFields)
                    {
                        if (field.defaultfieldvalue.StartsWith("$^"))
                        {
                            fields.Add(field);
                        }
                    }
                }
            }

            return messageSegmentFields;
        }

        /// <summary>
        /// Builds a single equality filter on the given ID column and returns what Select&lt;T&gt;
        /// yields for it.
        /// </summary>
        public T GetDataObjectByID<T>(string idColumnName, long id) where T : DataObject, new()
        {
            WhereClause where = new WhereClause();
            where.Add(idColumnName, id);

            return NewDataOperation().Select<T>(where);
        }

        /// <summary>
        /// Checks a name with no scope filter: passing empty scope column names and a null
        /// sub-scope means only the name and the excluded ID take part.
        /// </summary>
        public bool IsNameInUse<T>(string name, long excludeID, string idColumnName, string nameColumnName) where T : DataObject, new()
        {
            return IsNameInUse<T>(name, excludeID, 0, null, idColumnName, nameColumnName, string.Empty, string.Empty);
        }

        /// <summary>
        /// Returns true when any row of T matches the name within the optional scope and sub-scope
        /// while not being the excluded item.
        /// </summary>
        public bool IsNameInUse<T>(string name, long excludeID, long scopeID, long? subScopeID, string idColumnName, string nameColumnName, string scopeColumnName, string subScopeColumnName) where T : DataObject, new()
        {
            DataOperation dataOperation = NewDataOperation();

            TableDefinition tableDef = TableDefinitionManager.GetTableDefinition<T>();

            WhereClause where = new WhereClause();
            where.Add(nameColumnName, name);
            // The scope filter is added only when a scope column is named, so scopeID is ignored
            // when the column name is blank.
            if (!string.IsNullOrWhiteSpace(scopeColumnName))
            {
                where.Add(scopeColumnName, scopeID);
            }
            // The sub-scope filter depends on subScopeID having a value, not on
            // subScopeColumnName, so callers that pass a value must also pass the column name.
            if (subScopeID != null)
            {
                where.Add(subScopeColumnName, subScopeID.Value);
            }

            // Exclude the item with the specified id from the where clause.
            if (excludeID != 0 && excludeID > -1000000)
            {
                where.Add(idColumnName, excludeID, Operator.NotEqual);
            }

            return (dataOperation.SelectGeneric(tableDef, where) != null);
        }

        /// <summary>
        /// Lists icon documents with their names, choosing document type 8 when smallIcons is true
        /// and 7 otherwise, sorted by the name keyword type.
        /// </summary>
        internal List<DocumentIDAndNameData> GetIconIDAndNameData(bool smallIcons)
        {
            const long DOCUMENT_NAME_KEYWORD_TYPE = 1;
            const long ICONS_DOCUMENT_TYPE = 7;
            const long SMALL_ICONS_DOCUMENT_TYPE = 8;

            List<DocumentIDAndNameData> icons = new List<DocumentIDAndNameData>();

            // Both overrides last only for the using block, so keyword and document query security
            // are bypassed just while the icon query runs.
            using (this._session.Security.OverrideKeywordSecurityChecks())
            using (this._session.Security.OverrideDocumentQuerySecurityChecks())
            {
                DocumentQuery iconQuery = new DocumentQuery(Session);
                var iconNameKW = Meldanix.Common.Core.Keywords.KeywordType.FromID(Session.DataSourceName, DOCUMENT_NAME_KEYWORD_TYPE);
                iconQuery.AddSortKeywordType(DOCUMENT_NAME_KEYWORD_TYPE);
                iconQuery.AddDocumentType(smallIcons ? SMALL_ICONS_DOCUMENT_TYPE : ICONS_DOCUMENT_TYPE);
                iconQuery.AddDisplayKeywordType(iconNameKW);

                foreach (Document doc in iconQuery.Execute())
                {
                    var itemINfo = new DocumentIDAndNameData();
                    itemINfo.ID = doc.ID;
                    // Name stays at its default when no display item has the name keyword type; if
                    // several do, the last one wins.
                    foreach (var dataItem in doc.DisplayItems)
                    {
                        if (dataItem.KeywordType == iconNameKW)
                        {
                            itemINfo.Name = dataItem.Value;
                        }
                    }
                    icons.Add(itemINfo);
                }
            }

            return icons;
        }

        /// <summary>
        /// Collapses the joined project rows to one entry per project number.
        /// </summary>
        internal List<UnityProjectInfo> GetAllUnityProjects()
        {
            List<UnityProjectInfo> unityProjects = new List<UnityProjectInfo>();
            HashSet<long> uniqueProjectIds = new HashSet<long>();

            foreach (AggregateDataObject dataObj in _getUnityProjectsQuery.ExecuteList(NewDataOperation()))
            {
                long unityProjectNum = dataObj.GetDataObject<unityprojectinfo>().unityprojectnum;
                // HashSet.Add returns false for a number already seen, so only the first row of
                // each project is kept and its interface name is the one reported.
                if (uniqueProjectIds.Add(unityProjectNum))
                {
                    unityProjects.Add(new UnityProjectInfo()
                    {
                        unityprojectnum = unityProjectNum,
                        unityprojectname = dataObj.GetDataObject<unityprojectinfo>().unityprojectname,
                        unityprojectdesc = dataObj.GetDataObject<unityprojectinfo>().unityprojectdesc,
                        unityprojecttype = dataObj.GetDataObject<unityprojectinfo>().unityprojecttype,
                        interfacename = dataObj.GetDataObject<unityhandlercat>().interfacename
                    });
                }
            }

            return unityProjects;
        }

        /// <summary>
        /// Delegates to ScriptedOperation with this instance's data source name; T selects the
        /// Unity event type.
        /// </summary>
        public IEnumerable<ScriptedOperation> GetUnityScripts<T>() where T : IUnityEvent
        {
            return ScriptedOperation.GetScriptedOperations<T>(this._dataSourceName);
        }

        /// <summary>
        /// Wrapper that gives internal callers the base class's database time.
        /// </summary>
        internal DateTime GetDatabaseDateTime()
        {
            return GetDatabaseTime();
        }

        /// <summary>
        /// Records creation with no flags; the public pair below differs only in the flag passed.
        /// </summary>
        internal DateTime LogRepositoryItemCreated(RepositoryItemType itemType, long id, long userId)
        {
            return LogRepositoryItemCreated(itemType, id, userId, RepItemTimestampFlags.None);
        }

        internal DateTime LogRepositoryItemCreatedByDoctor(RepositoryItemType itemType, long id, long userId)
        {
            return LogRepositoryItemCreated(itemType, id, userId, RepItemTimestampFlags.FromOBDoctor);
        }

        /// <summary>
        /// Uses database time rather than the local clock, and writes the same instant to both
        /// created and last-modified so a new item starts unmodified.
        /// </summary>
        private DateTime LogRepositoryItemCreated(RepositoryItemType itemType, long id, long userId, RepItemTimestampFlags flags)
        {
            DateTime createDate = GetDatabaseTime();

            NewDataOperation().Insert(new repitemtimestamp()
            {
                repitemnum = id,
                repitemtype = (long)itemType,
                createddate = createDate,
                createdusernum = userId,
                lastmodifieddate = createDate,
                lastmodifiedusernum = userId,
                flags = (long)flags
            });

            return createDate;
        }

        internal DateTime LogRepositoryItemModified(RepositoryItemType itemType, long id, long userId)
        {
            return LogRepositoryItemModified(itemType, id, userId, RepItemTimestampFlags.None);
        }

        internal DateTime LogRepositoryItemModifiedByDoctor(RepositoryItemType itemType, long id, long userId)
        {
            return LogRepositoryItemModified(itemType, id, userId, RepItemTimestampFlags.FromOBDoctor);
        }

        /// <summary>
        /// Upserts a modification: updates an existing timestamp row, or inserts one if none
        /// exists.
        /// </summary>
        private DateTime LogRepositoryItemModified(RepositoryItemType itemType, long id, long userId, RepItemTimestampFlags flags)
        {
            DateTime modifyDate = GetDatabaseTime();

            // The created fields here are only used if the insert path runs; the update touches
            // just the three listed columns, so an existing row keeps its real creation date and
            // user.
            repitemtimestamp repTimestamp = new repitemtimestamp()
            {
                repitemnum = id,
                repitemtype = (long)itemType,
                createddate = BelviZaEmptyTime.Value,
                createdusernum = 0,
                lastmodifieddate = modifyDate,
                lastmodifiedusernum = userId,
                flags = (long)flags
            };

            DataOperation op = NewDataOperation();

            // See if an update returns 0 rows affected if this is the first time logging it
            // then insert it.
            WhereClause where = new WhereClause();

            where.Add(repitemtimestamp.Columns.REPITEMTYPE, (long)itemType);
            where.Add(repitemtimestamp.Columns.REPITEMNUM, id);

            // Example: the first modification of an item with no timestamp row updates 0 rows, so
            // a row is inserted with createddate BelviZaEmptyTime.Value and created user 0.
            if (op.Update(repTimestamp, where, new string[] { repitemtimestamp.Columns.LASTMODIFIEDDATE, repitemtimestamp.Columns.LASTMODIFIEDUSERNUM, repitemtimestamp.Columns.FLAGS }) == 0)
            {
                op.Insert(repTimestamp);
            }

            return modifyDate;
        }

        /// <summary>
        /// Groups events with scope 0 and the given source by work item type; an event linked to
        /// several work item types appears in each of their lists.
        /// </summary>
        public Dictionary<long, List<wfevent>> GetWorkflowEventsForEventSource(long eventSource)
        {
            Dictionary<long, List<wfevent>> wfEvents = new Dictionary<long, List<wfevent>>();

            foreach (AggregateDataObject aggregateWfEvent in _getWFEventsForEventSourceQuery.ExecuteList(NewDataOperation(), 0, eventSource))
            {
                wfevent wfEvent = aggregateWfEvent.GetDataObject<wfevent>();
                workitemtypexwfevent workitemTypeXwfEvent = aggregateWfEvent.GetDataObject<workitemtypexwfevent>();

                List<wfevent> relatedDataObjects;
                if (!wfEvents.TryGetValue(workitemTypeXwfEvent.workitemtypenum, out relatedDataObjects))
                {
                    relatedDataObjects = new List<wfevent>();
                    wfEvents.Add(workitemTypeXwfEvent.workitemtypenum, relatedDataObjects);
                }

                relatedDataObjects.Add(wfEvent);
            }

            return wfEvents;
        }

        /// <summary>
        /// Loads overview and details text for many items of one repository type in one query and
        /// returns one documentation object per item that has comment rows.
        /// </summary>
        internal List<RepositoryItemDocumentation> GetDocumentationForItems(RepositoryItemType type, IEnumerable<long> idList)
        {
            DataOperation op = NewDataOperation();

            // idList is enumerated more than once here, by Count and by InClauseList.
            List<RepositoryItemDocumentation> itemDocs = new List<RepositoryItemDocumentation>(idList.Count());
            InClauseList itemIdList = new InClauseList(idList);
            ObjectCommentsObjectType objectCommentsType = ServerRepositoryUtils.GetObjectCommentsObjectTypeForRepositoryItem(type);
            // A mapped type of -1 means the repository type has no comment object type, so an
            // empty list is returned without querying.
            if ((long)objectCommentsType == -1)
            {
                return itemDocs;
            }

            Dictionary<long, Dictionary<DocumentationType, string>> tempDocList = new Dictionary<long, Dictionary<DocumentationType, string>>();
            // Load the comments from the database.
           
            foreach (objectcomments comment in _getObjectCommentRowsQuery.ExecuteList<objectcomments>(op, (long)objectCommentsType, itemIdList))
            {
                Dictionary<DocumentationType, string> comments;
                if (!tempDocList.TryGetValue(comment.objectnum, out comments))
                {
                    comments = new Dictionary<DocumentationType, string>();
                    tempDocList.Add(comment.objectnum, comments);
                }

                DocumentationType docType = (DocumentationType)comment.objcommenttype;
                string commentText;
                // A blob number of 0 means the text is stored inline; otherwise the inline column
                // is ignored and the blob is read as UTF-8.
                if (comment.obblobnum == 0)
                {
                    commentText = comment.objectcomment;
                }
                else
                {
                    using (System.IO.Stream docStream = BlobAccess<objectdocumentation>.ReadBlob(_dataSourceName, comment.obblobnum))
                    {
                        using (StreamReader reader = new StreamReader(docStream, System.Text.Encoding.UTF8))
                        {
                            commentText = reader.ReadToEnd();
                        }
                    }
                }

                // Dictionary.Add throws ArgumentException if one object has two rows of the same
                // documentation type.
                comments.Add(docType, commentText);
            }

      
            // Now write the results to the return list.
            foreach (var tempDoc in tempDocList)
            {
                string overview, details;
                ItemID id = new ItemID(type, tempDoc.Key);
                var rawComments = tempDoc.Value;

                // A missing overview or details row becomes an empty string, so the result never
                // holds null for either part.
                if (!rawComments.TryGetValue(DocumentationType.Overview, out overview))
                {
                    overview = string.Empty;
                }

                if (!rawComments.TryGetValue(DocumentationType.Details, out details))
                {
                    details = string.Empty;
                }

                itemDocs.Add(new RepositoryItemDocumentation(id, overview, details));
            }
            return itemDocs;
        }

        /// <summary>
        /// Replaces all documentation of one item: existing blobs are deleted first, then the
        /// comment rows, then the new overview and details are inserted; the type comes from
        /// itemDoc.ID but the number from id.
        /// </summary>
        internal void SetDocumentationForItem(TransactionScope transaction, long id, RepositoryItemDocumentation itemDoc)
        {
            ObjectCommentsObjectType objectCommentsType = ServerRepositoryUtils.GetObjectCommentsObjectTypeForRepositoryItem(itemDoc.ID.Type);
            if ((long)objectCommentsType == -1)
            {
                return;
            }

            DataOperation op = NewDataOperation();
            
            // Delete the previous existing comments.
            foreach (objectcomments comment in _getObjectCommentsForTypeAndIDQuery.ExecuteList<objectcomments>(op, (long)objectCommentsType, id))
            {
                if (comment.obblobnum != 0)
                {
                    BlobAccess<Schema.objectdocumentation>.DeleteBlob(transaction, comment.obblobnum);
                }
            }
            // Delete the rows.
            WhereClause where = new WhereClause();
            
            where.Add(objectcomments.Columns.OBJECTTYPE, (long)objectCommentsType);
            where.Add(objectcomments.Columns.OBJECTNUM, id);

            op.Delete<objectcomments>(where);
            // Insert the new rows.
            InsertDocumentationForItem(transaction, id, objectCommentsType, DocumentationType.Overview, itemDoc.Overview);
            // Overview is inserted before Details; blank text for either writes no row, so
            // clearing a part just leaves it absent.
            InsertDocumentationForItem(transaction, id, objectCommentsType, DocumentationType.Details, itemDoc.Details);
        }

     

        /// <summary>
        /// Writes one comment row, spilling text longer than 255 characters into a blob and leaving
        /// the inline column empty; for example 300 characters go to a blob and 200 stay inline.
        /// Length counts UTF-16 characters, not encoded bytes.
        /// </summary>
        private void InsertDocumentationForItem(TransactionScope transaction, long objectId, ObjectCommentsObjectType objectType, DocumentationType docType, string docText)
        {
            if (string.IsNullOrWhiteSpace(docText))
            {
                return;
            }

            bool longBlob = docText.Length > 255;
            long blobNum = 0;
            if (longBlob)
            {
                using (System.IO.MemoryStream blobStream = new System.IO.MemoryStream(docText.Length))
                using (System.IO.StreamWriter writer = new System.IO.StreamWriter(blobStream, System.Text.Encoding.UTF8))
                {
                    writer.Write(docText);
                    // Flush pushes the writer's buffered text into the stream and the seek rewinds
                    // it, so InsertBlob reads the whole text from the start.
                    writer.Flush();
                    blobStream.Seek(0, System.IO.SeekOrigin.Begin);

                    blobNum = BlobAccess<objectdocumentation>.InsertBlob(transaction, blobStream);
                }
            }

            // The row records the session user's ID, so this path needs an instance built with a
            // Session.
            Insert(new Schema.objectcomments()
            {
                objectnum = objectId,
                objecttype = (long)objectType,
                objectcomment = longBlob ? string.Empty : docText,
                usernum = this._session.User.ID,
                objcommenttype = (long)docType,
                obblobnum = blobNum
            });
        }

        /// <summary>
        /// Plain holder for one project's number, name, description, type and handler interface
        /// name, filled by GetAllUnityProjects.
        /// </summary>
        public class UnityProjectInfo
        {
            public long unityprojectnum { get; set; }
            public string unityprojectname { get; set; }
            public string unityprojectdesc { get; set; }
            public long unityprojecttype { get; set; }
            public string interfacename { get; set; }
        }
    }
}
