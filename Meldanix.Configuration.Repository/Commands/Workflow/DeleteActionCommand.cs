/*
 * Deletes a workflow action that belongs to a life cycle, reusing DeleteCommandLifeCycleScopeBase
 * for scope, dirty items and serialization. The action's ID is serialized under "ActionID".
 * Execution removes the action through WFTaskList.DeleteTaskAsync.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Interfaces;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    public class DeleteActionCommand : DeleteCommandLifeCycleScopeBase<WFAction>
    {
        public DeleteActionCommand(WFAction action)
            : base(RepositoryCommandType.DeleteWFAction, "ActionID", action)
        {
        }

        protected override Task ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context,
            WFAction action, CancellationToken cancellation)
        {
            return WFTaskList.DeleteTaskAsync(action, cancellation);
        }
    }
}
