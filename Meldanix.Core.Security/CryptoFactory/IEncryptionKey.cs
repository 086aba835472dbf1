/*
 * An encryption key that is set up through Initialize with data access, provider type, key type,
 * context, wrapping key type, current time and expiry days. Its raw bytes come from GetRawKey and
 * it is identified by GUID.
 */
using System;
using Meldanix.Core.Data;

namespace Meldanix.Core.Security.CryptoFactory
{
    interface IEncryptionKey
    {
        void Initialize(
            ICryptoDataAccess cryptoDataAccess, 
            KeyProviderType providertype, 
            DynamicKeyType keytype, 
            DynamicKeyContext keycontext, 
            DynamicKeyType encryptwithkeytype, 
            DateTime currentTime, 
            long expirydays);
        byte[] GetRawKey(ICryptoDataAccess cryptoDataAccess);
        string GUID { get; }
    }
}
