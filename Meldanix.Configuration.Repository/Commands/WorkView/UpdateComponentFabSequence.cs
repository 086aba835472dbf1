/*
 * Records a reorder of a mobile component's floating action buttons as a repository command. The
 * three-argument constructor sets up a real move, and ExecuteAsync moves the button to the target
 * index. The one-argument constructor sets up a refresh: ExecuteAsync does nothing, and only the
 * current order is serialized. SerializeAsync reads the button list when it runs, so the Sequence
 * it sends includes every move already executed on that component.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    public class UpdateComponentFabSequence : CommandBase, ICommandInternal
    {
        private WVMobileComponent _parentComponent;
        private WVMobileFloatingActionButton _fab;
        private int _toIndex;
        private bool _isRefreshing;

        public UpdateComponentFabSequence(WVMobileComponent parentComponent, WVMobileFloatingActionButton fab,
            int toIndex)
            : base(RepositoryItemType.ClassViewMobileComponent, RepositoryCommandType.MeldanixWorkViewMobileUpdateComponentFabSequence, CommandScope.None)
        {
            _parentComponent = parentComponent;
            _fab = fab;
            _toIndex = toIndex;
            _isRefreshing = false;
        }

        /// <summary>
        /// In refresh form, _fab and _toIndex keep their defaults (null and 0). They are never
        /// read, because ExecuteAsync checks _isRefreshing first.
        /// </summary>
        public UpdateComponentFabSequence(WVMobileComponent parentComponent)
            : base(RepositoryItemType.ClassViewMobileComponent, RepositoryCommandType.MeldanixWorkViewMobileUpdateComponentFabSequence, CommandScope.None)
        {
            _parentComponent = parentComponent;
            _isRefreshing = true;
        }

        public override bool AllowMultiple => false;

        /// <summary>
        /// Matches on the parent component alone, so a move command and a refresh command for the
        /// same component count as equal whatever button or index each holds.
        /// </summary>
        public override bool IsEqualTo(ICommand command)
        {
            var other = command as UpdateComponentFabSequence;
            return other != null && other._parentComponent == _parentComponent;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_parentComponent, cancellation);
        }

        public override Task<bool> RemoveDeletedItemsAsync(IEnumerable<ItemID> removeIDList)
        {
            // Returns true only when the parent component's ID is in the deleted list; the moved
            // button's ID is not checked.
            return Task.FromResult(removeIDList.Contains(_parentComponent.ID));
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            if (!_isRefreshing)
            {
                return _parentComponent.MoveFabToIndexAsync(_fab, _toIndex, cancellation);
            }
            return Task.CompletedTask;
        }

        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            // Sequence holds the DatabaseID of each button in its current order. For example,
            // buttons with IDs 7, 3 and 9 produce [7, 3, 9].
            var fabs = await _parentComponent.GetFloatingActionButtonsAsync(cancellation);

            ClientRepositoryCommandData command = new ClientRepositoryCommandData(CommandType);
            command.SetProperty("ParentComponentID", Utility.GetItemIDAsPropertyValue(_parentComponent.ID));
            command.SetProperty("Sequence", fabs.Select(o => o.ID.DatabaseID).ToArray());

            return command;
        }
    }
}
