/*
 * Carries one encrypted value, with its string and numeric entropy and an optional algorithm ID,
 * between CryptoHelper's Encrypt, Decrypt and IsEqual.
 */
namespace Meldanix.Core.Security.CryptoFactory
{
    public class CryptoProperties
    {
        public string Entropy { get; set; } = string.Empty;
        public long NumericEntropy { get; set; }
        public string EncryptedValue { get; set; }
        public string KeyLocator { get; set; }
        public long? AlgorithmID { get; set; }
    }
}
