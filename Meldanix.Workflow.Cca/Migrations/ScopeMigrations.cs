/*
 * Runs the scope migrations for system tasks and then system events, and archives a report of what
 * they did. DatabaseRequiresMigration asks each migration in turn whether the database still needs
 * it. Run takes a system-wide lock, runs only the migrations that report work, then writes the
 * shared report generator's output into an archived configuration report. If anything throws, the
 * report is still archived with the exception message appended, and the exception is rethrown. All
 * collaborators come from the settings object given to the constructor.
 */
using Meldanix.Workflow.Cca.ExternalDependencies;
using Meldanix.Workflow.Cca.Migrations.Scope;
using Meldanix.Workflow.Cca.Migrations.Scope.SystemEvents;
using Meldanix.Workflow.Cca.Migrations.Scope.SystemTasks;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Meldanix.Workflow.Cca.Migrations
{
	/// <summary>
	/// Changes sharing on the Workflow Server.
	/// </summary>
	internal class ScopeMigrations
	{
		private readonly ScopeMigrationsSettings _settings;

		public ScopeMigrations(ScopeMigrationsSettings settings)
		{
			_settings = settings;
		}

		/// <summary>
		/// Stops at the first migration that reports work, and because CreateMigrations yields
		/// lazily, later migrations are not even constructed.
		/// </summary>
		public bool DatabaseRequiresMigration()
		{
			foreach (var migration in CreateMigrations())
			{
				if (migration.DatabaseRequiresMigration())
				{
					return true;
				}
			}
			return false;
		}

		public ScopeMigrationsResults Run(IProgress<ScopeMigrationsProgressInfo> progress)
		{
			string report = null;
			long reportDocumentId = default;

			var systemLock = new SystemLock(_settings.SystemLockDataAccess);
			// The lock covers both the migrations and the report archiving, so the report reflects
			// a single complete pass.
			using (systemLock.Lock())
			{
				try
				{
					foreach (var migration in CreateMigrations())
					{
						if (migration.DatabaseRequiresMigration())
						{
							migration.Run(progress);
						}
					}
					// report is assigned only if archiving succeeds, so it is still null if this
					// call throws.
					report = ArchiveReport(string.Empty, out reportDocumentId);
				}
				catch (Exception ex)
				{
					// Archives the failure report unless the success report was already archived,
					// which avoids writing two documents for one run.
					if (string.IsNullOrEmpty(report))
					{
						ArchiveReport(ex.Message, out reportDocumentId);
					}
					// A plain throw keeps the original stack, and no results object is returned on
					// failure.
					throw;
				}
			}
			return new ScopeMigrationsResults
			{
				Report = report,
				ReportDocumentId = reportDocumentId
			};
		}

		/// <summary>
		/// Each enumeration builds fresh migration objects in a fixed order, system tasks before
		/// system events. Both share the same action, rule, task list and report generator
		/// dependencies.
		/// </summary>
		private IEnumerable<IScopeMigration> CreateMigrations()
		{
			yield return new SystemTaskScopeMigration(
				_settings.SystemTaskScopeMigrationDataAccess,
				_settings.ActionDataAccess,
				_settings.RuleDataAccess,
				_settings.TaskListDataAccess,
				_settings.ReportGenerator);

			yield return new SystemEventScopeMigration(
				_settings.SystemEventScopeMigrationDataAccess,
				_settings.ActionDataAccess,
				_settings.RuleDataAccess,
				_settings.TaskListDataAccess,
				_settings.ReportGenerator);
		}

		/// <summary>
		/// Renders the report generator's accumulated output into a string, appends the message if
		/// there is one, and archives the string under a localized title. It returns the text and
		/// passes back the archived document id.
		/// </summary>
		private string ArchiveReport(string appendMessage, out long documentId)
		{
			var sb = new StringBuilder();
			using (TextWriter writer = new StringWriter(sb))
			{
				_settings.ReportGenerator.WriteReport(writer);
				// Null, empty or whitespace-only messages add nothing, which is how the success
				// path passes string.Empty.
				if (!string.IsNullOrWhiteSpace(appendMessage))
				{
					writer.WriteLine();
					writer.WriteLine(appendMessage);
				}
			}
			var report = sb.ToString();

			var documentTitle = _settings.LocalizedStringProvider.GetString("STR_RC_WF_SCOPE_MIGRATION");
			documentId = _settings.DocumentArchivalService.ArchiveConfigurationReport(documentTitle, report);
			return report;
		}
	}
}
