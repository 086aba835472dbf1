/*
 * Sealed adapter that presents a user info data object through the common base and passes each
 * property straight through, with ID taken from the object's local ID.
 */
using Meldanix.Common.Core.Adapters;

namespace Meldanix.Disconnected.Core.Adapters
{
    internal sealed class UserInfoAdapter : UserInfoAdapterBase<UserInfoDataObject>
    {
        public UserInfoAdapter(UserInfoDataObject userInfo) : base(userInfo)
        {
        }

        public override long ID => DataObject.LocalID;

        public override string Name => DataObject.Name;

        public override string RealName => DataObject.RealName;

        public override string DisplayName => DataObject.DisplayName;

        public override string EmailAddress => DataObject.EmailAddress;
    }
}
