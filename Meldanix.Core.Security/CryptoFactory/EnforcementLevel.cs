/*
 * Enforcement levels None, Warning and Error, valued 0, 1 and 2.
 */
using System;

namespace Meldanix.Core.Security.CryptoFactory
{
    [CLSCompliant(false)]
    public enum EnforcementLevel
    {
        None = 0,
        Warning = 1,
        /// <summary>
        /// Default
        /// </summary>
        Error = 2,
    }
}
