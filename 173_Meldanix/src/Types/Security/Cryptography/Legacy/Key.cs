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
	}
}
