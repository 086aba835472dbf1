/*
 * Registers the create-document-from-email action. The base constructor receives a fixed GUID
 * string, a localized name and TaskType.Action. The attributes place the action in the email
 * category, for workflow documents owned by WorkFlow. Its overrides create this folder's
 * configuration, validation and report services, passing Module and, where the constructor needs
 * it, this instance.
 */
using System;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.CreateDocumentFromEmail {

    [TaskTypeEmailCategory]
    [SupportsWorkItemContentType( WorkItemType.WorkFlowDocument )]
    [TaskTypeOwner( TaskTypeOwner.WorkFlow )]
    internal class Service : ServiceBase
    {
        public const string ActionTypeID = "49C0D4A8-75F2-41E6-B9DD-6717729F2FE1";

        /// <summary>
        /// Because the field is static readonly, the localized name is read once, when the type
        /// initializes.
        /// </summary>
        public static readonly string ActionName = Localization.Strings.GetString( "STR_EML_CREATE_DOC_FROM_EMAIL" );

        public Service( ConfigurationModule module )
            : base( module, ActionTypeID, ActionName, TaskType.Action )
        {
        }

        public override long HelpTopicID { get { return 10106; } }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService( Module, this );
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService( Module );
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService( Module, this );
        }

    }
}
