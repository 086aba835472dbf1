/*
 * A list of user group links with a lookup by user group ID and reading group ID together. The
 * lookup returns the first active match, or null.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
    public class UserGroupList : DataObjectList<UserGroup>
    {
        #region Methods
        public UserGroup Find(long userGroupID, long readingGroupID)
        {
            UserGroup group = null;

            foreach (UserGroup g in this)
            {
                // Inactive links are ignored even when both IDs match.
                if (g.UserGroupID == userGroupID && g.ReadingGroupID == readingGroupID && g.Status == UserGroup.UserGroupStatusType.Active)
                {
                    group = g;
                    break;
                }
            }
            return group;
        }
        #endregion
    }
}
