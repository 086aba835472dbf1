using System;

using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow
{
    /// <summary>
    ///  Information regarding the lock status for a life cycle
    /// </summary>
    public class LifeCycleLockStatus
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LifeCycleLockStatus"/> class.
        /// </summary>
        /// <param name="userWithLock">The person with the lock.</param>
        /// <param name="lockTime">The life cycle lock time.</param>
        /// <exception cref="ArgumentNullException">If userWithLock is null.</exception>
        public LifeCycleLockStatus(IUserInfo userWithLock, DateTime lockTime)
        {
            // The lock time is taken exactly as given; no time zone conversion is done here.
            Guard.VerifyArgumentNotNull(userWithLock, "userWithLock");

            UserWithLock = userWithLock;
            LockTime = lockTime;
        }

        /// <summary>
        /// Gets the current person that has the life cycle locked.
        /// </summary>
        /// <value>
        /// The person with the life cycle locked.
        /// </value>
        public IUserInfo UserWithLock { get; private set; }
    
        /// <summary>
        /// Gets the time that the life cycle was locked.
        /// </summary>
        /// <value>
        /// The lock time.
        /// </value>
        public DateTime LockTime { get; private set; }
    }
}
