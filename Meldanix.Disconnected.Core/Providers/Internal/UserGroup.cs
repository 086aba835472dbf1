/*
 * Wraps a user group data object, taking the ID from usergroupnum and the name from usergroupname.
 */
using Meldanix.Common.Core.Data;

namespace Meldanix.Disconnected.Core.Providers.Internal
{
    internal sealed class UserGroup : BaseCoreObject<IUserGroupDataObject>, IUserGroup
    {
        internal UserGroup(ICoreContext context, IUserGroupDataObject dataObject) : base(context, dataObject)
        {
        }

        public override long ID
        {
            get { return DataObject.usergroupnum; }
        }

        public string Name
        {
            get { return DataObject.usergroupname; }
        }

        public ICoreObjectList<IUser> GetUsers(ISession session)
        {
            throw new System.NotImplementedException();
        }

        public ICoreObjectList<IUserInfo> GetUsersInfo(ISession session)
        {
            throw new System.NotImplementedException();
        }
    }
}
