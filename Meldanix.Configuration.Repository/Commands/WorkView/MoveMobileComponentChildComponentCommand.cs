/*
 * Moves a mobile child component to a given index among its siblings. The parent goes to
 * UpdateMobileComponentChildComponentSequenceCommandBase, and the parent's MoveChildToIndexAsync
 * carries out the move itself.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    /// <summary>
    /// Command to move a mobile child component relative to its siblings
    /// </summary>
    public class MoveMobileComponentChildComponentCommand
        : UpdateMobileComponentChildComponentSequenceCommandBase
    {
        private WVMobileComponent _childComponent;
        private int _toIndex;

        public MoveMobileComponentChildComponentCommand(WVMobileComponent parentComponent, WVMobileComponent childComponent, int toIndex)
            : base(parentComponent)
        {
            _childComponent = childComponent;
            _toIndex = toIndex;
        }

        public override Task ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // _parentComponent comes from the base class, and the target index and token are
            // passed through as given.
            return _parentComponent.MoveChildToIndexAsync(_childComponent, _toIndex, cancellation);
        }
    }
}
