using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.WorkItemQuery.TableInfo
{
    /// <summary>
    /// Stores information about workflow tables with Workflow 4.0+ columns.
    /// </summary>
    public class WorkflowMainTableInfo : WorkflowBaseTableInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowMainTableInfo"/> class.
        /// </summary>
        /// <param name="tablename">Name of the table.</param>
        /// <param name="tablealias">The alias for the table.</param>
        /// <param name="lifecycleidcolname">Name of the lifecycle id column.</param>
        /// <param name="queueidcolname">Name of the queue id column.</param>
        /// <param name="contentnumcolname">Name of the view number column.</param>
        /// <param name="contentclassnumcolname">Name of the view class number, if any.</param>
        /// <param name="contenttypecolname">Name of the view, if any.</param>
        /// <param name="entrytdatetimecolname">Name of the entry date time, if any.</param>
        /// <param name="prioritycolname">Name of the priority column.</param>
        /// <param name="ownernumcolname">Name of the owner number column.</param>
        /// <param name="ownedstatuscolname">Name of the owned status column.</param>
        /// <param name="ownedsincecolname">Name of the owned since column.</param>
        public WorkflowMainTableInfo(
            string tablename,
            string tablealias,
            string lifecycleidcolname,
            string queueidcolname,
            string contentnumcolname,
            string contentclassnumcolname,
            string contenttypecolname,
            string entrytdatetimecolname,
            string prioritycolname,
            string ownernumcolname,
            string ownedstatuscolname,
            string ownedsincecolname)
            : base(tablename, tablealias, lifecycleidcolname, queueidcolname, contentnumcolname,
                contentclassnumcolname, contenttypecolname)
        {
            // These calls mark each argument as deliberately not validated here. Some columns are
            // optional, so an empty string is an accepted value for them.
            Guard.DoNotVerify(tablename);
            Guard.DoNotVerify(tablealias);
            Guard.DoNotVerify(lifecycleidcolname);
            Guard.DoNotVerify(queueidcolname);
            Guard.DoNotVerify(contentnumcolname);
            Guard.DoNotVerify(contentclassnumcolname);
            Guard.DoNotVerify(contenttypecolname);
            Guard.DoNotVerify(entrytdatetimecolname);
            Guard.DoNotVerify(prioritycolname);
            Guard.DoNotVerify(ownernumcolname);
            Guard.DoNotVerify(ownedstatuscolname);
            Guard.DoNotVerify(ownedsincecolname);

            // Only the columns this class adds are stored here. The base constructor has already
            // taken the table, alias, lifecycle, queue, content number, content class and content
            // type names.
            EntryDateTimeColumnName = entrytdatetimecolname;
            PriorityColumnName = prioritycolname;
            OwnerNumColumnName = ownernumcolname;
            OwnedStatusColumnName = ownedstatuscolname;
            OwnedSinceColumnName = ownedsincecolname;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkflowMainTableInfo"/> class for Workflow
        /// 3.0/4.0 views before the addition of work item queries.
        /// </summary>
        /// <param name="tablename">Name of the table.</param>
        /// <param name="tablealias">The alias for the table.</param>
        /// <param name="lifecycleidcolname">Name of the lifecycle id column.</param>
        /// <param name="queueidcolname">Name of the queue id column.</param>
        /// <param name="contentnumcolname">Name of the view number column.</param>
        /// <param name="transdatecolname">Name of the transaction date column.</param>
        /// <param name="prioritycolname">Name of the priority column.</param>
        public WorkflowMainTableInfo(
            string tablename,
            string tablealias,
            string lifecycleidcolname,
            string queueidcolname,
            string contentnumcolname,
            string transdatecolname,
            string prioritycolname)
            : this(tablename, tablealias, lifecycleidcolname, queueidcolname, contentnumcolname, string.Empty,
                string.Empty, transdatecolname, prioritycolname, string.Empty, string.Empty, string.Empty)
        {
            // The arguments are passed through unchanged to the full constructor, so no further
            // checks are made at this level.
            Guard.DoNotVerify(tablename);
            Guard.DoNotVerify(tablealias);
            Guard.DoNotVerify(lifecycleidcolname);
            Guard.DoNotVerify(queueidcolname);
            Guard.DoNotVerify(contentnumcolname);
            Guard.DoNotVerify(transdatecolname);
            Guard.DoNotVerify(prioritycolname);
        }

        /// <summary>
        /// Gets the name of the entry date time column.
        /// </summary>
        public string EntryDateTimeColumnName { get; }

        /// <summary>
        /// Gets the name of the priority column.
        /// </summary>
        public string PriorityColumnName { get; }

        /// <summary>
        /// Gets the name of the owner number column.
        /// </summary>
        public string OwnerNumColumnName { get; }

        /// <summary>
        /// Gets the name of the owned status column.
        /// </summary>
        public string OwnedStatusColumnName { get; }

        /// <summary>
        /// Gets the name of the owned since column.
        /// </summary>
        public string OwnedSinceColumnName { get; }
    }
}
