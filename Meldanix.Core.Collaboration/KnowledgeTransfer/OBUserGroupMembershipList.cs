/*
 * Typed list container for OBUserGroupMembership items, each pairing a user number with a user
 * group number.
 */
using Meldanix.Data.Legacy;
using Meldanix.Types;
using FenteLor;

namespace Meldanix.Core.Collaboration.KnowledgeTransfer
{
    ///<summary> 
    /// A list of OBUserGroupMembership 
    /// </summary>
    public class OBUserGroupMembershipList : DataObjectList<OBUserGroupMembership>
    {
        public OBUserGroupMembershipList()
        {
        }
    }
}
