/*
 * Creates, loads, name-checks and deletes system tasks, which are tasklist rows in scope 0
 * carrying the SystemTask flag, along with their tasklistprops rows. Every public method opens a
 * fresh DatabaseContext on the configured data source, and only the Delete overload taking a
 * DbTransaction runs inside the caller's transaction. AllocateSystemTaskId draws a number from the
 * legacy key generator. CreateSystemTask inserts the parent row, then its property rows and an
 * optional work-item-type link, all of which take over the parent's tasklistnum.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.Data.Flags;

namespace Meldanix.Workflow.Cca.Infrastructure.DataAccess
{
    internal class SystemTaskDataAccess : DataAccessBase, ISystemTaskDataAccess
    {
        /// <summary>
        /// MAXROWCOUNT(1) caps the result at one row, while scope 0 and the flag make ids of
        /// non-system task lists return nothing.
        /// </summary>
        private static readonly IQuery _getSystemTaskByIdQuery = Select.From<tasklist>()
            .Where
            .MAXROWCOUNT(1)
            .And
            .Column(tasklist.Columns.TASKLISTNUM)
            .Equals
            .Value
            .And
            .Column(tasklist.Columns.SCOPE)
            .Equals
            .ConstantValue(0)
            .And
            .Column(tasklist.Columns.FLAGS)
            .HasFlagSet
            .ConstantValue(TaskListFlags.SystemTask)
            .EndQuery;

        private static readonly IQuery _getSystemTaskPropertiesQuery = Select.From<tasklistprops>()
            .Where
            .Column(tasklistprops.Columns.TASKLISTNUM)
            .Equals
            .Value
            .EndQuery;

        /// <summary>
        /// Only scope-0 system tasks count, so a non-system task list with the same name does not
        /// mark the name as used.
        /// </summary>
        private static readonly IQuery _nameInUseQuery = Select.From<tasklist>()
            .Where
            .Column(tasklist.Columns.FLAGS)
            .HasFlagSet
            .ConstantValue(TaskListFlags.SystemTask)
            .And
            .Column(tasklist.Columns.SCOPE)
            .Equals
            .ConstantValue(0)
            .And
            .Column(tasklist.Columns.TASKLISTNAME)
            .Equals
            .Value
            .EndQuery;

        private readonly string _dataSourceName;

        public SystemTaskDataAccess(string dataSourceName)
        {
            _dataSourceName = dataSourceName;
        }

        public long AllocateSystemTaskId()
        {
            return KeyGenerator.GenerateLegacyKey(_dataSourceName, LegacyKeys.TaskListNum);
        }

        public SystemTask CreateSystemTask(
            tasklist dataObject,
            IEnumerable<tasklistprops> dbProps,
            workitemtypextasklist dbItemType)
        {
            var dbc = new DatabaseContext(_dataSourceName);

            // The parent row goes in before the rows that copy its tasklistnum.
            dbc.Insert(dataObject, false);

            foreach (var dbProp in dbProps)
            {
                // Any tasklistnum already set on a property is overwritten with the parent's.
                dbProp.tasklistnum = dataObject.tasklistnum;
                dbc.Insert(dbProp, false);
            }

            // A null item type skips the link row.
            if (dbItemType != null)
            {
                dbItemType.tasklistnum = dataObject.tasklistnum;
                dbc.Insert(dbItemType, false);
            }

            return new SystemTask(dataObject, dbProps);
        }

        public SystemTask GetSystemTaskById(long id)
        {
            var dbc = new DatabaseContext(_dataSourceName);

            var dbSystemTask = dbc.Execute(_getSystemTaskByIdQuery, id)
                .Select(o => o.GetDataObject<tasklist>())
                .FirstOrDefault();

            // A missing or non-system id returns null here, and the properties query is never run.
            if (dbSystemTask == null)
            {
                return null;
            }

            var dbProps = dbc.Execute(_getSystemTaskPropertiesQuery, id)
                .Select(o => o.GetDataObject<tasklistprops>());

            return new SystemTask(dbSystemTask, dbProps);
        }

        public bool IsSystemTaskNameInUse(string name)
        {
            var dbc = new DatabaseContext(_dataSourceName);
            var queryResult = dbc.ExecuteCount(_nameInUseQuery, name);

            // A single match is enough to report the name as taken.
            return queryResult > 0;
        }

        public void Delete(long id)
        {
            var dbc = new DatabaseContext(_dataSourceName);

            DeleteSystemTask(dbc, id);
        }

        public void Delete(DbTransaction transaction, long id)
        {
            var dbc = new DatabaseContext(_dataSourceName);
            // Runs the delete inside the caller's transaction instead of on its own.
            dbc.UseTransaction(transaction);

            DeleteSystemTask(dbc, id);
        }
    }
}
