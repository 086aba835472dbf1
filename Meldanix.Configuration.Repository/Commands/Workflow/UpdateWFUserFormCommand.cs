using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Commands.Workflow
{
    /// <summary>
    /// Updates a workflow user form in the repository.
    /// </summary>
    public class UpdateWFUserFormCommand : CommandBase, ICommandInternal
    {
        /// <summary>
        /// The form carries its own LifeCycleID, so unlike the other commands nothing is stored at
        /// execution.
        /// </summary>
        private readonly WFUserForm _userform = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateWFUserFormCommand"/> class.
        /// </summary>
        /// <param name="userform">WFUserForm</param>
        public UpdateWFUserFormCommand(WFUserForm userform)
            : base(RepositoryCommandType.UpdateWorkflowUserForm, CommandScope.LifeCycle)
        {
            this._userform = userform;
        }

        /// <summary>
        /// Gets the lifecycle ID in which the user form is located.
        /// </summary>
        public override ItemID LifeCycleID => _userform.LifeCycleID;

        /// <inheritdoc />
        public override Task<ItemID> GetItemLockIDAsync()
        {
            // Returning null reports no item lock for this command.
            return Task.FromResult<ItemID>(null);
        }

        /// <summary>
        /// Gets a value indicating whether only one of this command can be registered at a time.
        /// </summary>
        public override bool AllowMultiple => false;

        /// <inheritdoc />
        public override bool IsEqualTo(ICommand command)
        {
            return command is UpdateWFUserFormCommand otherCmd && this._userform == otherCmd._userform;
        }

        /// <inheritdoc />
        public override Task<System.Collections.Generic.IEnumerable<RepositoryItem>> GetDirtyItemsAsync(CancellationToken cancellation)
        {
            return ReturnItemAndParentsAsync(_userform, cancellation);
        }

        /// <inheritdoc />
        public override bool RemoveDeletedItems(System.Collections.Generic.IEnumerable<ItemID> removeIDList)
        {
            // Deleting the form's life cycle drops the command even before it executes.
            if (_userform.LifeCycleID != null && removeIDList.Contains(_userform.LifeCycleID))
            {
                return true;
            }

            return removeIDList.Contains(this._userform.ID);
        }

        /// <inheritdoc />
        Task ICommandInternal.ExecuteAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // Nothing to apply here because the form object is already edited in place.
            return Task.CompletedTask;
        }

        /// <inheritdoc />
        public override async Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var commandData = new ClientRepositoryCommandData(this.CommandType);
            await commandData.AddDataObjectsAsync(this._userform);

            return commandData;
        }
    }
}
