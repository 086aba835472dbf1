/*
 * Update command for an approval role, tagged WfApprovalUpdateRole; all behaviour is inherited
 * from UpdateCommandBase.
 */
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Common.Core.Configuration.Repository;

namespace Meldanix.Configuration.Repository.Commands.WFApprovals
{
	public class UpdateApprovalRoleCommand : UpdateCommandBase<WFApprovalRole>
	{
		public UpdateApprovalRoleCommand( WFApprovalRole role )
			: base( RepositoryCommandType.WfApprovalUpdateRole, role, true )
		{
		}
	}
}
