/*
 * Wraps a folioxusergroup data row, passing the folio number, user group number and flags straight
 * through to the row's fields; flags are stored as a long and cast to an enum that names only
 * None.
 */
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Briefcase.Folios
{
    class FolioUserGroup : DataObjectContainer<folioxusergroup>
    {
        public long FolioID
        {
            get { return dataObject.folionum; }
            set { dataObject.folionum = value; }
        }

        public long UserGroupID
        {
            get { return dataObject.usergroupnum; }
            set { dataObject.usergroupnum = value; }
        }

        public FolioUserGroupFlags Flags
        {
            get { return (FolioUserGroupFlags)dataObject.flags; }
            set { dataObject.flags = (long)value; }
        }

        [System.Flags]
        public enum FolioUserGroupFlags : long
        {
            None = 0,
        }
    }

    class FolioUserGroupList : DataObjectList<FolioUserGroup>
    {
    }
}
