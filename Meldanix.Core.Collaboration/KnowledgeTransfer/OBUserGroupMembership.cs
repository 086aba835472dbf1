using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
    ///<summary>
    ///Represents a relationship between an OnBase User and and OnBase UserGroup
    /// </summary>
    public class OBUserGroupMembership : DataObjectContainer<userxusergroup>
    {
        /// <summary>
        /// Both ids start at 0; the properties are read-only, so values come only from the
        /// underlying data object.
        /// </summary>
        public OBUserGroupMembership()
        {
            // 0 marks an unset user until a row is loaded.
            dataObject.usernum = 0;
            dataObject.usergroupnum = 0;
        }

        ///<summary>
        /// OnBase User ID
        ///</summary>
        public long UserID { get { return dataObject.usernum; } }

        ///<summary>
        /// OnBase User Group ID
        ///</summary>
        public long UserGroupID { get { return dataObject.usergroupnum; } }
    }
}
