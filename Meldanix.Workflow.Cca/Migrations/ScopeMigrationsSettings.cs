using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.ExternalDependencies;
using Meldanix.Workflow.Cca.Migrations.Scope;

namespace Meldanix.Workflow.Cca.Migrations
{
	/// <summary> Scope migration settings. </summary>
	internal class ScopeMigrationsSettings
	{
		/// <summary> The system task scope migration data access. </summary>
		public ISystemTaskScopeMigrationDataAccess SystemTaskScopeMigrationDataAccess { get; set; }

		/// <summary> The system event scope migration data access. </summary>
		public ISystemEventScopeMigrationDataAccess SystemEventScopeMigrationDataAccess { get; set; }

		/// <summary> The action data access. </summary>
		public IActionDataAccess ActionDataAccess { get; set; }

		/// <summary> The rule data access. </summary>
		public IRuleDataAccess RuleDataAccess { get; set; }

		/// <summary> The task list data access. </summary>
		public ITaskListDataAccess TaskListDataAccess { get; set; }

		/// <summary> Gets or sets the system lock data access. </summary>
		public ISystemLockDataAccess SystemLockDataAccess { get; set; }

		/// <summary> Gets or sets a migration report generator. </summary>
		public IScopeMigrationReportGenerator ReportGenerator { get; set; }

		/// <summary> The document archival service. </summary>
		public IDocumentArchivalService DocumentArchivalService { get; set; }

		/// <summary> The localized string provider. </summary>
		public ILocalizedStringProvider LocalizedStringProvider { get; set; }
	}
}
