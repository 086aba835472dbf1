/*
 * Registers the chart-pop action for document work items, marked obsolete with a localized
 * deprecation message. Besides configuration, validation, dependency and report services, Service
 * also supplies a license service and an XML import/export service. On import, the XML service
 * remaps the keyword IDs held in the Parameter Value nodes it selects. It reports those same
 * keyword IDs as dependencies.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DisplayChartPop
{
    /// <summary>
    /// The attributes place this action in the document category, for document work items only,
    /// owned by Healthcare.
    /// </summary>
    [TaskTypeDocumentCategory]
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [TaskTypeOwner(TaskTypeOwner.Healthcare)]
    class Service : ServiceBase
    {
        #region Constructor
        /// <summary>
        /// ActionTypeID is declared below, but as a static readonly field it is set before any
        /// instance is built, so the base class receives the real ID.
        /// </summary>
        public Service(ConfigurationModule module) 
            : base(module
                  , ActionTypeID
                  , Strings.GetString("STR_RC_WFACTION_MED_DISPLAY_CHART_POP")
                  , TaskType.Action)
        {
        }
        #endregion Constructor

        public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID(Meldanix.Workflow.Tasks.ActionType.DisplayMedicalRecordChartPop);

        public override long HelpTopicID
        {
            // Help topic number for this action.
            get { return 1041; }
        }
        /// <summary>
        /// The action is marked obsolete, and the deprecation message from IsObsoleteMessage is
        /// shown for it.
        /// </summary>
        public override bool IsObsolete
        {
            get { return true; }
        }
        public override string IsObsoleteMessage
        {
            // The localized text is looked up on each read.
            get { return Strings.GetString("STR_OS_ACTIONTYPE_DEPRECATED"); }
        }

        #region Overrides
        /// <summary>
        /// Each getter returns a new service instance on every call.
        /// </summary>
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService(this.Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(this.Module);
        }

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService(this.Module);
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            // The license service is built over Module alone, like the validation and dependency
            // services.
            return new LicenseService(this.Module);
        }

        protected override ITaskTypeImportExportXmlService GetImportExportXmlService()
        {
            // GetDependenciesFromXml and UpdateXmlDependencies select the same Parameter nodes, so
            // every keyword dependency the service reports is also remapped on import.
            return new ImportExportXmlService(this.Module);
        }
        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(this.Module, this);
        }
        #endregion
    }
}
