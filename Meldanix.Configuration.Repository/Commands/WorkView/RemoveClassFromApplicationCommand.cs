/*
 * Detaches a class from a WorkView application through the application's DetachClassAsync, and
 * serialization sends the two IDs as "AppID" and "ClassID". The class, not the application, drives
 * the dirty set, and deleting either item makes the command removable.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.WorkView
{
    public class RemoveClassFromApplicationCommand : CommandBase, ICommandInternal, ICommand
    {
        /// <summary>
        /// The class and the application it leaves; both are fixed at construction and both are
        /// serialized.
        /// </summary>
        private WVClass _class;
        private WVApplication _fromApplication;

        public RemoveClassFromApplicationCommand(WVApplication fromApplication, WVClass cls)
            : base(RepositoryCommandType.WV_ApplicationRemoveClass, CommandScope.None)
        {
            _class = cls;
            _fromApplication = fromApplication;
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            // Only the class, with whatever ReturnItemAndParentsAsync adds for it, is reported;
            // the application is not passed here.
            return ReturnItemAndParentsAsync(_class, cancellation);
        }

        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // Either ID being listed is enough, so deleting the class or the application drops
            // this command.
            if (removeIDList.Contains(_class.ID) || removeIDList.Contains(_fromApplication.ID))
                return true;

            return false;
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            return _fromApplication.DetachClassAsync(_class);
        }

        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            ClientRepositoryCommandData data = new ClientRepositoryCommandData(this.CommandType);
            data.SetProperty("AppID", Utility.GetItemIDAsPropertyValue(_fromApplication.ID));
            data.SetProperty("ClassID", Utility.GetItemIDAsPropertyValue(_class.ID));
            return Task.FromResult(data);
        }
    }
}
