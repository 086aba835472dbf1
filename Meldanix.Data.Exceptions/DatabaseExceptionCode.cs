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
        TimeoutExpired  = 16,

        // The names the provider exceptions map their native error numbers by, each the code of
        // that number: SQL Server 1205 deadlock, 2601 duplicate key in a unique index, 2627
        // unique constraint, -2 timeout; Oracle ORA-00060 deadlock, ORA-00001 unique constraint,
        // 12170 connect timeout.
        TransactionDeadlocked             = Deadlock,
        TransientException                = Deadlock,
        TimeoutError                      = Deadlock,
        UniqueKeyConstraintViolation      = UniqueIndex,
        StoredObjectAlreadyExists         = UniqueIndex,
        ForeignKeyConstraintViolation     = UniqueConstraint,
        UniqueConstraintViolation         = UniqueConstraint,
        NonforeignKeyConstraintViolation  = DuplicateKey,
        DataReferentialIntegrityViolation = DuplicateKey,
        ReadOnlyDatabase                  = TimeoutExpired,
        TableMissing                      = TimeoutExpired,
        DeadLockVictim = 32,
        Integrity = 64,
        RecordExists = 128,
        Timeout = 256,
        // A row refused by a unique constraint or a unique index.
        UniqueConstraintViolated = UniqueConstraint | UniqueIndex,
    }
}
