/*
 * Bit flags for how requests are serialized: 0x1 and 0x2 select URL encoding and compression,
 * 0x100 marks validation version 1, and 0x10000 and 0x20000 mark client versions 1 and 2.
 */
using System;

namespace Meldanix.Types
{
	[Flags]
	public enum SerializationFlags
	{
		None					= 0x00000000,
		URLEncode				= 0x00000001,
		Compression				= 0x00000002,
        /// <summary>
        /// V1URLEncode is 0x1 | 0x100 = 0x101, and V1URLEncodeCompression is 0x1 | 0x2 | 0x100 =
        /// 0x103.
        /// </summary>
        V1URLEncode				= 0x00000001 | SerializationFlags.ValidationVersion1,
		V1Compression			= 0x00000002 | SerializationFlags.ValidationVersion1,
        V1URLEncodeCompression = 0x00000001 | 0x00000002 | SerializationFlags.ValidationVersion1,

        ClientVersion1          = 0x00010000,
        /// <summary>
        /// CV1V1URLEncodeCompression is 0x1 | 0x2 | 0x100 | 0x10000 = 0x10103.
        /// </summary>
        CV1V1URLEncode          = 0x00000001 | SerializationFlags.ValidationVersion1 | SerializationFlags.ClientVersion1,
        CV1V1Compression        = 0x00000002 | SerializationFlags.ValidationVersion1 | SerializationFlags.ClientVersion1,
        CV1V1URLEncodeCompression = 0x00000001 | 0x00000002 | SerializationFlags.ValidationVersion1 | SerializationFlags.ClientVersion1,

        /// <summary>
        /// The client version bits 0x10000 and 0x20000 do not overlap, so test them with a mask and
        /// not by equality.
        /// </summary>
        ClientVersion2          = 0x00020000,
        CV2V1URLEncode          = 0x00000001 | SerializationFlags.ValidationVersion1 | SerializationFlags.ClientVersion2,
        CV2V1Compression        = 0x00000002 | SerializationFlags.ValidationVersion1 | SerializationFlags.ClientVersion2,
        CV2V1URLEncodeCompression = 0x00000001 | 0x00000002 | SerializationFlags.ValidationVersion1 | SerializationFlags.ClientVersion2,

        /// <summary>
        /// It is declared after the members that use it; C# enum members may refer to later ones as
        /// long as there is no cycle.
        /// </summary>
        ValidationVersion1      = 0x00000100,
		/// <summary>
		/// Columns is 4, a bit no other member here uses.
		/// </summary>
		Columns = 4,
        /// <summary>
        /// What the ASMX service reads a request with when its minimum validation version is
        /// None and the client's header names a serialization: URL-encoded, as those clients write.
        /// </summary>
        ValidateRequestSignature_v3 = SerializationFlags.V1URLEncode,
	}
}
