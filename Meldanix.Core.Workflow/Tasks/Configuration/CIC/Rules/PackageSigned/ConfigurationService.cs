/*
 * Configuration service for the PackageSigned rule. It only ties the generic base to this rule's
 * Configuration type and passes the module and task type service through.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.CIC.Rules.PackageSigned
{
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Workflow.Tasks;

    /// <inheritdoc cref="ConfigurationServiceBase{TyConfigTemp}" />
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }
    }
}
