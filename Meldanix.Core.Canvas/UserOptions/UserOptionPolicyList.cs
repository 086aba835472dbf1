using Meldanix.Data.Legacy;
namespace Meldanix.Core.Canvas.UserOptions
{
    /// <summary>
    /// This class encapsulates a group of <see cref="UserOptionPolicy"/> objects
    /// </summary>
    public class UserOptionPolicyList : DataObjectList<UserOptionPolicy>
    {
        /// <summary>
        /// Construct an instance
        /// </summary>
        public UserOptionPolicyList()
        {
        }
    }
}
