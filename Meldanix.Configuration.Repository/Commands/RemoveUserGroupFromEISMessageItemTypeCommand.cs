using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;


namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    /// Removes user group from an EIS message item type.
    /// </summary>
    internal class RemoveUserGroupFromEISMessageItemTypeCommand : AddCommandBase<EISMessageItemType>
    {
        private EISMessageItemType _eisMessageItemType;
        private UserGroup _userGroup;

        /// <summary>
        /// Removes user group from an EIS message item type.
        /// </summary>
        /// <param name="eisMessageItemType">
        ///  EIS message item type.
        /// </param>
        /// <param name="userGroup">
        ///  User group to remove from an EIS message item type.
        /// </param>
        public RemoveUserGroupFromEISMessageItemTypeCommand(EISMessageItemType eisMessageItemType, UserGroup userGroup)
            : base(RepositoryCommandType.AddEIXMsgTypeRightsExpressionRemove, true)
        {
            _eisMessageItemType = eisMessageItemType;
            _userGroup = userGroup;
        }

        /// <inheritdoc cref="AddObjectCommandBase{Repository, EISMessageItemType}.ExecuteOverrideAsync"/>
        protected override async Task<EISMessageItemType> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
           // Returns the same item type it was given, so callers see the item type itself as the
           // command's result.
           await _eisMessageItemType.DetachUserGroupAsync(_userGroup);
           return _eisMessageItemType;
        }

        /// <inheritdoc cref="AddObjectCommandBase{Repository, EISMessageItemType}.Repository.RepositoryCommandData.SerializeAsync"/>
        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            // Only the two IDs are sent, not the item type's data objects, so the server needs
            // nothing else to revoke the right.
            ClientRepositoryCommandData clientData = new ClientRepositoryCommandData(CommandType);
            // The property names must match what the server reads for this command type.
            clientData.SetProperty("MessageItemTypeNum", Utility.GetItemIDAsPropertyValue(_eisMessageItemType.ID));
            clientData.SetProperty("UserGroupID", Utility.GetItemIDAsPropertyValue(_userGroup.ID));
            return Task.FromResult<ClientRepositoryCommandData>(clientData);
        }
    }
}
