/*
 * Scope migration for system events. It supplies event-specific data to ScopeMigrationBase, which
 * also receives the shared action, rule and task list data access and the report generator. The
 * nested InfoCollector loads the database data once and creates one item collector per system
 * event. For each event it explores the event's task list, then passes the data and all collectors
 * to the base CreateResults.
 */
namespace Meldanix.Workflow.Cca.Migrations.Scope.SystemEvents
{
    using Data;
    using ExternalDependencies;
    using global::FenteLor;
    using System.Collections.Generic;

    internal sealed class SystemEventScopeMigration : ScopeMigrationBase
    {
        /// <summary>
        /// Kept with its event-specific type so that GetSystemEvents and GetTaskListxTaskLinks can
        /// be called here.
        /// </summary>
        private readonly ISystemEventScopeMigrationDataAccess _dataAccess;

        public SystemEventScopeMigration(
            ISystemEventScopeMigrationDataAccess dataAccess,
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

        protected override ScopeMigrationKind MigrationKind => ScopeMigrationKind.SystemEvent;

        protected override ScopeMigrationsProgressInfo.MigrationKind ProgressMigrationKind =>
            ScopeMigrationsProgressInfo.MigrationKind.SystemEvents;

        protected override InfoCollectorBase CreateCollector()
        {
            return new InfoCollector(_dataAccess);
        }

        /// <summary>
        /// Supplies the base class with the task list to task links, read from the event data
        /// access.
        /// </summary>
        protected override IReadOnlyDictionary<long, tasklistxtask[]> GetTaskListLinks()
        {
            return _dataAccess.GetTaskListxTaskLinks();
        }

        public class InfoCollector
            : InfoCollectorBase
        {
            private readonly ISystemEventScopeMigrationDataAccess _dataAccess;

            public InfoCollector(ISystemEventScopeMigrationDataAccess dataAccess)
                : base(dataAccess)
            {
                _dataAccess = dataAccess;
            }

            /// <summary>
            /// GetDatabaseData runs once before the loop, so every event is explored against the
            /// same data object. Each event gets one ItemTaskItems keyed by wfeventnum; a repeated
            /// number would make Dictionary.Add throw ArgumentException.
            /// </summary>
            public override InfoCollectorResults Run()
            {
                var allItems = new Dictionary<long, IItemTaskItems>();
                DatabaseData data = GetDatabaseData();
                foreach(wfevent dbEvent in GetSystemEvents().Values)
                {
                    var systemEventItems = new ItemTaskItems(dbEvent.wfeventnum, dbEvent.wfeventname);
                    allItems.Add(dbEvent.wfeventnum, systemEventItems);

                    ExploreEvent(data, systemEventItems, dbEvent);
                }

                return CreateResults(data, allItems);
            }

            /// <summary>
            /// Only the event's tasklistnum is explored, handed to the base ExploreTaskList
            /// together with the event's collector.
            /// </summary>
            private void ExploreEvent(DatabaseData data, ItemTaskItems systemEventItems, wfevent dbEvent)
            {
                ExploreTaskList(data, systemEventItems, dbEvent.tasklistnum);
            }

            private IReadOnlyDictionary<long, wfevent> GetSystemEvents()
            {
                return _dataAccess.GetSystemEvents();
            }
        }
    }
}
