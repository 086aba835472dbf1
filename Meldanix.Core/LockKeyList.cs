using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    /// <summary>
    /// <para> A list of <see cref="Meldanix.Core.LockKey">LockKey</see> objects </para>
    /// </summary>
    public class LockKeyList : DataObjectList<LockKey>
    {
        /// <summary>
        /// Holds LockKey rows loaded through the data layer.
        /// </summary>
        public LockKeyList() : base() { }
    }
}
