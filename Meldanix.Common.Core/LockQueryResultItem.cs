namespace Meldanix.Common.Core
{
    /// <summary>
    /// One lock of a lock query's result: the locked item's ID and the lock type's localized
    /// display name.
    /// </summary>
    public class LockQueryResultItem
    {
        public long ItemID { get; set; }

        public string LockType { get; set; }
    }
}
