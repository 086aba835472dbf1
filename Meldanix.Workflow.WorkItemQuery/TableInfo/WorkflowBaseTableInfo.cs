using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.WorkItemQuery.TableInfo
{
    /// <summary>
    /// Describes the database column information that is required by
    /// the query builder.
    /// </summary>
    public class WorkflowBaseTableInfo
    {
        #region Constructor

        /// <summary>
        /// The names are stored without checks; an empty name is kept as given.
        /// </summary>
        internal WorkflowBaseTableInfo(string tablename, string tablealias, string lifecyclenumcolname,
            string statenumcolname, string contentnumcolname, string contentclassnumcolname, string contenttypecolname)
        {
            Guard.DoNotVerify(tablename);
            Guard.DoNotVerify(tablealias);
            Guard.DoNotVerify(lifecyclenumcolname);
            Guard.DoNotVerify(statenumcolname);
            Guard.DoNotVerify(contentnumcolname);
            Guard.DoNotVerify(contentclassnumcolname);
            Guard.DoNotVerify(contenttypecolname);
            
            this.TableName = tablename;
            this.TableAlias = tablealias;

            this.LifecycleIdColumnName = lifecyclenumcolname;
            this.QueueIdColumnName = statenumcolname;
            this.ItemIdColumnName = contentnumcolname;
            this.ItemTypeIdColumnName = contentclassnumcolname;
            this.ContentTypeColumnName = contenttypecolname;
        }

        /// <summary>
        /// The item type and content type columns default to empty strings, so callers must treat
        /// empty as meaning the table has no such column.
        /// </summary>
        internal WorkflowBaseTableInfo(string tablename, string tablealias, string lifecycleidcolname,
            string queueidcolname, string contentnumcolname)
            : this(tablename, tablealias, lifecycleidcolname, queueidcolname, contentnumcolname, string.Empty, string.Empty)
        {
            Guard.DoNotVerify(tablename);
            Guard.DoNotVerify(tablealias);
            Guard.DoNotVerify(lifecycleidcolname);
            Guard.DoNotVerify(queueidcolname);
            Guard.DoNotVerify(contentnumcolname);
        }

        #endregion // Constructor

        #region Public Properties

        /// <summary>Gets the table name.</summary>
        public string TableName { get; }

        /// <summary>Gets the table alias.</summary>
        public string TableAlias { get; }

        /// <summary>Gets the queue id column name.</summary>
        public string QueueIdColumnName { get; }

        /// <summary>Gets the lifecycle id column name.</summary>
        public string LifecycleIdColumnName { get; }

        /// <summary>Gets the item id column name.</summary>
        public string ItemIdColumnName { get; }

        /// <summary>Gets the item type id column name.</summary>
        public string ItemTypeIdColumnName { get; }

        /// <summary>Gets the ContentType column name.</summary>
        public string ContentTypeColumnName { get; }

        #endregion // Public Properties
    }
}
