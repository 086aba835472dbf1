/*
 * Abstract check-value rule task type. It registers under a localized name, with TaskType.Rule and
 * help topic 10003. It creates this namespace's configuration, dependency, validation and report
 * services. The configuration type flows through to the configuration service only.
 */
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Entity.Rules.CheckValue
{
    internal abstract class Service<Tconfig> : ServiceBase
        where Tconfig : Configuration
    {
        protected Service( ConfigurationModule module, string id )
            : base( module, id, RULE_NAME, TaskType.Rule )
        {
        }

        /// <summary>
        /// Being static readonly, the name is looked up once, when the type is first initialized,
        /// and is shared by every instance.
        /// </summary>
        public static readonly string RULE_NAME = Localization.Strings.GetString( "STR_RC_CHECK_ENTITY_VALUE" );

        public override long HelpTopicID => 10003;

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // The service passes itself as the ITaskTypeService that the configuration and report
            // services need.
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

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }
    }
}
