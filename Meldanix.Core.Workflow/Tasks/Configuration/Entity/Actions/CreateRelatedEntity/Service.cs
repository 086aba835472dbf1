/*
 * Shared base for create-related-entity actions. Subclasses supply the type ID and name; this
 * class fixes the task type to Action, sets the help topic and builds the configuration,
 * dependency and validation services.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Entity.Actions.CreateRelatedEntity
{
    /// <summary>
    /// Supplies no report service, so only the base class behaviour applies; the action name comes
    /// from the subclass.
    /// </summary>
    internal abstract class Service<Tconfig> : ServiceBase where Tconfig : Configuration
    {
        protected Service(ConfigurationModule module, string actionTypeId, string actionName)
            : base(module, actionTypeId, actionName, TaskType.Action)
        {
        }

        /// <summary>
        /// Every subclass uses help topic 10002 unless it overrides this.
        /// </summary>
        public override long HelpTopicID => 10002L;

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
            // Passes the subclass's configuration type on, so the configuration service works with
            // each concrete action's own Configuration subtype.
            return new ConfigurationService<Tconfig>(Module, this);
        }

        protected override ITaskTypeDependencyService GetDependencyService()
        {
            // The dependency and validation services are not generic; the same classes serve every
            // configuration subtype.
            return new DependencyService(Module);
        }

        protected override ITaskTypeValidationService GetValidationService()
        {
            return new ValidationService(Module);
        }
    }
}
