using System;

namespace Meldanix.Types.Security.Cryptography.Legacy
{
	/// <summary>
	/// The product's built-in key and initialization vector (service objects sent with encrypted
	/// contents, the entity layer's encrypted values). They are not
	/// part of this build, so such contents cannot be read here; plain contents are not affected.
	/// </summary>
	internal static class Pas55w04d5
	{
		internal static Key Key128Bit
		{
			get { throw new NotSupportedException("The built-in key for encrypted service object contents is not part of this build."); }
		}

		internal static byte[] IV128Bit
		{
			get { throw new NotSupportedException("The built-in initialization vector is not part of this build."); }
		}
	}
}
