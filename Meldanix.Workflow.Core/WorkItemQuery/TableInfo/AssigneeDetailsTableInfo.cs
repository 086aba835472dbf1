using System;
using Meldanix.Types;
using Meldanix.Workflow.Core.WorkItemQuery.Results;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Core.WorkItemQuery.TableInfo
{
    /// <summary>
    /// Holds the table and column names for assignee details used when building queries. The values
    /// are stored as given, without validation.
    /// </summary>
    internal class AssigneeDetailsTableInfo
    {
        #region instance data

        private readonly string _tableName;
        private readonly string _tableAlias;
        private readonly string _assigneeIdColumnName;
        private readonly string _assigneeNameColumnName;
        private readonly string _assigneeRealNameColumnName;

        #endregion

        #region constructor

        /// <summary>
        /// Constructs a new instance of AssigneeDetailsTableInfo
        /// </summary>
        /// <param name="tablename">TableName Information</param>
        /// <param name="tablealias">Table Alias Information</param>
        /// <param name="assigneeidcolname">Assignee ID Column Name</param>
        /// <param name="assigneenamecolname">Assignee Name Column Name</param>
        /// <param name="assigneerealnamecolname">Assignee Real Name Column  Name</param>
        public AssigneeDetailsTableInfo(string tablename, string tablealias,
            string assigneeidcolname, string assigneenamecolname, string assigneerealnamecolname)
        {
            // No argument is checked, so any name may be null. Only the real-name column affects
            // behaviour, through UseRealName.
            Guard.DoNotVerify(tablename);
            Guard.DoNotVerify(tablealias);
            Guard.DoNotVerify(assigneeidcolname);
            Guard.DoNotVerify(assigneenamecolname);
            Guard.DoNotVerify(assigneerealnamecolname);

            _tableName = tablename;
            _tableAlias = tablealias;
            _assigneeIdColumnName = assigneeidcolname;
            _assigneeNameColumnName = assigneenamecolname;
            _assigneeRealNameColumnName = assigneerealnamecolname;
        }

        /// <summary>
        /// Constructs a new instance of AssigneeDetailsTableInfo
        /// </summary>
        /// <param name="tablename">Table Name</param>
        /// <param name="tablealias">Table Alias Name</param>
        /// <param name="assigneeidcolname">Assignee ID Column Name</param>
        /// <param name="assigneenamecolname">Assignee Name Column Name</param>
        public AssigneeDetailsTableInfo(string tablename, string tablealias,
            string assigneeidcolname, string assigneenamecolname)
            : this(tablename, tablealias, assigneeidcolname, assigneenamecolname, null)
        {
            Guard.DoNotVerify(tablename);
            Guard.DoNotVerify(tablealias);
            Guard.DoNotVerify(assigneeidcolname);
            Guard.DoNotVerify(assigneenamecolname);
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets the TableName
        /// </summary>
        public string TableName
        {
            get { return _tableName; }
        }

        /// <summary>
        /// Gets the TableAlias
        /// </summary>
        public string TableAlias
        {
            get { return _tableAlias; }
        }

        /// <summary>
        /// Gets the AssigneeNameColumnName
        /// </summary>
        public string AssigneeNameColumnName
        {
            get { return _assigneeNameColumnName; }
        }

        /// <summary>
        /// Gets the AssigneeIdColumnName
        /// </summary>
        public string AssigneeIdColumnName
        {
            get { return _assigneeIdColumnName; }
        }

        /// <summary>
        /// Gets the AssigneeRealNameColumnName
        /// </summary>
        public string AssigneeRealNameColumnName
        {
            get { return _assigneeRealNameColumnName; }
        }

        /// <summary>
        /// Gets whether to use RealName or not
        /// </summary>
        public bool UseRealName
        {
            // True only when the real-name column is non-null and contains a non-whitespace
            // character. For example, null, "" and "  " all give false.
            get { return !String.IsNullOrWhiteSpace(AssigneeRealNameColumnName); }
        }

        #endregion
    }
}
