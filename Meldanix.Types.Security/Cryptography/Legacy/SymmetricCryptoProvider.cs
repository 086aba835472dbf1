using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Meldanix.Types.Security.Cryptography.Legacy
{
	/// <summary>
	/// Decrypts Base64 text with a symmetric key. RC4 is a stream cipher, so the cipher mode and
	/// the initialization vector do not change its output.
	/// </summary>
	internal sealed class SymmetricCryptoProvider : IDisposable
	{
		private byte[] _key;
		private readonly CryptoAlgorithm _algorithm;

		private readonly SymmetricAlgorithm _symmetricAlgorithm;

		internal SymmetricCryptoProvider(Key key, CryptoAlgorithm algorithm)
		{
			_key = key.Bytes;
			_algorithm = algorithm;
		}

		/// <summary>
		/// A provider that runs the given block cipher in its own mode and padding (the disconnected
		/// client's local store uses AES in CBC with PKCS7 padding).
		/// </summary>
		internal SymmetricCryptoProvider(Key key, SymmetricAlgorithm algorithm)
		{
			_key = key.Bytes;
			_symmetricAlgorithm = algorithm;
		}

		internal CipherMode Cipher { get; set; }

		internal Encoding Encoding { get; set; } = Encoding.UTF8;

		/// <summary>
		/// Encrypts the text (in <see cref="Encoding"/>) with the block cipher given to the
		/// constructor and returns it as Base64.
		/// </summary>
		internal string Encrypt(string plainText, byte[] iv)
		{
			if (_key == null)
			{
				throw new ObjectDisposedException(nameof(SymmetricCryptoProvider));
			}
			if (_symmetricAlgorithm == null)
			{
				throw new NotSupportedException(_algorithm.ToString());
			}
			byte[] plain = Encoding.GetBytes(plainText);
			using (ICryptoTransform encryptor = _symmetricAlgorithm.CreateEncryptor(_key, iv))
			{
				return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
			}
		}

		/// <summary>A stream that encrypts what is written to it into the given stream.</summary>
		internal Stream WrapStreamForEncryption(Stream stream, byte[] iv)
		{
			if (_key == null)
			{
				throw new ObjectDisposedException(nameof(SymmetricCryptoProvider));
			}
			if (_symmetricAlgorithm == null)
			{
				throw new NotSupportedException(_algorithm.ToString());
			}
			return new CryptoStream(stream, _symmetricAlgorithm.CreateEncryptor(_key, iv), CryptoStreamMode.Write);
		}

		/// <summary>A stream that reads the given stream decrypted.</summary>
		internal Stream WrapStreamForDecryption(Stream stream, byte[] iv)
		{
			if (_key == null)
			{
				throw new ObjectDisposedException(nameof(SymmetricCryptoProvider));
			}
			if (_symmetricAlgorithm == null)
			{
				throw new NotSupportedException(_algorithm.ToString());
			}
			return new CryptoStream(stream, _symmetricAlgorithm.CreateDecryptor(_key, iv), CryptoStreamMode.Read);
		}

		internal string Decrypt(string cipherText, byte[] iv)
		{
			if (_key == null)
			{
				throw new ObjectDisposedException(nameof(SymmetricCryptoProvider));
			}
			if (_symmetricAlgorithm != null)
			{
				byte[] cipher = Convert.FromBase64String(cipherText);
				using (ICryptoTransform decryptor = _symmetricAlgorithm.CreateDecryptor(_key, iv))
				{
					return Encoding.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
				}
			}
			if (_algorithm != CryptoAlgorithm.RC4)
			{
				throw new NotSupportedException(_algorithm.ToString());
			}
			return Encoding.GetString(rc4(_key, Convert.FromBase64String(cipherText)));
		}

		/// <summary>
		/// Decrypts bytes: RC4, or AES-256 in the <see cref="Cipher"/> mode with the given
		/// initialization vector (zeros when it is empty) and no padding.
		/// </summary>
		internal byte[] Decrypt(byte[] cipherBytes, byte[] iv)
		{
			if (_key == null)
			{
				throw new ObjectDisposedException(nameof(SymmetricCryptoProvider));
			}
			if (_algorithm == CryptoAlgorithm.RC4)
			{
				return rc4(_key, cipherBytes);
			}
			if (_algorithm != CryptoAlgorithm.AES256)
			{
				throw new NotSupportedException(_algorithm.ToString());
			}
			using (Aes aes = Aes.Create())
			{
				aes.Mode = Cipher;
				aes.Padding = PaddingMode.None;
				aes.FeedbackSize = 8;
				aes.Key = _key;
				aes.IV = iv.Length == 0 ? new byte[aes.BlockSize / 8] : iv;
				// In a feedback mode each plain byte depends only on the cipher bytes before it, so
				// the input is padded to whole blocks and the output cut back to the input length.
				int blockSize = aes.BlockSize / 8;
				byte[] padded = new byte[(cipherBytes.Length + blockSize - 1) / blockSize * blockSize];
				Array.Copy(cipherBytes, padded, cipherBytes.Length);
				using (ICryptoTransform decryptor = aes.CreateDecryptor())
				{
					byte[] plain = decryptor.TransformFinalBlock(padded, 0, padded.Length);
					Array.Resize(ref plain, cipherBytes.Length);
					return plain;
				}
			}
		}

		public void Dispose()
		{
			_key = null;
			_symmetricAlgorithm?.Dispose();
		}

		private static byte[] rc4(byte[] key, byte[] data)
		{
			byte[] s = new byte[256];
			for (int i = 0; i < 256; i++)
			{
				s[i] = (byte)i;
			}
			for (int i = 0, j = 0; i < 256; i++)
			{
				j = (j + s[i] + key[i % key.Length]) & 0xFF;
				byte t = s[i]; s[i] = s[j]; s[j] = t;
			}
			byte[] output = new byte[data.Length];
			for (int n = 0, i = 0, j = 0; n < data.Length; n++)
			{
				i = (i + 1) & 0xFF;
				j = (j + s[i]) & 0xFF;
				byte t = s[i]; s[i] = s[j]; s[j] = t;
				output[n] = (byte)(data[n] ^ s[(s[i] + s[j]) & 0xFF]);
			}
			return output;
		}
	}
}
