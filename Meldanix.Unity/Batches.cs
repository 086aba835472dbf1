namespace Meldanix.Unity
{
    /// <summary>
    /// Represents the internal result/status of attempting to obtain a lock on a <see cref="Batch"/>.
    /// </summary>
    internal enum BatchLockStatusInternal
    {
        /// <summary>
        /// No lock is logged for the batch.
        /// </summary>
        NoLockInPlace,

        /// <summary>
        /// The batch is logged as being locked by the same user, but a different application client session.
        /// </summary>
        LockedBySameUserDifferentSession,

        /// <summary>
        /// The batch is logged as being locked by the same user and the same application client session.
        /// </summary>
        LockedBySameUserSameSession,

        /// <summary>
        /// The batch is logged as being locked by another user.
        /// </summary>
        LockedByDifferentUser,

        /// <summary>
        /// The batch has successfully been locked.
        /// </summary>
        LockObtained,

        /// <summary>
        /// An error occurred while attempting to obtain the batch lock.
        /// </summary>
        LockFailed,

        /// <summary>
        /// The batch has successfully been unlocked.
        /// </summary>
        LockReleased,
    }

    /// <summary>
	/// Describes the method for a batch transition.
	/// </summary>
    internal enum BatchTransitionMethod
    {
		/// <summary>
		/// Batch transition method has not been specified.
		/// </summary>
        Default,

		/// <summary>
		/// The batch is to be transitioned manually.
		/// </summary>
        Manual,
    }
}
