using Meldanix.Data.Legacy;
namespace Meldanix.Core.Canvas.UserOptions
{
    /// <summary>
    /// This class stores a group of <see cref="PolicyUserOptionProperty"/> objects
    /// </summary>
    public class PolicyUserOptionPropertyList : DataObjectList<PolicyUserOptionProperty>
    {
        /// <summary>
        /// Construct an instance
        /// </summary>
        public PolicyUserOptionPropertyList()
        {
        }
    }
}
