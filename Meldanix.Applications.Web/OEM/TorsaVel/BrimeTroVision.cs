using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using MeldanixWebUtility = Meldanix.Applications.Web.Utilities;
using Meldanix.Security.Cryptography;
using Meldanix.Types;

namespace Meldanix.Applications.Web.OEM.TorsaVel
{
	/// <summary>
	/// Symmetric AES encryption and decryption helper.
	/// </summary>
	public class BrimeTroVision
	{
		byte[] initVec;
		byte[] encKey;
		// paraPhrase required if creating a new key has to be created.
		string PassPhrase;
		bool mbKeyIsSet = false;
		string mksKeyNotSetException = "Crypto passphrase is not set.";

		#region mode
		/// <summary>
		/// Allows cryptoService to be created as either encryptor or decryptor.
		/// </summary>
		public enum TransformMode { Encryptor = 1, Decryptor = 2 };
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		public BrimeTroVision(){}

        /// <summary>
        /// creates a new object with a passphrase to be used in generating the key; Zero parameter constuctor still valid
        /// </summary>
        /// <param name="passphrase">Required to generate key</param>
        public BrimeTroVision(string passphrase)
        {
            SetPassPhrase(passphrase);
        }

		/// <summary>
		/// Constructor.
		/// </summary>
		public BrimeTroVision(byte[] bIV, byte[] bKey)
		{
			IV = bIV;
			Key = bKey;
		}

		/// <summary>
		/// Constructor that accepts string representations of the supporting key and initialization vector.
		/// </summary>
		/// <param name="sIV">Initialization Vector, string</param>
		/// <param name="sKey">Cyphering Key, string</param>
		public BrimeTroVision(string sIV, string sKey)
		{
			IV = this.EncodeAsBytes(sIV);
			Key = this.EncodeAsBytes(sKey);
		}
		#endregion

		#region cryptoService
		/// <summary>
		/// Provides the Encryptor object.
		/// </summary>
		/// <param name="mode">Determines what type of crypto service is being used.</param>
		/// <returns>T:ICryptoTransform</returns>
		internal ICryptoTransform GetCryptoServiceProvider(TransformMode mode)
		{
			ICryptoTransform rv = null;

			using (AesCng myCrypto = new AesCng())
			{
				myCrypto.Mode = CipherMode.CBC;
				myCrypto.Padding = PaddingMode.PKCS7;
				myCrypto.BlockSize = 128;
				myCrypto.KeySize = 256;


				// If empty key or iv
				if (!mbKeyIsSet)
					throw new CryptographicException("Symmetric Key or Vector were not provided.");

				myCrypto.Key = encKey;

				if (initVec != null)
					myCrypto.IV = initVec;
				// if IV was not set, initialize to all 0's
				else
					myCrypto.IV = new byte[16];

				if (mode == TransformMode.Encryptor)
                {
					rv = myCrypto.CreateEncryptor();
                }
				else
                {
					rv = myCrypto.CreateDecryptor();
                }
			}

			return rv;
		}
		#endregion

		#region key generation
		#region private key
		/// <summary>
		/// Generates the private cipher key.
		/// </summary>
		public void GenerateKey()
		{
			using (AesCng myCrypto = new AesCng())
			{
				myCrypto.GenerateKey();
				encKey = myCrypto.Key;
				mbKeyIsSet = true;
			}
		}
		#endregion

		#region IV
		/// <summary>
		/// Randomly generates a initialization vector.
		/// </summary>
		public void GenerateIV()
		{
			using (AesCng myCrypto = new AesCng())
			{
				myCrypto.GenerateIV();
				initVec = myCrypto.IV;
			}
		}
		#endregion

