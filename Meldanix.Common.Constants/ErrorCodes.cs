using Meldanix.Common.Core;

namespace Meldanix.Common.Constants
{
    /// <summary>
    /// Numeric error codes of the cryptography library, as the core error code indexes that
    /// <c>CryptoException</c> carries.
    /// </summary>
    public static class ErrorCodes
    {
        public const MeldanixErrorCodeIndexes ENCRYPTION_ERROR_ENCRYPTION_FAILED = MeldanixErrorCodeIndexes.Crypto_CANNOT_ENCRYPT;
        public const MeldanixErrorCodeIndexes ENCRYPTION_ERROR_DECRYPTION_FAILED = MeldanixErrorCodeIndexes.Crypto_CANNOT_DECRYPT;
        public const MeldanixErrorCodeIndexes ENCRYPTION_ERROR_DETERMINE_EQUALITY_FAILED = MeldanixErrorCodeIndexes.Crypto_LIB_ERROR;
        public const MeldanixErrorCodeIndexes ENCRYPTION_ALGORITHM_ZERO = MeldanixErrorCodeIndexes.Crypto_LIB_ERROR;
        public const MeldanixErrorCodeIndexes ENCRYPTION_ALGORITHM_ZERO_INTERNAL = MeldanixErrorCodeIndexes.Crypto_LIB_ERROR;
    }
}
