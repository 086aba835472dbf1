/*
 * Deletes an API task. DeleteCommandBase receives the command type, the "ApiTaskID" property name
 * and the task. This class supplies the deletion through WFApiTask.DeleteApiTaskAsync and adds the
 * task's data objects to the serialized command.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.Items.Workflow;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    public class DeleteApiTaskCommand : DeleteCommandBase<WFApiTask>
    {

        public DeleteApiTaskCommand(WFApiTask apiTask) : base(RepositoryCommandType.DeleteApiTask, "ApiTaskID", apiTask)
        {
        }

        protected override Task ExecuteOverrideAsync(Repository repository, WFApiTask apiTask, CancellationToken cancellation)
        {
            return WFApiTask.DeleteApiTaskAsync(apiTask, cancellation);
        }

        /// <summary>
        /// Adds the full data objects of the deleted task to the command being serialized.
        /// </summary>
        protected override async Task SerializeOverrideAsync(RepositoryCommandData command, WFApiTask apiTask, CancellationToken cancellation)
        {
            await command.AddDataObjectsAsync(apiTask).ConfigureAwait(false);
        }
    }
}