        #region setting key
        /// <summary>
        /// Sets the password phase
        /// </summary>
        /// <param name="pass">Pass phrase</param>
        public void SetPassPhrase(string pass)
        {
            PassPhrase = pass.Trim();

            if (PassPhrase == null || PassPhrase == "")
            {
                mbKeyIsSet = false;
                throw new Exception(mksKeyNotSetException);
            }

            using (HashAlgorithm hashProvider = HashProviderFactory.GetHashProvider(HashProviderAlgorithm.Md5))
            {
                encKey = hashProvider.ComputeHash(this.EncodeAsBytes(PassPhrase));
                string TempVec = Convert.ToBase64String(encKey);
                initVec = this.EncodeAsBytes(TempVec.Remove(0, TempVec.Length - 16));
                mbKeyIsSet = true;
            }
        }
        #endregion
        #endregion

        #region encryption methods
        #region byte
        /// <summary>
        /// Performs symmetric encryption on a byte array containing
        /// unencrypted data.
        /// </summary>
        /// <param name="bytesData">T:byte[]</param>
        /// <returns>T:byte[]</returns>
        public byte[] Encrypt(byte[] bytesData)
        {
            ICryptoTransform cryptor = this.GetCryptoServiceProvider(TransformMode.Encryptor);
            using(MemoryStream memStream = new MemoryStream())
            {
                CryptoStream cryptStream =
                    new CryptoStream(memStream, cryptor, CryptoStreamMode.Write);

                using(cryptStream)
                {
                    try
                    {
                        cryptStream.Write(bytesData, 0, bytesData.Length);
                    }
                    catch (Exception e)
                    {
                        throw new Exception( "Error while writing encrypted data to the stream: \n" + e.Message);
                    }
                    cryptStream.FlushFinalBlock();
                    return memStream.ToArray();
                }
            }
        }

        /// <summary>
        /// Performs symmetric encryption of a string containing
        /// unencrypted data.
        /// </summary>
        /// <param name="plainText">Unencrypted string.</param>
        /// <returns>Encrypted data as Base64-encoded string.</returns>
        public string EncryptString(string plainText)
        {
            try
            {
                byte[] bytes = this.EncodeAsBytes(plainText);
                bytes = this.Encrypt(bytes);
                return Convert.ToBase64String(bytes);

            }
            catch (Exception e)
            {
                throw new Exception( "Error while writing encrypted data to the stream: \n" + e.Message);
            }
        }
        #endregion
        #endregion

