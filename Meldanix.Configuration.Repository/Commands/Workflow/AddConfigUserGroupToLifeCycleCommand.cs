/*
 * Attaches a user group to a workflow life cycle, as a repository command scoped to that life
 * cycle. Both items exist before the command is built, so LifeCycleID comes straight from the
 * stored life cycle. Execution is a single attach call. GetDirtyItemsAsync reports the life cycle,
 * and serialization carries just the two IDs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    public class AddConfigUserGroupToLifeCycleCommand : CommandBase, ICommandInternal
    {
        private readonly WFLifeCycle _lifeCycle;
        private readonly UserGroup _userGroup;


        [ExcludeFromTargetCoverage]
        public AddConfigUserGroupToLifeCycleCommand(WFLifeCycle lifeCycle, UserGroup userGroup)
            : base(RepositoryCommandType.AddConfigUserGroupToLifeCycle, CommandScope.LifeCycle)
        {
            _lifeCycle = lifeCycle;
            _userGroup = userGroup;
        }


        public override ItemID LifeCycleID
        {
            [ExcludeFromTargetCoverage]
            get
            {
                return _lifeCycle.ID;
            }
        }


        [ExcludeFromTargetCoverage]
        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(System.Threading.CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_lifeCycle, cancellation);
        }


        [ExcludeFromTargetCoverage]
        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // The life cycle is tested first, behind a null guard, and then the user group, so
            // deleting either item returns true.
            if (_lifeCycle != null && removeIDList.Contains(_lifeCycle.ID))
            {
                return true;
            }
            return removeIDList.Contains(_userGroup.ID);
        }


        [ExcludeFromTargetCoverage]
        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, System.Threading.CancellationToken cancellation)
        {
            // The attach task is returned directly instead of awaited, so any failure reaches
            // whoever awaits ExecuteAsync.
            return _lifeCycle.AttachConfigUserGroupAsync(_userGroup, cancellation);
        }


        [ExcludeFromTargetCoverage]
        public override Task<ClientRepositoryCommandData> SerializeAsync(System.Threading.CancellationToken cancellation)
        {
            var data = new ClientRepositoryCommandData(CommandType);
            data.SetProperty("LifeCycleID", Utility.GetItemIDAsPropertyValue(_lifeCycle.ID));
            data.SetProperty("UserGroupID", Utility.GetItemIDAsPropertyValue(_userGroup.ID));
            return Task.FromResult(data);
        }
    }
}
