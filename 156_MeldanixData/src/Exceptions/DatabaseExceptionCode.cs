namespace Meldanix.Data.Exceptions {
    using System;

    /// <summary>
    /// Exception code defines for the database exceptions
    /// </summary>
    [Flags]
    public enum DatabaseExceptionCode {
        /// <summary>
        /// These are bit flags, so one error can carry several codes, for example 2 | 8 = 10.
        /// </summary>
        Deadlock        = 1,
        DuplicateKey    = 2,
        UniqueConstraint= 4,
        UniqueIndex     = 8,
        TimeoutExpired  = 16
    }
}
