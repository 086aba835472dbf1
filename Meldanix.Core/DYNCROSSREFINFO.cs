using Meldanix.Drawing;

namespace Meldanix.Core
{
    /// <summary>
    /// A cross-reference hit test handed through statement rendering: the point looked at and the
    /// text found under it. <see cref="Zero"/> stands for "no hit test".
    /// </summary>
    public class DYNCROSSREFINFO
    {
        /// <summary>
        /// The instance passed when no cross-reference is looked for.
        /// </summary>
        public static DYNCROSSREFINFO Zero = new DYNCROSSREFINFO();

        public string CrossReferenceText { get; set; }

        public POINT Point { get; set; }

        public bool IsEmpty()
        {
            return ReferenceEquals(this, Zero);
        }
    }
}
