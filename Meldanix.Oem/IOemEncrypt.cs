/*
 * Encrypts passwords and user codes in four variants and decrypts strings; being IDisposable,
 * instances need disposing.
 */
namespace Meldanix.Oem
{
    public interface IOemEncrypt : System.IDisposable
    {
        string EncryptPassword(string password);
        string EncryptUserCode(string number);
        string EncryptAccessPassword(string accessPassword);
        string EncryptAccessUserCode(string accessUserCode);
        string Decrypt(string stringToDecrypt, bool isAsciiEncoded);
    }
}
