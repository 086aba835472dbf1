namespace Meldanix.Core
{
    /// <summary>
    /// The two queue-kind bits of a lifecycle state's queue type (lcstate.queuetype) that
    /// UserDataAccessAdapter masks. No file gives their numbers, so they take bits that
    /// DatabaseFlags.QueueTypeFlags leaves free in that column.
    /// </summary>
    public static class LCManagementSettings
    {
        public const long ROLE_QUEUE = 1L << 35;
        public const long TYPE_QUEUE = 1L << 36;
    }
}
