using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;


namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    /// Removes user group from an EIS messaging type.
    /// </summary>
    public class RemoveUserGroupFromEISMessagingTypeCommand : AddCommandBase<EISMessagingType>
    {
        private EISMessagingType _eisMessagingType;
        private UserGroup _userGroup;

        /// <summary>
        /// Removes user group from an EIS messaging type.
        /// </summary>
        /// <param name="eisMessagingType">
        ///  EIS messaging type.
        /// </param>
        /// <param name="userGroup">
        ///  User group to remove from an EIS messaging type.
        /// </param>
        public RemoveUserGroupFromEISMessagingTypeCommand(EISMessagingType eisMessagingType, UserGroup userGroup)
            : base(RepositoryCommandType.AddEIMsgTypeRightsExpressionRemove, true)
        {
            _eisMessagingType = eisMessagingType;
            _userGroup = userGroup;
        }

        /// <inheritdoc cref="AddObjectCommandBase{Repository, EISMessagingType}.ExecuteOverrideAsync"/>
        protected override async Task<EISMessagingType> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // Revokes the group's rights on the type; the same type is returned.
            await _eisMessagingType.DetachUserGroupAsync(_userGroup);
            return _eisMessagingType;
        }

        /// <inheritdoc cref="AddObjectCommandBase{Repository, EISMessagingType}.Repository.RepositoryCommandData.SerializeAsync"/>
        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            // Sends only the two IDs, with the same property names as the matching add command.
            ClientRepositoryCommandData clientData = new ClientRepositoryCommandData(CommandType);
            clientData.SetProperty("MessageTypeNum", Utility.GetItemIDAsPropertyValue(_eisMessagingType.ID));
            clientData.SetProperty("UserGroupID", Utility.GetItemIDAsPropertyValue(_userGroup.ID));
            return Task.FromResult<ClientRepositoryCommandData>(clientData);
        }
    }
}
