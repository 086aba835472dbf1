/*
 * Registers the action that moves a message item to another lifecycle. Its attributes limit it to
 * WorkView items, owned by content workflow. The constructor passes the fixed ID and the localized
 * name to ServiceBase as an Action. Each Get...Service override returns a new companion service
 * built on Module, and the configuration and report services also receive this task type.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Integrations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.TransitionContainerItem {
    [SupportsWorkItemContentType( WorkItemType.WorkView )]
    [EISMessagingCategory]
    [TaskTypeOwner( TaskTypeOwner.ContentWorkFlow )]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// Stored action type identifier; changing it would detach existing configured actions.
        /// </summary>
        public const string ActionTypeID = "4B3C15D2-3601-42D3-A1C5-41B95A5EBA2C";

        /// <summary>
        /// Resolved once, when the type is first used, so later culture changes do not alter it.
        /// </summary>
        public static readonly string ActionName = Localization.Strings.GetString( "STR_RC_MSGITEM_OTHER_LC" );

        public Service( ConfigurationModule module )
            : base( module, ActionTypeID, ActionName, TaskType.Action )
        {
        }

        public override long HelpTopicID { get { return 10104; } }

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
            // The validation service rejects a configuration whose destination lifecycle is
            // missing or not positive.
            return new ValidationService( Module );
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService( Module );
        }

    }
}
