/*
 * Key derivation methods. Its single member has the value 0.
 */
using System;

namespace Meldanix.Core.Security.CryptoFactory
{
    [CLSCompliant(false)]
    public enum DerivationType
    {
        Method1_PBKDF2_SHA256,
    }
}
