/*
 * Registers the assigned-to-user rule as a system-category task type usable with any work item
 * content, and creates the validation, configuration and report services that act on its settings.
 * The configuration and report services receive this instance as their task type service. It also
 * names the next-item rule as its one related task type, and RelatedConfigurationInfo exposes that
 * relation for the supported content types.
 */
using System;
using System.Collections.Generic;

using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.DocumentAssignedToUser
{
    /// <summary>
    /// This task is used to evaluate if a document is assigned to the specific user or queue.
    /// </summary>
    [TaskTypeSystemCategory]
    [SupportsWorkItemContentType( WorkItemType.Any )]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// The TaskTypeID of the task type.
        /// </summary>
        public static readonly Guid RuleTypeID = WorkflowUtils.GetRuleTypeID( Meldanix.Workflow.Tasks.RuleType.ItemAssignedToUser );


        /// <summary>
        /// The rule type ID is derived from the ItemAssignedToUser rule type; the display name is a
        /// localized string.
        /// </summary>
        public Service( ConfigurationModule module )
            : base( module, RuleTypeID, 
                    Strings.GetString( "STR_RC_WFRULE_SYS_DOC_ASSIGNED_TO_USER" ), 
                    TaskType.Rule )
        {

        }


        public override long HelpTopicID
        {
            get { return 5019; }
        }

        public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo
        {
            get
            {
                // Related task types are offered for the same content types this type declares
                // through its attribute.
                return TaskTypeRelatedConfigurationInfo.Create( TaskTypeRelatedConfigurationInfoMode.RelatedTaskTypes, SupportedWorkItemContentTypes );
            }
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService( Module );
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService( Module, this );
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService( Module, this );
        }

        protected override IEnumerable<Guid> GetRelatedTaskTypes()
        {
            // Exactly one related type is returned: the ID derived from the NextItem rule type.
            return EnumerableUtils.AsEnumerable( WorkflowUtils.GetRuleTypeID( Meldanix.Workflow.Tasks.RuleType.NextItem ) );
        }
    }
}
