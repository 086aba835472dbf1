/*
 * Update command for an approval process, tagged WfApprovalUpdateProcess; the process is passed to
 * UpdateCommandBase, which supplies all of its behaviour.
 */
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Common.Core.Configuration.Repository;

namespace Meldanix.Configuration.Repository.Commands.WFApprovals
{
    /// <summary>
    /// A command to update a wfa process.
    /// </summary>
    public class UpdateProcessCommand : UpdateCommandBase<WFApprovalProcess>
    {
        public UpdateProcessCommand( WFApprovalProcess process )
            : base( RepositoryCommandType.WfApprovalUpdateProcess, process, true )
        {
        }
    }
}
