using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    /// Defines a repository command to associate a user group to an EIS message item type.
    /// </summary>
    public class AddUserGrouptoEISMessageItemTypeCommand : AddCommandBase<EISMessageItemType>
    {
        private EISMessageItemType _eisMessageItemType;
        private UserGroup _userGroup;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddUserGrouptoEISMessageItemTypeCommand" /> class.
        /// </summary>
        public AddUserGrouptoEISMessageItemTypeCommand(EISMessageItemType eisMessageItemType, UserGroup userGroup)
            : base(RepositoryCommandType.AddUserGrouptoEISMsgItemTypeCommand, true)
        {
            _eisMessageItemType = eisMessageItemType;
            _userGroup = userGroup;
        }

        /// <summary>
        /// Processes the command when executed by the repository.
        /// </summary>
        /// <param name="repository">The repository.</param>
        /// <param name="context">The command context.</param>
        /// <param name="cancellation">The cancellation token.</param>
        protected async override Task<EISMessageItemType> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // No new item is created; the existing message item type gains the link and is
            // returned as the command's result.
            await _eisMessageItemType.AttachUserGroupAsync(_userGroup);
            return _eisMessageItemType;
        }

        /// <summary>
        /// Serializes the command to a <see cref="ClientRepositoryCommandData" /> object.
        /// </summary>
        /// <param name="cancellation">The cancellation token.</param>
        /// <returns>A <see cref="Task{ClientRepositoryCommandData}"/> object representing the Task.</returns>
        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            var command = new ClientRepositoryCommandData(CommandType);
            // Only the two IDs are sent, so the server links the existing items by ID without
            // receiving their data.
            command.SetProperty("MessageItemTypeNum", Utility.GetItemIDAsPropertyValue(_eisMessageItemType.ID));
            command.SetProperty("UserGroupID", Utility.GetItemIDAsPropertyValue(_userGroup.ID));

            // No awaits are needed, so the result is wrapped in a completed task rather than
            // marking the method async.
            return Task.FromResult(command);
        }
    }
}
