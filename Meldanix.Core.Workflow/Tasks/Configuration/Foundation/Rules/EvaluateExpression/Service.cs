/*
 * Registers the evaluate-expression rule as a system-owned task type for any work item content,
 * with configuration, validation, dependency and report services. The dependency service lets
 * keyword types and properties named inside the expression be tracked as references of the rule.
 */
using System;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.EvaluateExpression
{
    [TaskTypeSystemCategory]
    [TaskTypeOwner( TaskTypeOwner.System )]
    [SupportsWorkItemContentType( WorkItemType.Any )]
    internal class Service : ServiceBase
    {
        /// <summary>
        /// The TaskTypeID of the task type.
        /// </summary>
        public const String RuleTypeID = "58170F67-FC48-42EB-9D58-113A46EB035C";


        public Service( ConfigurationModule module )
            : base( module, RuleTypeID, RuleName, TaskType.Rule )
        {

        }


        public override long HelpTopicID
        {
            get { return 5052; }
        }

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService( Module, this );
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService( Module );
        }

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService( Module );
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService( Module, this );
        }

        /// <summary>
        /// Looked up once when the type is initialized, not per instance.
        /// </summary>
        public static String RuleName = Strings.GetString( "STR_RULE_EVALUATE_EXPRESSION" );
    }
}
