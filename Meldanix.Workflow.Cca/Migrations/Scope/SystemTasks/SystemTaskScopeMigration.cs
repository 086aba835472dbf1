/*
 * Scope migration for system tasks, parallel to the system event migration. It fixes the migration
 * and progress kinds, supplies task list links, and gives ScopeMigrationBase its own
 * InfoCollector. For each system task id and name, the collector explores the task list with that
 * same id and records what it finds under the task. It then passes the data and all collectors to
 * the base CreateResults.
 */
namespace Meldanix.Workflow.Cca.Migrations.Scope.SystemTasks
{
    using Data;
    using ExternalDependencies;
    using global::FenteLor;
    using System.Collections.Generic;

    internal sealed class SystemTaskScopeMigration : ScopeMigrationBase
    {
        /// <summary>
        /// Held with its specific type so that GetSystemTaskIdAndNames and GetTaskListxTaskLinks
        /// can be called.
        /// </summary>
        private readonly ISystemTaskScopeMigrationDataAccess _dataAccess;

        public SystemTaskScopeMigration(
            ISystemTaskScopeMigrationDataAccess dataAccess,
            IActionDataAccess actionDataAccess,
            IRuleDataAccess ruleDataAccess,
            ITaskListDataAccess taskListDataAccess,
            IScopeMigrationReportGenerator reportGenerator)
            : base(dataAccess,
                   actionDataAccess,
                   ruleDataAccess,
                   taskListDataAccess,
                   reportGenerator)

        {
            _dataAccess = dataAccess;
        }

        protected override ScopeMigrationKind MigrationKind => ScopeMigrationKind.SystemTask;

        protected override ScopeMigrationsProgressInfo.MigrationKind ProgressMigrationKind =>
            ScopeMigrationsProgressInfo.MigrationKind.SystemTasks;

        protected override InfoCollectorBase CreateCollector()
        {
            return new InfoCollector(_dataAccess);
        }

        protected override IReadOnlyDictionary<long, tasklistxtask[]> GetTaskListLinks()
        {
            return _dataAccess.GetTaskListxTaskLinks();
        }

        public class InfoCollector
            : InfoCollectorBase
        {
            private readonly ISystemTaskScopeMigrationDataAccess _dataAccess;

            public InfoCollector(ISystemTaskScopeMigrationDataAccess dataAccess)
                : base(dataAccess)
            {
                _dataAccess = dataAccess;
            }

            /// <summary>
            /// Each system task gets one ItemTaskItems keyed by its Id; a repeated Id in the array
            /// would make Dictionary.Add throw ArgumentException.
            /// </summary>
            public override InfoCollectorResults Run()
            {
                var allItems = new Dictionary<long, IItemTaskItems>();
                DatabaseData data = GetDatabaseData();
                foreach(IdAndName systemTask in GetSystemTaskIds())
                {
                    var systemTaskItems = new ItemTaskItems(systemTask.Id, systemTask.Name);
                    allItems.Add(systemTask.Id, systemTaskItems);

                    // Passes the system task's own Id as the task list to explore, unlike the
                    // event collector, which uses the event's tasklistnum.
                    ExploreTaskList(data, systemTaskItems, systemTask.Id);
                }

                return CreateResults(data, allItems);
            }

            /// <summary>
            /// Returns the array from the data access unchanged.
            /// </summary>
            private IdAndName[] GetSystemTaskIds()
            {
                return _dataAccess.GetSystemTaskIdAndNames();
            }
        }
    }
}
