/*
 * Creates a named workflow user form under a scope ID. The form is built only when ExecuteAsync
 * runs. LifeCycleID, RemoveDeletedItems, GetDirtyItemsAsync and SerializeAsync all read from
 * _userForm, so they rely on execution having happened. The life cycle is read from the created
 * form rather than passed in, and serialization sends the form's data objects.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    public class AddWFUserFormCommand : CommandBase, ICommandInternal
    {
        private readonly string _name = null;
        private readonly ItemID _scopeID = null;
        private WFUserForm _userForm = null;

        public AddWFUserFormCommand(string name, ItemID scopeID)
            : base(RepositoryCommandType.AddUserForm, CommandScope.LifeCycle)
        {
            _name = name;
            _scopeID = scopeID;
        }

        public WFUserForm UserForm => _userForm;

        /// <summary>
        /// Read from the created form, so this needs ExecuteAsync to have run.
        /// </summary>
        public override ItemID LifeCycleID => _userForm.LifeCycleID;

        /// <summary>
        /// Returns null, so this command names no item to lock.
        /// </summary>
        public override Task<ItemID> GetItemLockIDAsync()
        {
            return Task.FromResult<ItemID>(null);
        }

        public override Task<IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_userForm, cancellation);
        }

        public override bool RemoveDeletedItems(IEnumerable<ItemID> removeIDList)
        {
            // When the form has no life cycle ID, only the form's own ID is checked.
            if (_userForm.LifeCycleID != null && removeIDList.Contains(_userForm.LifeCycleID))
            {
                return true;
            }
            return removeIDList.Contains(_userForm.ID);
        }

        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            return ExecuteAsync();

            async Task ExecuteAsync()
            {
                // The name and scope ID go straight to the form factory.
                _userForm = await WFUserForm.CreateAsync(repository, _name, _scopeID, cancellation);
            }
        }

        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            ClientRepositoryCommandData command = new ClientRepositoryCommandData(CommandType);
            await command.AddDataObjectsAsync(_userForm).ConfigureAwait(false);
            return command;
        }
    }
}
