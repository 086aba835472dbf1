/*
 * Abstract base for the set-property-from-entity-field action types. A subclass passes its type
 * id, and the constructor registers it with ServiceBase under a localized name as an Action. The
 * four Get...Service overrides each build a new SetPropertyValue configuration, dependency,
 * validation or report service on the same Module.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Entity.Actions.SetPropertyValue
{
    /// <summary>
    /// Base for actions that copy an entity field into a property.
    /// </summary>
    internal abstract class Service<Tconfig> : ServiceBase where Tconfig : Configuration
    {
        /// <summary>
        /// Looked up once per closed generic type, when that type initializes.
        /// </summary>
        public static readonly string ACTION_NAME = Strings.GetString("STR_RC_SET_PROPERTY_FROM_ENTITY_FIELD");

        protected Service(ConfigurationModule module, string id)
            : base(module, id, ACTION_NAME, TaskType.Action)
        {
        }

        /// <summary>
        /// Help topic 10001, unlike the 10002 used by the set-value action.
        /// </summary>
        public override long HelpTopicID => 10001L;

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // Tconfig is passed through here, so the configuration service is typed to the
            // subclass's configuration.
            return new ConfigurationService<Tconfig>(Module, this);
        }

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            return new DependencyService(Module);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }

        protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
        {
            return new ConfigurationReportService(Module, this);
        }
    }
}
