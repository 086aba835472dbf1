/*
 * Internal algorithm ids: CryptoAlgorithm starts at 1, so 0 names no member, while OneWayAlgorithm
 * has OBSHA as 0.
 */
namespace Meldanix.Types.Security.Cryptography.Legacy
{
	internal enum CryptoAlgorithm
	{
		RC4 = 1,

		AES256 = 2,

		TripleDES = 3,

		Blowfish = 4
	}

	internal enum OneWayAlgorithm
	{
		OBSHA = 0
	}
}
