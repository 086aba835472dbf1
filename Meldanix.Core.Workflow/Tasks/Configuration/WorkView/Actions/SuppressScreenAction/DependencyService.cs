/*
 * Dependencies of the suppress-screen-action task: the application and class IDs, each added only
 * when present. The result is wrapped in a completed task because nothing is awaited.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SuppressScreenAction;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SuppressScreenAction {
internal 
class DependencyService : WVDependencyServiceBase
    {
        public
        DependencyService(ConfigurationModule module)
            : base(module)
        {
        }

        ///<inheritdoc/>
        public
        override Task<IEnumerable<ItemID>> GetDependenciesAsync(IRepository repository, ITaskConfiguration configuration, CancellationToken cancellation)
        {		
            // The list holds at most two items; screen action IDs are reported by
            // GetDependenciesFromXml in the import/export XML service instead.
            List<ItemID> dependencies = new List<ItemID>();

            ItemID itemID = null;

            itemID = getApplicationID(configuration);
            if (itemID != null)
            {
                dependencies.Add(itemID);
            }

            itemID = getClassID(configuration);
            if (itemID != null)
            {
                dependencies.Add(itemID);
            }

            getSpecificXMLNode(configuration, "/Config/Settings", "ScreenActions");
 
            // Task.FromResult hands back an already finished task, since no step here awaits
            // anything.
            return Task.FromResult<IEnumerable<ItemID>>(dependencies);
        }


    }
}
