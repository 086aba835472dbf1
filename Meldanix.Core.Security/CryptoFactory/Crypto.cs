using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Core.Data;

namespace Meldanix.Core.Security.CryptoFactory
{
    /// <summary>
    /// Base of <see cref="Encryptor"/> and <see cref="Decryptor"/>: the data access of one data
    /// source, its crypto environment (configuration, allowed algorithms, key cache) and the
    /// dynamic keys of its key manager.
    /// </summary>
    public abstract class Crypto
    {
        protected Crypto(CryptoDataAccessProvider cryptoDataAccessProvider)
        {
            DataAccess = cryptoDataAccessProvider;
        }

        protected CryptoDataAccessProvider DataAccess { get; }

        /// <summary>
        /// The crypto environment of the data source, built once and cached by the data access.
        /// </summary>
        internal CryptoEnvironment Environment
        {
            get { return CryptoEnvironment.GetEnvironment(DataAccess); }
        }

        /// <summary>
        /// The dynamic key a stored key locator ("&lt;provider&gt;:&lt;identifier&gt;") names.
        /// </summary>
        internal KeyRec GetKey(string keyLocator)
        {
            return new CryptoKeyManager(Environment.KeyCache).GetKey(DataAccess, keyLocator);
        }

        /// <summary>
        /// The active dynamic key of a key type and context.
        /// </summary>
        internal KeyRec GetKey(DynamicKeyType keytype, DynamicKeyContext keycontext)
        {
            return new CryptoKeyManager(Environment.KeyCache).GetKey(DataAccess, keytype, keycontext);
        }

        /// <summary>
        /// The algorithms this library implements, by cryptographic object type.
        /// </summary>
        internal static class AlgorithmDictionary
        {
            private static readonly Dictionary<CryptoObjectType, CryptographicAlgorithm> _algorithms = new CryptographicAlgorithm[]
            {
                new PlainTextAlgorithm(),
                new HashingAlgorithm(CryptoObjectType.FIPS1402_SHA256_NoSalt, "SHA256"),
                new HashingAlgorithm(CryptoObjectType.Generic_SHA1_NoSalt, "SHA1"),
                new HashingAlgorithm(CryptoObjectType.KeyCheckString_SHA1_Base64_Encoded, "SHA1"),
                new HashingAlgorithm(CryptoObjectType.KeyCheckString_SHA256_Base64_Encoded, "SHA256"),
                new Pbkdf2Algorithm(),
                new AesAlgorithm(CryptoObjectType.FIPS1402_AES_128IV_DynamicKey, false),
                new AesAlgorithm(CryptoObjectType.AES256WithDynamicKeyAndIVBinaryData, true),
            }.ToDictionary(a => a.CryptoObjectType);

            /// <summary>
            /// Throws <see cref="CryptoException"/> for a type this library does not implement.
            /// </summary>
            public static CryptographicAlgorithm GetAlgorithm(CryptoObjectType type)
            {
                CryptographicAlgorithm algorithm;
                if (!_algorithms.TryGetValue(type, out algorithm))
                {
                    throw new CryptoException(string.Format("The cryptographic algorithm '{0}' is not supported.", type), "UNABLE_TO_DETERMINE_ALGORITHM", Common.Constants.ErrorCodes.ENCRYPTION_ALGORITHM_ZERO_INTERNAL);
                }
                return algorithm;
            }

            /// <summary>
            /// The implemented algorithms an encryption suite allows; those that need a dynamic
            /// key only when dynamic key encryption is enabled. Every implemented algorithm uses
            /// FIPS-approved primitives (AES, SHA), so both suites allow the same set.
            /// </summary>
            public static IEnumerable<CryptoObjectType> GetSuiteSupportedAlgorithms(EncryptionSuite suite, bool dynamicKeyEncryptionEnabled)
            {
                return _algorithms.Values
                    .Where(a => dynamicKeyEncryptionEnabled || !a.RequiresDynamicKey)
                    .Select(a => a.CryptoObjectType);
            }
        }
    }
}
