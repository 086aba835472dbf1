/*
 * Describes applying the child component ordering of a mobile component. Only the parent is taken,
 * and it is passed to UpdateMobileComponentChildComponentSequenceCommandBase, from which the rest
 * of the behaviour is inherited.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    /// <summary>
    /// Command to apply mobile child component ordering
    /// </summary>
    public class RefreshMobileComponentChildComponentCommand
        : UpdateMobileComponentChildComponentSequenceCommandBase
    {

        /// <summary>
        /// Unlike the move command, no child or target index is needed.
        /// </summary>
        public RefreshMobileComponentChildComponentCommand(WVMobileComponent parentComponent)
            : base(parentComponent)
        {
        }

        public override Task ExecuteAsync(Repository repository, ExecuteCommandContext context, System.Threading.CancellationToken cancellation)
        {
            return Task.CompletedTask;
        }
    }
}
