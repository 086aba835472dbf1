/*
 * Describes the related-priority action type and builds new configuration, validation and report
 * services on each request. The attributes place it in the system category, allow WorkItemType.All
 * content and mark it as Foundation-owned. Its related configuration mode is Source, whereas the
 * set-property-value action uses DestinationOnly.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetRelatedDocumentsPriorityToThisDocumentsPriority;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetRelatedDocumentsPriorityToThisDocumentsPriority {
    [TaskTypeSystemCategory]
    [SupportsWorkItemContentType( WorkItemType.All )]
    [TaskTypeOwner( TaskTypeOwner.Foundation )]
    internal class Service
        : ServiceBase {
        
        public Service( ConfigurationModule module )
            : base( module, ActionTypeID, 
                    Strings.GetString("STR_WFACTION_SET_REL_PRIORITY_TO_THIS"), 
                    TaskType.Action ) {
        }

        /// <summary>
        /// Being static readonly, it is initialized before the constructor passes it to the base
        /// class.
        /// </summary>
        public static readonly Guid ActionTypeID = ( WorkflowUtils.GetActionTypeID( ActionType._SetRelatedPriorityToThisPriority ) );

        public override long HelpTopicID
        {
            get {
                return 1098L;
            }
        }

        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo {
            get {
                return TaskTypeRelatedConfigurationInfo.Create( TaskTypeRelatedConfigurationInfoMode.Source, SupportedWorkItemContentTypes );
            }
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService() {
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService() {
            return new ValidationService(Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService() {
            return new ConfigurationReportService( Module, this );
        }
    }
}
