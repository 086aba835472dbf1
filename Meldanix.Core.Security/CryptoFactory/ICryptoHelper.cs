namespace Meldanix.Core.Security.CryptoFactory
{
    /// <summary>
    /// Decrypts values of one crypto context; <see cref="CryptoHelper"/> is the implementation.
    /// </summary>
    public interface ICryptoHelper
    {
        string Decrypt(CryptoProperties properties);
    }
}
