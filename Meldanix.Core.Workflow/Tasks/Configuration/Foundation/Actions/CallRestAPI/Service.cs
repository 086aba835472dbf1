/*
 * Registers the Call REST API action as a workflow task type. The attributes set its category, its
 * supported work item types and its owner, and the constructor passes a fixed type GUID and a
 * localized name to ServiceBase. Each overridden factory method builds a new service for one
 * concern (configuration, reporting, validation, dependencies, import/export and XML
 * import/export), all sharing the same Module.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallRestAPI
{
    [TaskTypeSystemCategory]
    [SupportsWorkItemContentType(WorkItemType.All)]
    [TaskTypeOwner(TaskTypeOwner.MeldanixCore)]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// The base constructor receives this GUID as the action type's identity.
        /// </summary>
        public static Guid ActionTypeID = new Guid("840D431C-57D0-464C-ACE3-E5615B1D8646");
        /// <summary>
        /// This name is looked up once, when the class is first initialized, so it stays in
        /// whatever culture was active at that moment.
        /// </summary>
        public static string ActionName = Strings.GetString("STR_WFACTION_CALLRESTAPI");
        public override long HelpTopicID => 1154;
        public override IEnumerable<string> MetaKeywords => new[] { StandardMetaKeywords.Web };

        public Service( ConfigurationModule module ) : base( module, ActionTypeID, ActionName, TaskType.Action )
        { }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService( Module, this );
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService( Module, this );
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService( Module );
        }

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService( Module );
        }

        protected override ITaskTypeImportExportService GetImportExportService()
        {
            return new ImportExportService(Module);
        }

        protected override ITaskTypeImportExportXmlService GetImportExportXmlService()
        {
            return new ImportExportXmlService(Module);
        }
    }
}
