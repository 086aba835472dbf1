/*
 * Abstract related-entity-exists rule task type. It registers under a localized name, with
 * TaskType.Rule and help topic 10019. It creates this namespace's configuration, dependency,
 * validation and report services. It also supplies a context service, which narrows the launch
 * context to the related entity type.
 */
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Entity.Rules.RelatedEntityExists
{
    internal abstract class Service<Tconfig> : ServiceBase
        where Tconfig : Configuration
    {
        protected Service( ConfigurationModule module, string id )
            : base( module, id, RULE_NAME, TaskType.Rule )
        {
        }

        /// <summary>
        /// As a static readonly field, the name is resolved once, at type initialization, and
        /// shared by all instances.
        /// </summary>
        public static readonly string RULE_NAME = Localization.Strings.GetString( "STR_RC_RELATED_ENTITY_EXISTS" );

        public override long HelpTopicID => 10019;

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            return new ConfigurationService<Tconfig>( Module, this );
        }

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService( Module );
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService( Module );
        }

        protected override ITaskTypeContextService GetContextService()
        {
            // Without this override the launch context would not be narrowed to the related entity
            // type. The check-value rule supplies no context service of its own.
            return new ContextService( Module );
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService( Module, this );
        }
    }
}