        #region decryption methods
        #region byte
        /// <summary>
        /// Performs symmetric decryption on a byte array that contains encrypted data.
        /// </summary>
        /// <param name="bytesData">T:byte[]</param>
        /// <returns>T:byte[]</returns>
        public byte[] Decrypt(byte[] bytesData)
        {
            using(MemoryStream memStream = new MemoryStream())
            {
                using(ICryptoTransform decryptor = this.GetCryptoServiceProvider(TransformMode.Decryptor))
                {
                    using(CryptoStream cryptStream = new CryptoStream(memStream, decryptor, CryptoStreamMode.Write))
                    {
                        try
                        {
                            cryptStream.Write(bytesData, 0, bytesData.Length);
                        }
                        catch (Exception e)
                        {
                            throw new Exception( "Error while writing encrypted data to the stream: \n" + e.Message);
                        }
                        cryptStream.FlushFinalBlock();
                        return memStream.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Decrypts string created with BrimeTroVision Encryption process.
        /// </summary>
        /// <param name="encryptedData"></param>
        /// <param name="sharedSecret"></param>
        /// <returns></returns>
        public string DecryptAES256With16ByteIV(string encryptedData, string sharedSecret)
        {
            string returnData = null;
            string initialVector = encryptedData.Substring(0, 24);
            string cipherText = encryptedData.Remove(0, 24);
            if (StringUtils.IsNotNullOrEmpty(sharedSecret))
            {
                this.Key = Convert.FromBase64String(sharedSecret);

                this.IV = Convert.FromBase64String(initialVector);
                returnData = this.DecryptString(cipherText);
            }

            return returnData;
        }

        #endregion
        #endregion

        #region decryption methods
        /// <summary>
        /// Performs symmetric decryption of a string containing
        /// encrypted data.
        /// </summary>
        /// <param name="cipherData">Encrypted data as Base64-encoded string.</param>
        /// <returns>Decrypted string.</returns>
        public string DecryptString(string cipherData)
        {
            try
            {
                byte[] bytes = Convert.FromBase64String(cipherData);
                bytes = this.Decrypt(bytes);
                return EncodeAsString(bytes);
            }
            catch(Exception e)
            {
                throw new Exception("Error while writing decrypted data to the stream: \n" + e.Message);
            }
        }
        #endregion

        #region Encoding methods
        /// <summary>
        /// Encodes a plain-text string as a byte array.
        /// </summary>
        /// <param name="phrase">String to be converted to a byte array.</param>
        public byte[] EncodeAsBytes(string phrase)
        {
            return Encoding.ASCII.GetBytes(phrase);
        }

        /// <summary>
        /// Decodes a string from a byte array
        /// </summary>
        /// <param name="byteArray">Byte Array</param>
        public string EncodeAsString (byte[] byteArray)
        {
             return Encoding.ASCII.GetString(byteArray);
        }

        #endregion

        #region hash methods
        /// <summary>
        /// Generates a Hash key from a string
        /// </summary>
        /// <param name="InputValue">A string that a Hash key should be generated from </param>
        /// <returns>The generated MD5 Hash key</returns>
        public string GetHashString(string InputValue)
        {
            try
            {
                byte[] converted = this.EncodeAsBytes(InputValue);
                using (HashAlgorithm hashProvider = HashProviderFactory.GetHashProvider(HashProviderAlgorithm.Md5))
                {
                    hashProvider.ComputeHash(converted);
                    return Convert.ToBase64String(hashProvider.Hash);
                }
            }
            catch (Exception e)
            {
                throw new Exception("GetHashString Error: " + e.ToString());
            }
        }

        /// <summary>
        /// Generates a Hash key from a string
        /// </summary>
        /// <param name="InputValue">A string that a Hash key should be generated from </param>
        /// <returns>The generated MD5 Hash key bytes</returns>
        public byte[] GetHashBytes(string InputValue)
        {
            try
            {
                byte[] converted = this.EncodeAsBytes(InputValue);
                using (HashAlgorithm hashProvider = HashProviderFactory.GetHashProvider(HashProviderAlgorithm.Md5))
                {
                    hashProvider.ComputeHash(converted);
                    return hashProvider.Hash;
                }
            }
            catch (Exception e)
            {
                throw new Exception("GetHashString Error: " + e.ToString());
            }
        }
        #endregion

        #region access methods
        /// <summary>
        /// Sets and returns the initialization vector (IV) that
        /// the cryptographic algorithm uses.
        /// </summary>
        /// <returns>Byte Array</returns>
        public byte[] IV
        {
            get { return initVec; }
            set
            {
                if (value.Length == 16)
                {
                    initVec = value;
                    mbKeyIsSet = true;
                }
                else
                {
                    mbKeyIsSet = false;
                    throw new Exception("Initialization Vector is the wrong length, it should be 16 bytes");
                }
            }
        }

        /// <summary>
        /// Sets and returns the symmetric key that the
        /// cryptographic algorithm uses.
        /// </summary>
        /// <returns>Byte Array</returns>
        public byte[] Key
        {
            get { return encKey; }
            set
            {
                if (value.Length == 32)
                {
                    encKey = value;
                    mbKeyIsSet = true;
                }
                else
                {
                    mbKeyIsSet = false;
                    throw new Exception("Key is the wrong length, it should be 32 bytes");
                }
            }
        }

        /// <summary>
        /// Sets and returns the initialization vector (IV) that
        /// the cryptographic algorithm uses.
        /// </summary>
        /// <returns>Byte Array</returns>
        public string IV_Base64
        {
            get { return Convert.ToBase64String(this.IV); }
            set { this.IV = Convert.FromBase64String(value); }
        }
        #endregion
	}
}
