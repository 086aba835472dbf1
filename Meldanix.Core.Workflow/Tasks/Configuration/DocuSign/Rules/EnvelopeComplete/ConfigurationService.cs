using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocuSign.Rules.EnvelopeComplete
{
    /// <summary>
    /// Implementation for the <see cref="IConfigurationService" />.
    /// </summary>
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        /// <summary>
        /// These values are stored as long under "Status", so reordering the members would change
        /// what existing configurations mean.
        /// </summary>
        public enum TargetStatus
        {
            Completed,
            Declined,
            Voided
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationService"/> class.
        /// </summary>
        /// <param name="module">The module the service is being created under</param>
        public ConfigurationService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {   
        }
        
        public override void SetDefaultConfiguration(ConfigurationArgs args)
        {
            args.Configuration.Set("Status", (long)TargetStatus.Completed);
        }
    }
}
