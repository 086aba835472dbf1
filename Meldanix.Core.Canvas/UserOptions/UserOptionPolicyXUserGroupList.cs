using Meldanix.Core.Canvas.UserOptions;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Canvas.UserOptions
{
    /// <summary>
    /// This class encapsulates a group of <see cref="UserOptionPolicyXUserGroup"/> objects
    /// </summary>
    public class UserOptionPolicyXUserGroupList : DataObjectList<UserOptionPolicyXUserGroup>
    {
        /// <summary>
        /// Construct a list of UserOptionPolicyXUserGroup
        /// </summary>
        public UserOptionPolicyXUserGroupList()
        {
        }
    }
}
