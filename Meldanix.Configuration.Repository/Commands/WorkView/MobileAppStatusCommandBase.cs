/*
 * Shared base for commands that change a mobile app's approval status, with the item type fixed to
 * WVMobileApp. Equality goes by command type and AppGuid, the dirty set comes from the held app,
 * and serialization adds the app as data objects. The command is dropped once every version of the
 * app is listed as deleted.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository.Items;

using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    /// <summary>
    /// Base class for mobile app approval status commands (approve/reject)
    /// </summary>
    public abstract class MobileAppStatusCommandBase : CommandBase
    {
        /// <summary>
        /// Protected so subclasses can reach the app they act on; readonly, so it is fixed at
        /// construction.
        /// </summary>
        protected readonly WVMobileApp _mobileApp;

        public MobileAppStatusCommandBase(WVMobileApp mobileApp, RepositoryCommandType commandType)
            : base(RepositoryItemType.WVMobileApp, commandType, CommandScope.None)
        {
            _mobileApp = mobileApp;
        }

        public override bool AllowMultiple => false;

        public override bool IsEqualTo(ICommand command)
        {
            // Matching on AppGuid rather than on the object means two approve commands for
            // different WVMobileApp objects sharing one AppGuid count as equal, while an approve
            // and a reject do not.
            if (command is MobileAppStatusCommandBase c && c.CommandType == this.CommandType
                && c._mobileApp.AppGuid == _mobileApp.AppGuid)
            {
                return true;
            }
            return false;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_mobileApp, cancellation);
        }

        public override async Task<bool> RemoveDeletedItemsAsync(IEnumerable<ItemID> removeIDList)
        {
            // Starts true, so if GetAllVersionsOfAppAsync yields no versions the command is
            // dropped; with versions A and B and only A listed, B sets it false and the loop
            // stops.
            bool allVersionsDeleted = true;
            //Remove this command if all versions of the app were deleted.
            foreach (WVMobileApp version in await _mobileApp.GetAllVersionsOfAppAsync())
            {
                if (!removeIDList.Contains(version.ID))
                {
                    allVersionsDeleted = false;
                    break;
                }
            }
            return allVersionsDeleted;
        }

        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            ClientRepositoryCommandData command = new ClientRepositoryCommandData(this.CommandType);
            await command.AddDataObjectsAsync(_mobileApp).ConfigureAwait(false);
            return command;
        }
    }
}
