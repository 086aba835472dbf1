/*
 * Configuration service for the refresh display action, which offers no configuration pages.
 */
using System.Collections.Generic;

using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.RefreshDisplay;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.RefreshDisplay
{
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {
        }

        public override IEnumerable<ITaskTypeConfigurationPage> GetPages( ConfigurationArgs args )
        {
            // The yield break makes GetPages an iterator that returns an empty sequence, never
            // null.
            yield break;
        }
    }
}
