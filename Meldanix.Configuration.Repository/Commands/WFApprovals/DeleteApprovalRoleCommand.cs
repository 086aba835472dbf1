/*
 * Deletes an approval role by calling WFApprovalRole.DeleteAsync, and DeleteCommandBase receives
 * the role together with the key name RoleID.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands.WFApprovals
{
    public class DeleteApprovalRoleCommand : DeleteCommandBase<WFApprovalRole>
    {
        public DeleteApprovalRoleCommand(WFApprovalRole role) : base(RepositoryCommandType.WFApprovalsRemoveApprovalRole, "RoleID", role)
        {
        }

        protected override Task ExecuteOverrideAsync(Repository repository, WFApprovalRole role, CancellationToken cancellation)
        {
            return WFApprovalRole.DeleteAsync(role);
        }
    }
}
