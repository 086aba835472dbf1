/*
 * Registers the publish-to-broker action as a task type with its own fixed ID, localized name and
 * help topic, for documents, folders and WorkView items in the EIS messaging category. Its factory
 * overrides build a new configuration, report, validation, dependency or license service on every
 * call, all bound to the shared Module. The configuration and report services are also given this
 * object as their task type service.
 */
using Meldanix.Common.Core.Integrations;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using System;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISMessageBroker.Actions.PublishMessage
{
    [SupportsWorkItemContentType(WorkItemType.Document)]
    [SupportsWorkItemContentType(WorkItemType.Folder)]
    [SupportsWorkItemContentType(WorkItemType.WorkViewItem)]
    [EISMessagingCategory]
    internal class Service
        : ServiceBase
    {
        public const string ActionTypeID = "70D58E83-BE67-4B87-8F18-52709B37647B";
        public static string ActionName = Strings.GetString( "STR_WF_PUBLISH_TO_MESSAGEBROKER" );

        public Service( ConfigurationModule module )
          : base( module, ActionTypeID, ActionName, TaskType.Action )
        {
        }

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

        protected override ITaskTypeLicenseService GetLicenseService()
        {
            return new LicenseService( Module );
        }

        /// <summary>
        /// Built anew on each read, using IgnoreNew mode for Document and WorkView item related
        /// configuration; the send-to-broker action does not override this.
        /// </summary>
        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo
        {
            get
            {
                return TaskTypeRelatedConfigurationInfo.Create( TaskTypeRelatedConfigurationInfoMode.IgnoreNew, SupportedWorkItemType.Document, SupportedWorkItemType.WorkviewItem );
            }
        }

        public override long HelpTopicID
        {
            get
            {
                return 10077L;
            }
        }
    }
}
