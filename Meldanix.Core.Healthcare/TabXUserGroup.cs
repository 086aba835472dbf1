/*
 * Wraps one tabxusergroup row and exposes its tab number and user group number. A static call
 * fetches the rows for a user ID through TabXUserGroupDataAccess on the session's data source.
 */
#region Using Directives

using Meldanix.Core.Healthcare.Data;
using FenteLor;

#endregion Using Directives

namespace Meldanix.Core.Healthcare
{
    public class TabXUserGroup
    {
        #region Fields (1) 

        private tabxusergroup _tabxusergroup = new tabxusergroup();

        #endregion Fields 

        #region Constructors (1) 

        public TabXUserGroup(tabxusergroup tabxusergroup)
        {
            _tabxusergroup = tabxusergroup;
        }

        #endregion Constructors 

        #region Properties (2) 

        public long TabID
        {
            get
            {
                return _tabxusergroup.tabnum;
            }
        }

        public long UserGroupID
        {
            get
            {
                return _tabxusergroup.usergroupnum;
            }
        }

        #endregion Properties 

        #region Methods (1) 

        // Public Methods (1) 

        public static TabXUserGroupList GetTabXUserGroups(Session session, long userID)
        {
            // The userID argument is used rather than session.User.ID, so the rows returned belong
            // to whichever user is passed.
            return new TabXUserGroupDataAccess(session.DataSourceName).GetTabXUserGroups(userID);
        }

        #endregion Methods 
    }
}
