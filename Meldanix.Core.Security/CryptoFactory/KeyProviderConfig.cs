/*
 * Settings for one key provider, read through ICryptoDataAccess; CryptoKeyManager creates the
 * provider from KeyProviderType and initializes it with this whole object.
 */
namespace Meldanix.Core.Security.CryptoFactory
{
    public class KeyProviderConfig
    {
        public long KeyProviderNum { get; set; }
        public string KeyParams { get; set; }
        public string ProviderName { get; set; }
        public DynamicKeyType KeyType { get; set; }
        public KeyProviderType KeyProviderType { get; set; }
        public long ExpiryDays { get; set; }
        public bool IsDefault { get; set; }
    }
}
