using System;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.HL7.Actions.UnLinkMPI
{
    /// <summary>
    /// The service defines miscellaneous properties of the task and its services that are bound together via the <see cref="ServiceBase"/>.
    /// </summary>
    /// <inheritdoc />
    [SupportsWorkItemContentType( WorkItemType.WorkViewObject )]
    [SupportsWorkItemContentType( WorkItemType.Document )]
    [TaskTypeSystemCategory]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Built once, when the class is first used, from the localized strings that are current at
        /// that moment.
        /// </summary>
        public static string ActionName = Strings.GetString( "STR_WF_UNLINK_MPI" );
        /// <summary>
        /// Identifies this task type. Changing it would stop existing stored configurations from
        /// matching this action.
        /// </summary>
        public const string ActionTypeID = "864A99B6-6BA5-45DE-BA80-75C51D855DFA";

        public Service( ConfigurationModule module )
            : base( module, ActionTypeID, ActionName, TaskType.Action )
        {
        }

        /// <summary>
        /// Gets the configuration service used to read and write the task's configuration.
        /// </summary>
        /// <returns>
        /// The configuration service provided by the task.
        /// </returns>
        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // The configuration and report services receive this instance as their task type
            // service. The other services only need the module.
            return new ConfigurationService( Module, this );
        }

        /// <summary>
        /// Gets the validation service used to validate this task type's configurations.
        /// </summary>
        /// <returns>
        /// The task type validation service.
        /// </returns>
        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService( Module );
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService( Module, this );
        }

        protected override ITaskTypeImportExportService GetImportExportService()
        {
            return new ImportExportService( Module );
        }

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService( Module );
        }

        public override long HelpTopicID { get { return 10071; } }
    }
}
