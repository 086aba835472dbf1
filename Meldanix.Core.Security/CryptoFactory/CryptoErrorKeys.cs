namespace Meldanix.Core.Security.CryptoFactory
{
    /// <summary>
    /// String error codes of <see cref="CryptoException"/>, the same wire codes as
    /// <c>Meldanix.Types.ErrorCodes</c>.
    /// </summary>
    internal static class CryptoErrorKeys
    {
        public const string UNABLE_TO_OBTAIN_CRYPTO_OBJECT = Meldanix.Types.ErrorCodes.CryptoObjectException;
    }
}
