/*
 * Bit flags for serialization choices; URLEncode and Compression have the same values, 1 and 2, as
 * in SerializationFlags.
 */
using System;

namespace Meldanix.Types {
	[Flags]
	public enum SerializationTypes {
		None					= 0x00000000,
		URLEncode				= 0x00000001,
		Compression				= 0x00000002,
		Sessionless				= 0x00000004,
		AlternateEncoding = 8,
	}
}
