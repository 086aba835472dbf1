/*
 * Lists the repository items that an Execute Workview Action task configuration depends on. The
 * application and class IDs come from the base class helpers, then the ActionID value is added
 * when the configuration holds one, and the list is returned as an already completed task.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Repository;
using FenteLor;
using Meldanix.Types;
using Meldanix.Common.Core.Workflow;
using Meldanix.Configuration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.ExecuteWorkviewAction
{
    class DependencyService : WVDependencyServiceBase
    {
        public DependencyService(ConfigurationModule module) : base(module) { }

        public override Task<IEnumerable<ItemID>> GetDependenciesAsync(IRepository repository, ITaskConfiguration configuration, CancellationToken cancellation)
        {
            List<ItemID> dependencies = new List<ItemID>();

            ItemID id = null;
            // A null from either helper means there is no ID to add, so it is skipped.
            id = this.getApplicationID(configuration);
            if (id != null) dependencies.Add(id);
            id= this.getClassID(configuration);
            if (id != null) dependencies.Add(id);

            // The literal key matches the nameof(ActionID) name that the configuration writer
            // uses; if the key is absent, nothing is added.
            if(configuration.TryGetValue("ActionID",out id))
            {
                dependencies.Add(id);
            }

            return Task.FromResult<IEnumerable<ItemID>>(dependencies);
        }
    }
}
