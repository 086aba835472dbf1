/*
 * Creates a new workflow life cycle from a name, a unity flag, a content type and a copy flag.
 * ExecuteAsync builds the life cycle and attaches it to the repository's lock manager. The
 * LifeCycle and LifeCycleID properties, dirty-item reporting, deletion checks and serialization
 * all read the created item, so they depend on execution having run first. The serialized payload
 * is the life cycle's own data objects.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    public class AddLifeCycleCommand : CommandBase, ICommandInternal
    {
        private readonly string _name;
        private readonly bool _isUnity;
        private readonly WorkItemType _contentType;
        /// <summary>
        /// Null until ExecuteAsync runs. LifeCycleID dereferences it directly, so that property
        /// must only be read after execution.
        /// </summary>
        private WFLifeCycle _lifeCycle;
        /// <summary>
        /// Passed unchanged to WFLifeCycle.CreateAsync; this command does nothing else with it.
        /// </summary>
        private readonly bool _createdForCopy;


        [ExcludeFromTargetCoverage]
        public AddLifeCycleCommand(string name, bool isUnity, WorkItemType contentType, bool createdForCopy = false)
            : base(RepositoryCommandType.AddLifeCycle, CommandScope.LifeCycle)
        {
            _name = name;
            _isUnity = isUnity;
            _contentType = contentType;
            _createdForCopy = createdForCopy;
        }


        public WFLifeCycle LifeCycle
        {
            [ExcludeFromTargetCoverage]
            get { return _lifeCycle; }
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
            // Only the life cycle's own ID is checked, since the command holds no other items.
            return removeIDList.Contains(_lifeCycle.ID);
        }


        [ExcludeFromTargetCoverage]
        async Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, System.Threading.CancellationToken cancellation)
        {
            _lifeCycle = await WFLifeCycle.CreateAsync(repository, _name, _isUnity, _contentType, _createdForCopy, cancellation);
            // Attaching follows creation in the same call, so the item is already attached to
            // LockManager when ExecuteAsync completes.
            repository.LockManager.Attach(_lifeCycle);
        }


        [ExcludeFromTargetCoverage]
        public override async Task<ClientRepositoryCommandData> SerializeAsync(System.Threading.CancellationToken cancellation)
        {
            var data = new ClientRepositoryCommandData(CommandType);
            await data.AddDataObjectsAsync(_lifeCycle);
            return data;
        }
    }
}
