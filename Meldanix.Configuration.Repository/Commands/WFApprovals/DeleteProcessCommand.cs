/*
 * Deletes an approval process through the repository's RemoveRepositoryItemAsync, passing the
 * cancellation token, rather than through a static delete method on the item type as the role
 * deletion does. DeleteCommandBase is given the ProcessID key.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands.WFApprovals
{
    /// <summary>
    /// Command to delete an approval process definition.
    /// </summary>
    public class DeleteProcessCommand : DeleteCommandBase<WFApprovalProcess>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public DeleteProcessCommand(WFApprovalProcess process) : base(RepositoryCommandType.WFApprovalsRemoveProcess, "ProcessID", process)
        {
        }

        protected override Task ExecuteOverrideAsync(Repository repository, WFApprovalProcess process, CancellationToken cancellation)
        {
            return repository.RemoveRepositoryItemAsync(process, cancellation);
        }
    }
}
