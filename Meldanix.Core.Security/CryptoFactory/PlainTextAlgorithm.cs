/*
 * Stores a value without changing it.
 */
namespace Meldanix.Core.Security.CryptoFactory
{
    /// <summary>
    /// <see cref="CryptoObjectType.PlainText"/>: the value is stored as given.
    /// </summary>
    internal class PlainTextAlgorithm : CryptographicAlgorithm
    {
        public override CryptoObjectType CryptoObjectType
        {
            get { return CryptoObjectType.PlainText; }
        }

        /// <summary>
        /// The key and entropy are ignored, and a null value stays null.
        /// </summary>
        public override string Encrypt(string value, byte[] dynamicKey, byte[] entropy)
        {
            return value;
        }

        /// <summary>
        /// Returns its input unchanged, so decrypting an encrypted value gives back the original
        /// value.
        /// </summary>
        public override string Decrypt(string encryptedValue, byte[] dynamicKey, byte[] entropy)
        {
            return encryptedValue;
        }
    }
}
