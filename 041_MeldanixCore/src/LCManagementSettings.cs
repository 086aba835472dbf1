namespace Meldanix.Core
{
    /// <summary>
    /// The queue-kind bits of a lifecycle state's queue type (lcstate.queuetype): a role queue
    /// takes its users from roles, a type queue from its type. They sit above the bits that
    /// DatabaseFlags.QueueTypeFlags already gives that column.
    /// </summary>
    public static class LCManagementSettings
    {
        public const long ROLE_QUEUE = 1L << 35;
        public const long TYPE_QUEUE = 1L << 36;
    }
}
