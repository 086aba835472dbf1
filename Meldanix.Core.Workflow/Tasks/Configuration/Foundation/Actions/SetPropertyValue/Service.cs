/*
 * Describes the set-property-value action type and acts as the factory for its configuration,
 * validation, dependency and report services. The attributes put it in the property category,
 * allow WorkItemType.All content and mark it as Foundation-owned. Each Get...Service call builds a
 * new instance. The configuration and report services receive this Service as their
 * ITaskTypeService.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.SetPropertyValue;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyValue {
    [TaskTypePropertyCategory]
    [SupportsWorkItemContentType( WorkItemType.All )]
	[TaskTypeOwner( TaskTypeOwner.Foundation )]
    internal class Service
        : ServiceBase {
        
        public Service( ConfigurationModule module )
            : base( module, ActionTypeID, 
                    Strings.GetString("STR_RC_WFACTION_PROP_SET_PROPERTY_VALUE"), 
                    TaskType.Action ) {
        }

        /// <summary>
        /// Being static readonly, it is initialized before any instance exists, so the constructor
        /// above can pass it to the base class.
        /// </summary>
        public static readonly Guid ActionTypeID = ( WorkflowUtils.GetActionTypeID( ActionType._SetPropertyValue ) );

        public override long HelpTopicID
        {
            get {
                return 1096L;
            }
        }

        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo {
            get {
                // Uses DestinationOnly mode over the content types this service reports as
                // supported.
                return TaskTypeRelatedConfigurationInfo.Create( TaskTypeRelatedConfigurationInfoMode.DestinationOnly, SupportedWorkItemContentTypes );
            }
        }

        /// <summary>
        /// A lazy sequence of three action type IDs, recomputed on each enumeration.
        /// </summary>
        protected override IEnumerable<Guid> GetRelatedTaskTypes()
        {
            // This should only be relevant to these task types
            yield return WorkflowUtils.GetActionTypeID( ActionType._CreateESigners );
            yield return WorkflowUtils.GetActionTypeID( ActionType._SendForESignature );
            yield return WorkflowUtils.GetActionTypeID( ActionType._Scheduler );
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService() {
            return new ConfigurationService(Module, this);
        }

        protected override ITaskTypeValidationService GetValidationService() {
            return new ValidationService(Module);
        }

        protected override ITaskTypeDependencyService GetDependencyService() {
            return new DependencyService(Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService() {
            return new ConfigurationReportService(Module, this);
        }
    }
}
