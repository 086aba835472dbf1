using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;


namespace Meldanix.Configuration.Repository.Commands
{
    /// <summary>
    /// Add User Group to EIS Messaging type.
    /// </summary>
    public class AddUserGroupToEISMessagingTypeCommand : AddCommandBase<EISMessagingType>
    {
        private EISMessagingType _eisMessagingType;
        private UserGroup _userGroup;
        /// <summary>
        /// Add user group to EIS message gateway type.
        /// </summary>
        /// <param name="eisMessagingType">
        ///  EIS Messaging Type.
        /// </param>
        /// <param name="userGroup">
        ///  User group to add to EIS message gateway type.
        /// </param>
        public AddUserGroupToEISMessagingTypeCommand(EISMessagingType eisMessagingType, UserGroup userGroup)
            : base(RepositoryCommandType.AddEIMsgTypeRightsExpression, true)
        {
            _eisMessagingType = eisMessagingType;
            _userGroup = userGroup;
        }

        /// <inheritdoc cref="AddObjectCommandBase{Repository, EISMessagingType}.ExecuteOverrideAsync"/>
        protected override async Task<EISMessagingType> ExecuteOverrideAsync(Repository repository, ExecuteCommandContext context, CancellationToken cancellation)
        {
            // Grants the group rights on the type in the repository; the same type is returned as
            // the result.
            await _eisMessagingType.AttachUserGroupAsync(_userGroup);
            return _eisMessagingType;
        }

        /// <inheritdoc cref="AddObjectCommandBase{Repository, EISMessagingType}.Repository.RepositoryCommandData.SerializeAsync"/>
        public override Task<ClientRepositoryCommandData> SerializeAsync(CancellationToken cancellation)
        {
            // Only the type and group IDs are sent, not the type's data objects.
            ClientRepositoryCommandData clientData = new ClientRepositoryCommandData(CommandType);
            // These property names must match what the server expects for this command type.
            clientData.SetProperty("MessageTypeNum", Utility.GetItemIDAsPropertyValue(_eisMessagingType.ID));
            clientData.SetProperty("UserGroupID", Utility.GetItemIDAsPropertyValue(_userGroup.ID));
            return Task.FromResult<ClientRepositoryCommandData>(clientData);
        }
    }
}
