// Stand-in for Security.Cryptography (not served by any registry here).
using System.Security.Cryptography;

namespace Security.Cryptography
{
    /// <summary>
    /// AES with the modes CNG offers (CBC, ECB and CFB among them). The transforms come from
    /// <see cref="RijndaelManaged"/> with a 128-bit block, which is AES and, unlike the
    /// framework's AesManaged, also runs CFB.
    /// </summary>
    public sealed class AesCng : Aes
    {
        public override ICryptoTransform CreateDecryptor(byte[] rgbKey, byte[] rgbIV)
        {
            using (RijndaelManaged algorithm = CreateAlgorithm())
            {
                return algorithm.CreateDecryptor(rgbKey, rgbIV);
            }
        }

        public override ICryptoTransform CreateEncryptor(byte[] rgbKey, byte[] rgbIV)
        {
            using (RijndaelManaged algorithm = CreateAlgorithm())
            {
                return algorithm.CreateEncryptor(rgbKey, rgbIV);
            }
        }

        public override void GenerateIV()
        {
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                byte[] iv = new byte[BlockSizeValue / 8];
                rng.GetBytes(iv);
                IVValue = iv;
            }
        }

        public override void GenerateKey()
        {
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                byte[] key = new byte[KeySizeValue / 8];
                rng.GetBytes(key);
                KeyValue = key;
            }
        }

        private RijndaelManaged CreateAlgorithm()
        {
            return new RijndaelManaged
            {
                BlockSize = 128,
                Mode = Mode,
                Padding = Padding,
                FeedbackSize = FeedbackSize
            };
        }
    }
}
