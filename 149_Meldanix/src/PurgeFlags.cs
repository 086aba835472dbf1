namespace Meldanix
{
    using System;
    
    /// <summary>
    /// Describes what is removed when a purge is performed.
    /// </summary>
    [Flags]
    public enum PurgeFlags : long
    {
        /// <summary>
        /// EverythingButLogs is 15 = Document 1 | Keywords 2 | Pages 4 | PageFiles 8, so it leaves
        /// out the TransactionLog bit 16.
        /// </summary>
        EverythingButLogs = 15L,
        /// <summary>
        /// None is 0, which is also the default of an unset field, so a purge with no flags set
        /// removes nothing.
        /// </summary>
        None = 0L,
        Document = 1L,
        Keywords = 2L,
        Pages = 4L,
        PageFiles = 8L,
        TransactionLog = 16L,
        /// <summary>
        /// SecurePurge is 40 = 32 | 8, so setting it also sets the PageFiles bit, and testing for
        /// PageFiles on a SecurePurge value is true.
        /// </summary>
        SecurePurge = 40L,
    }
}
