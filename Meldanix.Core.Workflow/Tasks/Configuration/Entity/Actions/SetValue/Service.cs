/*
 * Shared base for set-entity-value task types. Each concrete subclass supplies its own type ID,
 * and this class wires up the configuration, dependency, validation and report services for the
 * given configuration type.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Entity.Actions.SetValue
{
    /// <summary>
    /// Tconfig is passed through to ConfigurationService, so each subclass can use its own
    /// Configuration subtype.
    /// </summary>
    internal abstract class Service<Tconfig> : ServiceBase where Tconfig : Configuration
    {
        /// <summary>
        /// A static field in a generic class exists once per closed type. Each
        /// Service&lt;Tconfig&gt; therefore resolves this name for itself, once per process.
        /// </summary>
        public static readonly string ACTION_NAME = Strings.GetString("STR_RC_SET_ENTITY_VALUE");

        /// <summary>
        /// Subclasses pass their own ID, so several task types share one name, one help topic and
        /// the same services.
        /// </summary>
        protected Service(ConfigurationModule module, string id)
            : base(module, id, ACTION_NAME, TaskType.Action)
        {
        }

        public override long HelpTopicID => 10002L;

        protected override ITaskTypeConfigurationService2 GetConfigurationService()
        {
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
