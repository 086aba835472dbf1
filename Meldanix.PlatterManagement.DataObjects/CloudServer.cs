/*
 * Wraps one cloudserver row and adds a binary GCS password that is kept as Base64 AES-CFB
 * ciphertext in the same cloudpassword column that CloudPassword exposes as a string.
 * GCSCloudPassword decrypts that column on its first read and caches the bytes; its setter updates
 * the cache and the column together. EncryptGCSPassword and DecryptGCSPassword share the static
 * key, IV, mode and padding, so the output of one is the input of the other. CloudServerList finds
 * a server by its number.
 */
using System;
using Meldanix.Data.Legacy;
using Meldanix.Common;
using FenteLor;
using System.Security.Cryptography;
using System.IO;
using Security.Cryptography;
using AesCng = Security.Cryptography.AesCng;

namespace Meldanix.PlatterManagement.DataObjects
{
	public class CloudServer : DataObjectContainer<cloudserver>
	{
		/// <summary>
		/// Both helpers use this key and the IV below, so changing either makes previously stored
		/// GCS passwords undecryptable. Sixteen bytes is a 128-bit AES key, and the IV matches the
		/// 16-byte AES block.
		/// </summary>
		private static readonly byte[] _key = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
		private static readonly byte[] _iv = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

		/// <summary>
		/// Null means the column has not yet been decrypted. Only GCSCloudPassword fills this
		/// cache; assigning CloudPassword leaves it unchanged.
		/// </summary>
		private byte[] _gcsCloudPassword = null;

		public CloudServer() { }

		public CloudServer(cloudserver obj) : base (obj) { }

		public long CloudServerNum
		{
			get
			{
				return dataObject.cloudservernum;
			}

			set
			{
				dataObject.cloudservernum = value;
			}
		}

		public string CloudServerName
		{
			get
			{
				return dataObject.cloudservername;
			}

			set
			{
				dataObject.cloudservername = value;
			}
		}

		public string CloudServerUrl
		{
			get
			{
				return dataObject.cloudserverurl;
			}

			set
			{
				dataObject.cloudserverurl = value;
			}
		}

		public StorageSystem ServerType
		{
			get
			{
				return (StorageSystem)dataObject.cloudservertype;
			}

			set
			{
				dataObject.cloudservertype = (long)value;
			}
		}

		public long Flags
		{
			get
			{
				return dataObject.flags;
			}

			set
			{
				dataObject.flags = value;
			}
		}

		public string CloudUser
		{
			get
			{
				return dataObject.clouduser;
			}

			set
			{
				dataObject.clouduser = value;
			}
		}

		public string CloudPassword
		{
			get
			{
				return dataObject.cloudpassword;
			}

			set
			{
				dataObject.cloudpassword = value;
			}
		}

		public byte[] GCSCloudPassword
		{
			get
			{
				if (_gcsCloudPassword == null)
				{
					// A null column reaches Convert.FromBase64String, which throws
					// ArgumentNullException.
					_gcsCloudPassword = CloudServer.DecryptGCSPassword(dataObject.cloudpassword);
				}

				return _gcsCloudPassword;
			}

			set
			{
				// The caller's array is kept without copying, so later changes to it show in the
				// getter but not in the stored column.
				_gcsCloudPassword = value;
				dataObject.cloudpassword = CloudServer.EncryptGCSPassword(_gcsCloudPassword);
			}
		}

		public DateTime LastHeartbeat
		{
			get
			{
				return dataObject.lastheartbeat;
			}

			set
			{
				dataObject.lastheartbeat = value;
			}
		}

		public static string EncryptGCSPassword(byte[] rawPassword)
		{
			using (MemoryStream resultStream = new MemoryStream())
			{
				using (Aes aes = new AesCng())
				{
					aes.Key = _key;
					aes.IV = _iv;
					aes.Mode = CipherMode.CFB;
					aes.Padding = PaddingMode.PKCS7;

					using(ICryptoTransform encryptor = aes.CreateEncryptor())
					{
						// Disposing the CryptoStream writes the final block, so the result is read
						// only after these using blocks close.
						using (CryptoStream cryptoStream = new CryptoStream(resultStream, encryptor, CryptoStreamMode.Write))
						{
							cryptoStream.Write(rawPassword, 0, rawPassword.Length);
						}
					}
				}

				// MemoryStream.ToArray still works after the CryptoStream has closed the stream.
				// For example, a 16-byte ciphertext becomes 24 Base64 characters.
				return Convert.ToBase64String(resultStream.ToArray());
			}
		}

		public static byte[] DecryptGCSPassword(string encryptedPassword)
		{
			using (MemoryStream resultStream = new MemoryStream())
			{
				using (Aes aes = new AesCng())
				{
					aes.Key = _key;
					aes.IV = _iv;
					aes.Mode = CipherMode.CFB;
					aes.Padding = PaddingMode.PKCS7;

					using (ICryptoTransform decryptor = aes.CreateDecryptor())
					{
						using (CryptoStream cryptoStream = new CryptoStream(resultStream, decryptor, CryptoStreamMode.Write))
						{
							// Text that is not valid Base64 throws FormatException here, before
							// any bytes are decrypted.
							byte[] rawByte = Convert.FromBase64String(encryptedPassword);
							cryptoStream.Write(rawByte, 0, rawByte.Length);
						}
					}
				}

				// The plaintext bytes are returned with the PKCS7 padding removed.
				return resultStream.ToArray();
			}
		}
	}

	public class CloudServerList : DataObjectList<CloudServer>
	{
		public CloudServer FindByServerNum(long cloudServerNum)
		{
			// The scan is linear, and the first server with a matching number wins if numbers
			// repeat; null means no match.
			foreach (CloudServer cs in this)
			{
				if (cs.CloudServerNum == cloudServerNum)
				{
					return cs;
				}
			}

			return null;
		}
	}
}
