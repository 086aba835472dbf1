/*
 * A list of reading-group user records with four lookups. Each lookup matches user ID and reading
 * group ID and returns the first record whose status passes its filter, or null.
 */
using Meldanix.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
    public class UserList : DataObjectList<User>
    {
        #region Methods
        /// <summary>
        /// Matches only Active records.
        /// </summary>
        public User Find(long userID, long readingGroupID)
        {
            User user = null;

            foreach (User u in this)
            {
                if (u.UserID == userID && u.ReadingGroupID == readingGroupID && u.Status == User.UserStatusType.Active)
                {
                    user = u;
                    break;
                }
            }
            return user;
        }

        /// <summary>
        /// Matches only Excluded records.
        /// </summary>
        public User FindExcluded(long userID, long readingGroupID)
        {
            User user = null;

            foreach (User u in this)
            {
                if (u.UserID == userID && u.ReadingGroupID == readingGroupID && u.Status == User.UserStatusType.Excluded)
                {
                    user = u;
                    break;
                }
            }
            return user;
        }

        /// <summary>
        /// Active or Excluded. UserGroup.Deactivate uses this to pick which members to wind down.
        /// </summary>
        public User FindActiveOrExcluded(long userID, long readingGroupID)
        {
            User user = null;

            foreach (User u in this)
            {
                if (u.UserID == userID && u.ReadingGroupID == readingGroupID)
                {
                    if (u.Status == User.UserStatusType.Active || u.Status == User.UserStatusType.Excluded)
                    {
                        user = u;
                        break;
                    }
                }
            }
            return user;
        }

        public User FindAvailableUsers(long userID, long readingGroupID)
        {
            User user = null;

            foreach (User u in this)
            {
                if (u.UserID == userID && u.ReadingGroupID == readingGroupID)
                {
                    // Active, or Excluded while still flagged as manually added. An excluded user
                    // added only through groups is not returned.
                    if (u.Status == User.UserStatusType.Active || (u.Status == User.UserStatusType.Excluded && u.IsManuallyAdded))
                    {
                        user = u;
                        break;
                    }
                }
            }
            return user;
        }
        #endregion

    }

}
