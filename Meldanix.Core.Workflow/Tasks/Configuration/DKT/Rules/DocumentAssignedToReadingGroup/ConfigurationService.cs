/*
 * Configuration service for the document-assigned-to-reading-group rule. Beyond the base
 * behaviour, it seeds every new configuration with "ReadingGroup" set to ItemID.None, so the key
 * exists before a group is chosen.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DKT.Rules.DocumentAssignedToReadingGroup
{
    internal class ConfigurationService : ConfigurationServiceBase<Configuration>
    {
        public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService ) {}

        /// <summary>
        /// Sets the default configuration for the task type.
        /// </summary>
        /// <param name="args">Context specific data.</param>
        public override void SetDefaultConfiguration( ConfigurationArgs args )
        {
            args.Configuration.Set(
                "ReadingGroup",
                ItemID.None );
        }
    }
}
