namespace Meldanix.ChangeControl.Shared
{
	/// <summary>
	/// The result of encrypting a value.
	/// </summary>
	public class CryptoResult
	{
		/// <summary>
		/// The encrypted value.
		/// </summary>
		public string EncryptedValue { get; }
		/// <summary>
		/// The entropy used for the encryption.
		/// </summary>
		public string Entropy { get; }
		/// <summary>
		/// The numeric entropy used for the encryption.
		/// </summary>
		public long NumericEntropy { get; }
		/// <summary>
		/// The type of encryption used.
		/// </summary>
		public long CryptoType { get; }

		/// <summary>
		/// Creates a new instance of the class "CryptoResult".
		/// </summary>
		public CryptoResult(string encryptedValue, string entropy, long numericEntropy, long cryptoType)
		{
			// The fields are stored together because Entropy, NumericEntropy and CryptoType each
			// describe how EncryptedValue was produced, so a single instance should always be
			// created from one encryption.
			EncryptedValue = encryptedValue;
			Entropy = entropy;
			NumericEntropy = numericEntropy;
			CryptoType = cryptoType;
		}
	}
}
