/*
 * Carries the outcome of a config lock attempt: whether it was obtained, the holder and the lock
 * time.
 */
using System;

namespace Meldanix.Core.ReportServices
{
    public class ConfigLockStatus
    {
        public UserInfo UserWithLock { get; set; }
        public DateTime LockTime { get; set; }
        public bool LockObtained { get; set; }
    }
}
