using System;
using System.IO;
using System.Linq;
using Meldanix.Types;
using System.Text;
using System.Security.Cryptography;

namespace Meldanix.Applications.Web.Security {
    /// <summary>   Epic AES encryption provider.  Decrypts text using specified key size. </summary>
    /// <remarks>   NOTE: if you make the key size higher there are implications on rolling it out
    /// in IW (for example you will no longer be able to run the client) Modify with caution! </remarks>
    public static class EpicAESEncryptionProvider {
        /// <summary>   Decrypts the cipher text (encrypted with AES) using the given key, key size and IV  </summary>
        /// <exception cref="ArgumentException">    Thrown when an Argument Exception error condition
        ///                                         occurs. </exception>
        /// <param name="text">     The text (ciphertext) to decrypt with the given key. </param>
        /// <param name="key">      The key to use for encryption/decryption. </param>
        /// <param name="keySize">  Size of the key </param>
        /// <param name="iv">       The initialization vector </param>
        /// <returns>   The decrypted text matching the specified cipherText.  NOTE: This is not in a byte array
        /// so the caller is still susceptible to reading this text off the heap. </returns>
        public static string Decrypt(string text, string key, int keySize, byte[] iv)
        {
            Guard.StringIsNotNullOrEmpty( key, "key" );
            Guard.StringIsNotNullOrEmpty( text, "text" );
            Guard.VerifyArgumentNotNull( iv, "iv" );

            switch( keySize )
            {
                case 128:
                case 256:
                    if( iv.Length != 16 )
                    {
                        throw new ArgumentException( "iv is invalid" );
                    }

                    using( var rijAlg = new AesCng() )
                    {
                        rijAlg.IV = iv;
                        rijAlg.Mode = CipherMode.CBC;
                        rijAlg.Padding = PaddingMode.PKCS7;

                        rijAlg.KeySize = keySize;
                        rijAlg.Key = EpicAESEncryptionProvider.CreateHashedKey( key, keySize );


                        using( var encryptor = rijAlg.CreateDecryptor() )
                        {
                            using( var msEncrypt = new MemoryStream( Convert.FromBase64String( text ) ) )
                            {
                                using( var csEncrypt = new CryptoStream( msEncrypt, encryptor, CryptoStreamMode.Read ) ) {
                                    using( var srEncrypt = new StreamReader( csEncrypt ) ) {
                                        return srEncrypt.ReadToEnd();
                                    }
                                }
                            }
                        }
                    }

                default:
                    throw new ArgumentException( "keySize is not a valid value." );
            }
        }

        /// <summary>   Creates the key to be used for decryption.  For a 256 bit key the given base 64 key
        /// is decoded; for other sizes the key is derived from SHA-1 hashes of the key padded with the
        /// inner and outer padding bytes. </summary>
        /// <param name="key">          The key requested from the provider (base 64 at this time). </param>
        /// <param name="keySize">      Size of the key. </param>
        /// <returns>   Returns the requested key as a byte array.</returns>
        private static byte[] CreateHashedKey(string key, int keySize)
        {
            if( keySize == 256 ) {
                return Convert.FromBase64String( key );
            }

            using( var sha = new SHA1Cng() ) {
                var hashData = sha.ComputeHash( System.Text.Encoding.UTF8.GetBytes( key ) );
                const int BlockSize = 64;
                const int InnerPaddingByte = 0x36;
                const int OuterPaddingByte = 0x5c;

                //Inner Key
                var innerKeyParam = new byte[BlockSize];
                var outerKeyParam = new byte[BlockSize];
                for ( var i = 0; i < BlockSize; i++ ) {
                    innerKeyParam[i] = InnerPaddingByte;
                    outerKeyParam[i] = OuterPaddingByte;

                    if ( ( i < hashData.Length ) ) {
                        innerKeyParam[i] ^= hashData[i];
                        outerKeyParam[i] ^= hashData[i];
                    }
                }


                var arg0 = sha.ComputeHash( innerKeyParam );
                var arg1 = sha.ComputeHash( outerKeyParam );
                return arg0.Concat( arg1 ).Take( keySize / 8 ).ToArray();
            }
        }
    }
}
