/*
 * Registers the send-to-broker action as a task type with a fixed type ID and a localized name,
 * for documents, folders and WorkView items in the EIS messaging category. Its protected factory
 * overrides supply the configuration, report, validation, dependency and license services. Each
 * call builds a new instance bound to the shared Module, and the configuration and report services
 * are also given this object as their task type service.
 */
using Meldanix.Common.Core.Integrations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISMessageBroker.Actions.DeQueueAndSendMessageToLOBBroker
{
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [SupportsWorkItemContentType(WorkItemType.Folder)]
    [SupportsWorkItemContentType(WorkItemType.WorkViewItem)]
    [EISMessagingCategory]
    internal class Service
        : ServiceBase
    {
        /// <summary>
        /// Passed to the base constructor as this action's type ID, alongside the localized name
        /// below.
        /// </summary>
        public const string ActionTypeID = "E6B58E1F-0E22-4BEF-B8B3-0D5FE9BB8A2D";
        public static string ActionName = Strings.GetString( "STR_RC_SEND_PUBLISHED_MESSAGE_TO_LOBBROKER" );

        public Service( ConfigurationModule module )
          : base( module, ActionTypeID, ActionName, TaskType.Action )
        {
        }


        public override long HelpTopicID
        {
            get
            {
                return 10080L;
            }
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService( Module, this);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService( Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService( Module );
        }

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService( Module );
        }

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService( Module );
        }
    }
}
