/*
 * Checks whether the session's data source needs scope migrations and runs them. RequiresMigration
 * and Run each build a fresh ScopeMigrations through CreateMigrations, which passes it data-access
 * objects, a report generator tied to the session user's ID, the archival service and the shared
 * string provider. Run converts each internal progress report to the public ProgressInfo type and
 * wraps the final result in a results model.
 */
using System;
using Meldanix.Workflow.Cca.Api.Migrations;
using Meldanix.Workflow.Cca.Api.Models;
using Meldanix.Workflow.Cca.Migrations;
using Meldanix.Workflow.Cca.Migrations.Scope;

namespace Meldanix.Workflow.Cca.Api
{
    internal class ScopeMigrationsApi : ApiBase, IScopeMigrationsApi
    {
        private readonly WorkflowApi _api;

        public ScopeMigrationsApi(WorkflowApi api)
        {
            _api = api;
        }

        public bool RequiresMigration()
        {
            return CreateMigrations().DatabaseRequiresMigration();
        }

        public Models.ScopeMigrationsResultsModel Run(IProgress<Migrations.ProgressInfo> progress)
        {
            // Stays null when the caller gives no progress sink, and null is what the migration
            // receives in that case.
            IProgress<ScopeMigrationsProgressInfo> converter = null;
            if (progress != null)
            {
                converter = new Progress<ScopeMigrationsProgressInfo>(o =>
                {
                    // Kind and Status are cast between the internal and public enums by numeric
                    // value, so a value with no public member comes through as an undefined
                    // number. Progress<T> posts each callback through the context captured when
                    // the converter was created.
                    progress.Report(new Migrations.ProgressInfo { Kind = (Migrations.ProgressInfo.MigrationKind)o.Kind, Status = (Migrations.ProgressInfo.StatusEnum)o.Status, Current = o.Current, Total = o.Total });
                });
            }
            return Models.ScopeMigrationsResultsModel.Create (CreateMigrations().Run(converter));
        }

        private ScopeMigrations CreateMigrations()
        {
            // The report generator is given the clock, user info, strings and the ID of the user
            // the session belongs to.
            IScopeMigrationReportGenerator reportGenerator = new ScopeMigrationReportGenerator(GetClock(_api.DataSourceName), GetLocalizedStringProvider(), GetUserInfoProvider(_api.DataSourceName), _api.Session.User.ID);
            return new ScopeMigrations(new ScopeMigrationsSettings {
                SystemTaskScopeMigrationDataAccess = GetSystemTaskScopeMigrationDataAccess(_api.DataSourceName),
                SystemEventScopeMigrationDataAccess = GetSystemEventScopeMigrationDataAccess(_api.DataSourceName),
                ActionDataAccess = GetActionDataAccess(_api.DataSourceName),
                RuleDataAccess = GetRuleDataAccess(_api.DataSourceName),
                TaskListDataAccess = GetTaskListDataAccess(_api.DataSourceName),
                SystemLockDataAccess = GetSystemLockDataAccess(_api.DataSourceName),
                ReportGenerator = reportGenerator,
                DocumentArchivalService = GetDocumentArchivalService (_api.Session),
                LocalizedStringProvider = GetLocalizedStringProvider()
            });
        }
    }
}
