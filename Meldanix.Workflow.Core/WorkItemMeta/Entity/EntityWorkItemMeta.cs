/*
 * Provides the entity-backed work item kind to the workflow core. One shared instance resolves
 * entity types by ID from the data source's type repository and builds work items, content
 * classes, queries and related-item queries over them. Table layout for a type is worked out by
 * getTableInfo, from the registrar mapping or else from the entity type itself, and then kept in a
 * process-wide cache. Both GetWorkItemTypeTableInfo and GetWorkItemClass go through
 * getEntityTypeById, so an unknown class ID fails there with ArgumentException before any other
 * work is done.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

using Meldanix.Workflow.WorkItemQuery;
using Meldanix.Workflow.WorkItemMeta;
using Meldanix.Workflow.Core.WorkItemQuery.Entity;
using Meldanix.Workflow.Core.WorkItemQuery.Entity.Related;
using Meldanix.Workflow.Portfolios;

using IEntityType = Meldanix.Entity.EntityType;
using Meldanix.Workflow.Core.WorkItemQuery.Query;
using Meldanix.Entity;
using Meldanix.Workflow.Shared;
using Meldanix.Workflow.Core.WorkItemQuery.Entity.CoreQuery;
using IRelatedWorkItemQuery = Meldanix.Workflow.WorkItemQuery.Query.IRelatedWorkItemQuery;

namespace Meldanix.Workflow.Core.WorkItemMeta.Entity
{
    /// <summary>
    /// The private constructor makes Instance the only object, and all of its state lives in static
    /// fields shared by every data source that uses it.
    /// </summary>
    public sealed class EntityWorkItemMeta : IWorkItemMeta
    {
        /// <summary>
        /// Taken only on a cache miss in getTableInfo; cache hits read without locking.
        /// </summary>
        private static readonly object _lock = new object();

        private static readonly EntityWorkItemMeta _instance = new EntityWorkItemMeta();

        /// <summary>
        /// Caches table info per entity type, so the registrar lookup and name-column choice run
        /// once per type for the life of the process. A concurrent dictionary, because the first
        /// lookup runs outside the lock while another thread may be adding a type.
        /// </summary>
        private static readonly IDictionary<IEntityType, WorkItemTypeTableInfo> _entityType2TableInfo = new ConcurrentDictionary<IEntityType, WorkItemTypeTableInfo>();

        private EntityWorkItemMeta() { }

        internal static EntityWorkItemMeta Instance => _instance;

        public WorkItemType WorkItemType => WorkItemType.Entity;

        public bool SupportsItemTypes => true;

        /// <summary>
        /// Returns true for any class ID, because the class ID is the entity type ID that the other
        /// members resolve through getEntityTypeById.
        /// </summary>
        public bool DoesWorkItemTypeRequireClassID(long classID)
        {
            classID.DoNotVerify();
            return true;
        }

        public WorkItemTypeTableInfo GetWorkItemTypeTableInfo(
            string dataSourceName,
            long classID)
        {
            dataSourceName.DoNotVerify();
            classID.DoNotVerify();
            // The class ID is used as the entity type ID; an ID with no matching type throws here,
            // so getTableInfo is never reached with a missing type.
            IEntityType entityTypeById = getEntityTypeById(dataSourceName, classID);
            return getTableInfo(entityTypeById);
        }

        public IWorkItem FindWorkItem(ISession session, long id, long classID, bool applySecurity)
        {
            session.DoNotVerify();
            id.DoNotVerify();
            classID.DoNotVerify();
            // The class ID is passed on as the entity type ID, followed by the item ID.
            return RoutableEntityItem.FromTypeIdAndId(session, classID, id, null);
        }

        public IWorkItemTypeClass GetWorkItemClass(ISession session, long classID)
        {
            session.DoNotVerify();
            classID.DoNotVerify();
            // Resolved against the session's data source, so the same class ID can name different
            // types in different data sources.
            IEntityType entityTypeById = getEntityTypeById(session.DataSourceName, classID);
            return new EntityWorkItemContentClass(entityTypeById);
        }

        public IWorkItemQuery CreateWorkItemQuery(ISession session, IQueueQueryStrategy characteristics)
        {
            session.DoNotVerify();
            characteristics.DoNotVerify();
            return new EntityWorkItemQuery(session, characteristics);
        }

        public IWorkItemQuery CreateWorkItemQuery(
            ISession session,
            IQueueQueryStrategy characteristics,
            IWorkItemQuery originalQuery)
        {
            session.DoNotVerify();
            characteristics.DoNotVerify();
            originalQuery.DoNotVerify();
            // A derived query can only be built from an entity query; any other IWorkItemQuery,
            // null included, raises InvalidOperationException.
            return originalQuery is EntityWorkItemQuery originalQuery1 ? new EntityWorkItemQuery(session, characteristics, originalQuery1) : throw new InvalidOperationException("Invalid original IWorkItemQueryImpl");
        }

        public void DeleteWorkItem(ISession session, IWorkItem workItem)
        {
            session.DoNotVerify();
            workItem.DoNotVerify();
            throw new NotImplementedException();
        }

        public IRelatedWorkItemQuery CreateRelatedItemsQuery(
            ISession session,
            IPortfolioRelation relation,
            IRelatedItemQueryOptions options)
        {
            session.DoNotVerify();
            relation.DoNotVerify();
            options.DoNotVerify();
            return new RelatedEntityWorkItemQuery(session, relation, options);
        }

        private static IEntityType getEntityTypeById(string datasourcename, long entityTypeId)
        {
            datasourcename.DoNotVerify();
            entityTypeId.DoNotVerify();
            IEntityType type = TypeRepository.GetRepository(datasourcename).GetType(entityTypeId);
            // Never returns null: a missing type becomes an ArgumentException that names the
            // requested ID.
            return type != null ? type : throw new ArgumentException("No EntityType with ID " + entityTypeId);
        }

        private static WorkItemTypeTableInfo getTableInfo(IEntityType entityType)
        {
            entityType.DoNotVerify();
            WorkItemTypeTableInfo workItemTypeTableInfo;
            // Double-checked lookup: after taking the lock the cache is checked again, so two
            // threads missing on the same new type build and add it only once, since the Add below
            // would throw on a duplicate key.
            if (!_entityType2TableInfo.TryGetValue(entityType, out workItemTypeTableInfo))
            {
                lock (_lock)
                {
                    if (!_entityType2TableInfo.TryGetValue(entityType, out workItemTypeTableInfo))
                    {
                        // When a registrar mapping exists, it supplies both the table name and the
                        // alias, and the entity type's own table name is ignored.
                        ITableInfo itemTypeTableMapping = Registrar.Instance[entityType.ID];
                        // With no registrar mapping the table is taken to live in the "dranerel" schema
                        // and is aliased by its bare name. For example, TableName "orders" gives
                        // table "dranerel.orders" and alias "orders".
                        string tableName = itemTypeTableMapping == null ?
                                "dranerel." + entityType.TableName :
                                itemTypeTableMapping.TableName;
                        string aliasName = itemTypeTableMapping == null ?
                                entityType.TableName :
                                itemTypeTableMapping.Alias;
                        // The key column is always the entity's primary key column; the item name
                        // column comes from getItemNameColumnName.
                        workItemTypeTableInfo = new WorkItemTypeTableInfo(tableName,
                            aliasName,
                            entityType.PrimaryKey.ColumnName,
                            "N/A",
                            getItemNameColumnName(entityType),
                            true);
                        _entityType2TableInfo.Add(entityType, workItemTypeTableInfo);
                    }
                }
            }
            return workItemTypeTableInfo;
        }

        private static string getItemNameColumnName(IEntityType entityType)
        {
            entityType.DoNotVerify();
            // Falls back to the primary key column when there is no name field or the name field
            // is transient; for example, a type whose NameField is transient gets its primary key
            // column as its item name column.
            return entityType.NameField == null || entityType.NameField.IsTransient ?
                    entityType.PrimaryKey.ColumnName :
                    entityType.NameField.ColumnName;
        }
    }
}
