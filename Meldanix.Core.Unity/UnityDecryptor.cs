using Meldanix.Common.Core;
using Meldanix.Core.Data;
using Meldanix.Core.Security.CryptoFactory;

namespace Meldanix.Core.Unity
{
	/// <summary>
	/// This class deals with decrypting the Unity scripting engine's encrypted values in the database.
	/// </summary>
	public static class UnityDecryptor
	{
		/// <summary>
		/// Uses the <see cref="CryptoHelper"/> class to decrypt the given value based on parameters set in <see cref="CryptoProperties"/>.
		/// </summary>
		/// <param name="cryptoProperties">The object that contains all the properties.</param>
		/// <param name="dataSourceName">The data source name to be used when decrypting.</param>
		/// <returns>A decrypted value.</returns>
		public static string DecryptUnityScriptConfigValue(CryptoProperties cryptoProperties, string dataSourceName)
		{
			if (cryptoProperties == null || dataSourceName == null)
			{
				return null;
			}
			CryptoHelper cryptoHelper = CryptoHelper.CreateCryptoHelper(dataSourceName, CryptoContext.UnityScripting);

			switch ((UnityScriptEncryptionType)cryptoProperties.AlgorithmID.Value)
			{
				case UnityScriptEncryptionType.None:
					return cryptoProperties.EncryptedValue;
				case UnityScriptEncryptionType.Aes:
					return cryptoHelper.Decrypt(cryptoProperties);
			}

			return null;
		}
	}
}
