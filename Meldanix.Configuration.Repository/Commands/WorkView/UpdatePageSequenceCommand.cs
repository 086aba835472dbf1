/*
 * Records moving a page within a mobile app to a new index, or, through the one-argument
 * constructor, refreshing the app's page order without moving anything. ExecuteAsync performs the
 * move only for the three-argument form. SerializeAsync always sends the app ID with the database
 * IDs of every page in its current order. Dirty items and deletion both depend only on the parent
 * app.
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
    public class UpdatePageSequenceCommand : CommandBase, ICommandInternal
    {
        private WVMobileApp _parentApp;
        private WVMobileAppPage _page;
        private int _toIndex;
        private bool _isRefreshing;


        public UpdatePageSequenceCommand(WVMobileApp parentApp, WVMobileAppPage page, int toIndex)
            : base(RepositoryItemType.ClassViewMobileApp, RepositoryCommandType.MeldanixWorkViewMobileUpdateAppPageSequence, CommandScope.None)
        {
            _parentApp = parentApp;
            _page = page;
            _toIndex = toIndex;
            _isRefreshing = false;
        }

        /// <summary>
        /// In refresh form, _page and _toIndex stay at null and 0. They are never read, because
        /// ExecuteAsync checks _isRefreshing first.
        /// </summary>
        public UpdatePageSequenceCommand(WVMobileApp parentApp)
            : base(RepositoryItemType.ClassViewMobileApp, RepositoryCommandType.MeldanixWorkViewMobileUpdateAppPageSequence, CommandScope.None)
        {
            _parentApp = parentApp;
            _isRefreshing = true;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_parentApp, cancellation);
        }

        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // Only the app's ID is checked; a deleted page alone does not return true.
            return removeIDList.Contains(_parentApp.ID);
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // Example: pages [P1, P2, P3] with P3 moved to index 1 become [P1, P3, P2]. A refresh
            // leaves them as they are.
            if (!_isRefreshing)
            {
                return _parentApp.MovePageToIndexAsync(_page, _toIndex);
            }
            return Task.CompletedTask;
        }

        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            ClientRepositoryCommandData command = new ClientRepositoryCommandData(CommandType);
            command.SetProperty("AppID", Utility.GetItemIDAsPropertyValue(_parentApp.ID));
            // Pages are fetched with CancellationToken.None, so the cancellation passed to
            // SerializeAsync does not reach this read.
            command.SetProperty("Sequence", (await _parentApp.GetPagesAsync(CancellationToken.None)).Select(o => o.ID.DatabaseID).ToArray());

            return command;
        }
    }
}
