/*
 * A list of tab and user group links with lookup by tab ID; a tab counts as authorized when any
 * link in the list has that tab ID, and FindByTabID returns the first such link or null.
 */
using System.Collections.Generic;

namespace Meldanix.Core.Healthcare
{
    public class TabXUserGroupList : List<TabXUserGroup>
    {
        #region Methods (2) 

        // Public Methods (2) 

        public bool IsAuthorizedTab(long tabID)
        {
            return FindByTabID(tabID) != null;
        }

        public TabXUserGroup FindByTabID(long tabID)
        {
            return Find(delegate(TabXUserGroup tabXUserGroup)
            {
                return tabXUserGroup.TabID == tabID;
            }
            );
        }

        #endregion Methods 
    }
}
