namespace Meldanix.Types.Security.Cryptography.Legacy
{
	/// <summary>
	/// The bytes of a symmetric key.
	/// </summary>
	internal sealed class Key
	{
		private Key(byte[] bytes)
		{
			Bytes = bytes;
		}

		internal byte[] Bytes { get; }

		internal static Key FromBytes(byte[] bytes)
		{
			return new Key((byte[])bytes.Clone());
		}

		/// <summary>A key given as base64 text, such as an integration token.</summary>
		internal static Key FromBase64String(string base64)
		{
			return new Key(System.Convert.FromBase64String(base64));
		}

		/// <summary>
		/// The key derived from the product licence for credentials of the legacy chain. It is not
		/// part of this build, so such credentials cannot be read here.
		/// </summary>
		internal static Key PrepareOBLicenseKey()
		{
			throw new System.NotSupportedException("The licence-derived key for legacy chain credentials is not part of this build.");
		}
	}
}
