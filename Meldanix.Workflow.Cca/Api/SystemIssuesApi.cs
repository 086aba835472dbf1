/*
 * Lists the system-issue categories and finds or repairs issues in the chosen ones. Find and
 * Repair share the private Repair helper and differ only in the runner they pass it: a
 * SystemIssuesFinder or a SystemIssuesRepairer, both typed as ISystemIssuesRepairer and both built
 * from CreateSettings. The helper copies the scope IDs from the public settings, converts progress
 * reports, runs, and reduces the result to the report, its document ID and a count.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Meldanix.Workflow.Cca.SystemIssues;

namespace Meldanix.Workflow.Cca.Api
{
    internal class SystemIssuesApi : ApiBase, ISystemIssuesApi
    {
        private readonly WorkflowApi _api;

        public SystemIssuesApi(WorkflowApi api)
        {
            _api = api;
        }

        /// <summary>
        /// Every read builds a new repairer with fresh settings just to list categories, then maps
        /// each category to the public model by Id and Name.
        /// </summary>
        public SystemIssues.CategoryModel[] Categories
        {
            get
            {
                return new SystemIssuesRepairer(CreateSettings()).GetCategories()
                  .Select(o => new Api.SystemIssues.CategoryModel { Id = o.Id, Name = o.Name })
                  .ToArray();
            }
        }

        public SystemIssues.SystemIssuesResultsModel Find(IEnumerable<string> categoryIds, SystemIssues.RepairSettings settings,
            IProgress<SystemIssues.ProgressInfo> progress, CancellationToken cancellation = default(CancellationToken))
        {
            // Goes through the same helper as Repair, only with a finder; cancellation defaults to
            // none.
            var systemIssuesFinder = new Cca.SystemIssues.SystemIssuesFinder(CreateSettings());
            return Repair(systemIssuesFinder, categoryIds, settings, progress, cancellation);
        }

        public SystemIssues.SystemIssuesResultsModel Repair(IEnumerable<string> categoryIds, SystemIssues.RepairSettings settings,
                IProgress<SystemIssues.ProgressInfo> progress, CancellationToken cancellation)
        {
            var systemIssuesRepairer = new Cca.SystemIssues.SystemIssuesRepairer(CreateSettings());
            return Repair(systemIssuesRepairer, categoryIds, settings, progress, cancellation);
        }

        /// <summary>
        /// settings is dereferenced directly, so it must not be null; its four ID collections are
        /// copied into a new RepairScopes before the run.
        /// </summary>
        private SystemIssues.SystemIssuesResultsModel Repair(ISystemIssuesRepairer repairer,
                IEnumerable<string> categoryIds, SystemIssues.RepairSettings settings,
                IProgress<SystemIssues.ProgressInfo> progress, CancellationToken cancellation)
        {
            // For example, LifeCycleIds {3, 7} with the other three lists empty gives a scope
            // whose LifeCycleIds holds 3 and 7 and whose other lists are empty.
            var repairScopes = new RepairScopes();
            repairScopes.LifeCycleIds.AddRange(settings.LifeCycleIds);
            repairScopes.SystemTaskIds.AddRange(settings.SystemTaskIds);
            repairScopes.SystemEventIds.AddRange(settings.SystemEventIds);
            repairScopes.ApiTaskIds.AddRange(settings.ApiTaskIds);

            // Left null when the caller passes no progress sink, and then the runner gets no
            // progress object.
            IProgress<RepairProgressInfo> converter = null;
            if (progress != null)
            {
                converter = new Progress<RepairProgressInfo>(o =>
                {
                    // Only the category's Id and Name and the progress text are copied; reports
                    // are posted through the context captured when the converter was built.
                    progress.Report(new SystemIssues.ProgressInfo{Category = new Api.SystemIssues.CategoryModel
                    {
                        Id = o.Category.Id,
                        Name = o.Category.Name
                    }, ProgressText = o.ProgressText});
                });
            }
            var result = repairer.Run(categoryIds, repairScopes, converter, cancellation);
            // Only the number of entries in ItemsFoundOrRepaired is returned, not the entries
            // themselves.
            return new SystemIssues.SystemIssuesResultsModel
            {
                Report = result.Report,
                ReportDocumentId = result.ReportDocumentId,
                TotalNumberOfItemsFoundOrRepaired = result.ItemsFoundOrRepaired.Count
            };
        }

        private Cca.SystemIssues.SystemIssuesRepairerSettings CreateSettings()
        {
            var dataSourceName = _api.DataSourceName;
            // The text report generator is tied to the session user's ID and the data source's
            // clock and user info.
            IReportGenerator reportGenerator = new TextReportGenerator (GetClock(dataSourceName), GetLocalizedStringProvider(), GetUserInfoProvider(dataSourceName), _api.Session.User.ID);
            // Each call builds a complete settings object with new data-access and service
            // objects, so Categories, Find and Repair each build their own.
            return new Cca.SystemIssues.SystemIssuesRepairerSettings
            {
                LocalizedStringProvider = GetLocalizedStringProvider(),
                SystemReferentialIntegrityDataAccess = GetSystemReferentialIntegrityDataAccess(dataSourceName),
                LifeCycleAnalyzerDataAccess = GetLifeCycleAnalyzerDataAccess(dataSourceName),
                ApiTaskAnalyzerDataAccess = GetApiTaskAnalyzerDataAccess(dataSourceName),
                SystemTaskAnaylzerDataAccess = GetSystemTaskAnalyzerDataAccess(dataSourceName),
                SystemEventAnalyzerDataAccess = GetSystemEventAnalyzerDataAccess(dataSourceName),
                OrphanItemsDataAccess = GetOrphanItemsDataAccess(dataSourceName),
                StaledRuleBasedLBAssignmentsDataAccess = GetStaledRuleBasedLBAssignmentsDataAccess(dataSourceName),
                WorkItemReferentialIntegrityDataAccess = GetWorkItemReferentialIntegrityDataAccess(dataSourceName),
                ItemRightsRefIntegrityDataAccess = GetItemRightsRefIntegrityDataAccess(dataSourceName),
                DocumentArchivalService = GetDocumentArchivalService(_api.Session),
                PermissionsService = GetPermissionsService(_api.Session),
                UnitySchedulerAdministration = GetUnitySchedulerAdministration(_api.Session),
                ReportGenerator = reportGenerator
            };
        }
    }
}
