using Meldanix.Data.Legacy;
namespace Meldanix.Core.Canvas.UserOptions
{
    /// <summary>
    /// This class represents a group of <see cref="PolicyUserOption"/> objects
    /// </summary>
    public class PolicyUserOptionList : DataObjectList<PolicyUserOption>
    {
        /// <summary>
        /// Construct an instance
        /// </summary>
        public PolicyUserOptionList()
        {
        }
    }
}
