/*
 * Configuration service for the reload item action, which has no configuration pages. GetPages
 * returns Enumerable.Empty rather than using an iterator, so each call hands back the same cached
 * empty sequence, never null.
 */
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.ReloadItem;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ReloadItem
{
    internal class ConfigurationService : ConfigurationServiceBase<TaskConfiguration>
    {
        public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {
        }

        public override IEnumerable<ITaskTypeConfigurationPage> GetPages( ConfigurationArgs args )
        {
            return Enumerable.Empty<ITaskTypeConfigurationPage>();
        }
    }
}
