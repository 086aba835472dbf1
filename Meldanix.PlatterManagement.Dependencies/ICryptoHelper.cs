/*
 * Encrypt and Decrypt convert between plain strings and CryptoPropertiesPM.
 */
namespace Meldanix.PlatterManagement.Dependencies
{
    public interface ICryptoHelper
    {
        string Decrypt(CryptoPropertiesPM properties);

        CryptoPropertiesPM Encrypt(string plainText);
    }
}
