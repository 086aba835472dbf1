/*
 * Message kinds; each defined kind except Undefined carries a Token attribute string.
 */
using System;

namespace Meldanix.Unity.Logging.Messages
{
	[Serializable]
	internal enum MessageType
	{
		Undefined = 0,
		[Token("empty-profile")]
		Empty = 1,
		[Token("db-profile")]
		Database = 2,
		[Token("unity-profile")]
		Unity = 3,
	}
}
