/*
 * Syncs one user as configuration: the query's id loads the user, and no disconnected user object
 * is built. The configuration dependencies clear that user's group links and then resend every
 * group with a link.
 */
using System.Collections.Generic;
using Meldanix.Disconnected.Core;
using Meldanix.Disconnected.Core.Sync;
using Meldanix.Disconnected.Core.Sync.Actions;
using Meldanix.Types;

namespace Meldanix.Core.Briefcase.Sync.SyncTypeProcessors
{
    sealed class UserSyncTypeProcessor : AbstractSyncTypeProcessor<User, UserInfoDataObject>
    {
        public UserSyncTypeProcessor()
            : base(Meldanix.Disconnected.Core.Sync.WrappedObjectType.User)
        {
        }

        public override bool ShouldBeCached
        {
            get { return true; }
        }


        protected override IEnumerable<User> InnerExecuteQuery(SyncQuery query)
        {
            // Exactly one user is produced, read by the query id from the session's data source.
            yield return User.FromID(Session.DataSourceName, query.Id);
        }

        protected override UserInfoDataObject InnerBuildDisconnectedObject(SyncQuery query, User user)
        {
            return null;
        }

        protected override IEnumerable<object> GetImmediateConfigurationDependencies(SyncQuery query, User user)
        {
            // The clear action comes first, ahead of every group and link; each group is then sent
            // immediately followed by its link to this user.
            yield return new ClearUserGroupAssociationsAction() { UserID = user.ID };
            UserGroupList groups = user.GetUserGroups();
            foreach (Meldanix.Core.UserGroup userGroup in groups)
            {
                var disconnectedGroup = new Meldanix.Disconnected.Core.UserGroup() { LocalID = userGroup.ID };
                ((DisconnectedObject)disconnectedGroup).Name = userGroup.Name;
                yield return disconnectedGroup;
                yield return new UserInfoUserGroup() { UserGroupID = userGroup.ID, UserID = user.ID };
            }
        }
    }
}
