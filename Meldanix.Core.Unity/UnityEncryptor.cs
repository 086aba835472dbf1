using Meldanix.Core.Data;
using Meldanix.Core.Security.CryptoFactory;

namespace Meldanix.Core.Unity
{
	/// <summary>
	/// This class deals with encrypting the Unity scripting engine's encrypted values in the database.
	/// </summary>
	public static class UnityEncryptor
	{
		/// <summary>
		/// Uses the <see cref="CryptoHelper"/> class to encrypt the given value based on parameters set in <see cref="CryptoProperties"/>.
		/// </summary>
		/// <param name="value">The value to be encrypted.</param>
		/// <param name="dataSourceName">The data source name to be used when encrypting.</param>
		/// <returns>An encrypted value.</returns>
		public static CryptoProperties EncryptUnityScriptConfigValue(string value, string dataSourceName)
		{
			if (value == null || dataSourceName == null)
			{
				return null;
			}
			CryptoHelper cryptoHelper = CryptoHelper.CreateCryptoHelper(dataSourceName, CryptoContext.UnityScripting);

			return cryptoHelper.Encrypt(value);
		}
	}
}
