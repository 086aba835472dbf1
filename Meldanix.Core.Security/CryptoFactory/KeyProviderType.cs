using System;

namespace Meldanix.Core.Security.CryptoFactory
{
    /// <summary>
    /// Kinds of key source for dynamic keys.
    /// </summary>
    [CLSCompliant(false)]
    public enum KeyProviderType
    {
        None = 0,
        CertDerivedMaster = 1,
        CertDerivedKEK = 2,
        CertDerivedDEK = 3,
        /// <summary>
        /// Generated KEK (from dynamickeys row)
        /// </summary>
        GeneratedKEK = 4,
        /// <summary>
        /// Generated DEK, from a KEK which holds the DEK encrypted in BinaryData1
        /// </summary>
        GeneratedDEK = 5,
        SelfContainedKEK = 6,
    }
}
