/*
 * Reads encryption configuration and keys: the crypto config table, key provider config by key
 * type or by provider, and generated or certificate-derived keys. Every provider and key lookup
 * takes an isolationID. Active keys are found by provider, key type and context; specific keys are
 * found by provider, key type and key GUID string.
 */
using Meldanix.Core.Security.CryptoFactory;

namespace Meldanix.Core.Data
{
    public interface ICryptoDataAccess
    {
        string Name { get; }

        bool Supports64BitNumericEntropy { get; }

        CryptoConfig GetCryptConfigTable();

        KeyProviderConfig GetKeyProviderConfigForKeyType(DynamicKeyType keytype, long isolationID);

        KeyProviderConfig GetKeyProviderConfigForProviderID(KeyProviderType providerID, long isolationID);

        EncryptionKeyEntity GetActiveGeneratedKey(KeyProviderType providerID, DynamicKeyType keytype,
            DynamicKeyContext keycontext, long isolationID);

        CertDerivedKeyEntity GetActiveCertDerivedKey(KeyProviderType providerID, DynamicKeyType keytype,
            DynamicKeyContext keycontext, long isolationID);

        EncryptionKeyEntity GetSpecificGeneratedKey(KeyProviderType providerID, DynamicKeyType keytype, string keyguid,
            long isolationID);

        CertDerivedKeyEntity GetSpecificCertDerivedKey(KeyProviderType providerID, DynamicKeyType keytype,
            string keyguid, long isolationID);

        CryptoEnvironment GetEnvironment();
    }
}
