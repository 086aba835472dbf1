using System.Diagnostics.CodeAnalysis;

namespace Meldanix.PlatterManagement.Dependencies
{
	/// <summary>
	/// AppUtilities CryptoProperties reimplemented for use in PlatterManagement
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class CryptoPropertiesPM
	{
		public CryptoPropertiesPM()
		{
		}

		public CryptoPropertiesPM(long? algorithmID, string entropy, string encryptedValue)
		{
			AlgorithmID = algorithmID;
			Entropy = entropy;
			EncryptedValue = encryptedValue;
		}

		/// <summary>
		/// Numeric ID of the algorithm to be used to encrypt the <see cref="EncryptedValue"/>.
		/// </summary>
		public long? AlgorithmID { get; set; }

		/// <summary>
		/// Specific ID needed to decrypt the <see cref="EncryptedValue"/>.
		/// </summary>
		public string Entropy { get; set; }

		/// <summary>
		/// Base64 string representation of encrypted data.
		/// </summary>
		public string EncryptedValue { get; set; }
	}
}
