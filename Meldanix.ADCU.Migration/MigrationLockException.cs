/*
 * Declares an exception type that adds nothing to Exception and offers the usual empty, message,
 * and message-plus-cause constructors.
 */
using System;

namespace Meldanix.ADCU.Migration
{
    public class MigrationLockException : Exception
    {
        public MigrationLockException()
        {
        }
        public MigrationLockException(string message) : base(message)
        {
        }
        /// <summary>
        /// Keeps the causing exception as InnerException so its details stay available to callers.
        /// </summary>
        public MigrationLockException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
