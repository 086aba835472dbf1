/*
 * Turns a core user group into a disconnected group carrying its id and name. When the session's
 * user belongs to that group, it also adds a membership link for that user as an instance
 * dependency.
 */
using System.Collections.Generic;
using Meldanix.Disconnected.Core;
using Meldanix.Disconnected.Core.Sync;
using Meldanix.Types;

namespace Meldanix.Core.Briefcase.Sync.SyncTypeProcessors
{
    sealed class UserGroupSyncTypeProcessor : AbstractSyncTypeProcessor<Meldanix.Core.UserGroup, Meldanix.Disconnected.Core.UserGroup>
    {
        public UserGroupSyncTypeProcessor()
            : base(Meldanix.Disconnected.Core.Sync.WrappedObjectType.UserGroup)
        {
        }

        public override bool ShouldBeCached
        {
            get { return true; }
        }

        protected override Meldanix.Disconnected.Core.UserGroup InnerBuildDisconnectedObject(SyncQuery query, Meldanix.Core.UserGroup item)
        {
            Meldanix.Disconnected.Core.UserGroup disconnectedGroup = new Meldanix.Disconnected.Core.UserGroup()
            {
                LocalID = item.ID
            };
            ((DisconnectedObject)disconnectedGroup).Name = item.Name;
            return disconnectedGroup;
        }

        protected override IEnumerable<object> GetImmediateInstanceDependencies(SyncQuery query, Meldanix.Core.UserGroup item)
        {
            // A null group yields nothing; otherwise membership is checked against the session
            // user's groups, and only a member gets a UserInfoUserGroup link.
            if (item == null)
            {
                yield break;
            }
            Meldanix.Core.UserGroup group = item;
            UserGroupList groups = Session.User.GetUserGroups();
            bool belongsToGroup = groups.Contains(item);
            if (belongsToGroup)
            {
                yield return new UserInfoUserGroup()
                {
                    UserGroupID = group.ID,
                    UserID = Session.User.ID
                };
            }
        }
    }

}
