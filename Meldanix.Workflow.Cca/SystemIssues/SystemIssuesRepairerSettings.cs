/*
 * Bundles the services that a system-issues run uses, handed as one object to the
 * SystemIssuesRepairer constructor and on to its base. It holds a report generator, a
 * localized-string provider, data-access objects for each analysis area (referential integrity,
 * orphan items, life cycle, API and system tasks, system events, rule-based assignments, work
 * items, item rights), plus document archival, permissions and scheduler administration services.
 */
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.ExternalDependencies;

namespace Meldanix.Workflow.Cca.SystemIssues
{
    /// <summary>
    /// Every property is an interface-typed reference that stays null until a caller assigns it.
    /// </summary>
    internal sealed class SystemIssuesRepairerSettings
    {
        public IReportGenerator ReportGenerator { get; set; }

        public ILocalizedStringProvider LocalizedStringProvider { get; set; }

        public ISystemReferentialIntegrityDataAccess SystemReferentialIntegrityDataAccess { get; set; }

        public IOrphanItemsDataAccess OrphanItemsDataAccess { get; set; }

        public ILifeCycleAnalyzerDataAccess LifeCycleAnalyzerDataAccess { get; set; }

        public IApiTaskAnalyzerDataAccess ApiTaskAnalyzerDataAccess { get; set; }

        public ISystemTaskAnalyzerDataAccess SystemTaskAnaylzerDataAccess { get; set; }

        public ISystemEventAnalyzerDataAccess SystemEventAnalyzerDataAccess { get; set; }

        public IStaledRuleBasedLBAssignmentsDataAccess StaledRuleBasedLBAssignmentsDataAccess { get; set; }

        public IWorkItemReferentialIntegrityDataAccess WorkItemReferentialIntegrityDataAccess { get; set; }

        public IItemRightsRefIntegrityDataAccess ItemRightsRefIntegrityDataAccess { get; set; }

        public IDocumentArchivalService DocumentArchivalService { get; set; }

        public IPermissionsService PermissionsService { get; set; }

        public IUnitySchedulerAdministration UnitySchedulerAdministration { get; set; }
    }
}
