/*
 * Stored codes for attribute value kinds: -1 is Unknown, and 0 through 16 are the known kinds.
 */
using System;

namespace FenteLor
{
	internal enum AttributeType
	{
		Unknown    = -1,
		ShortInt   = 0,
		LargeInt   = 1,
		Currency   = 2,
		Float      = 3,
		Date       = 4,
		DateTime   = 5,
		Char       = 6,
		Text       = 7,
		Relation   = 8,
		Boolean    = 9,
		Document   = 10,
		FormattedText = 11,
		IntArray = 12,
		StringArray = 13,
		DateArray = 14,
        Decimal       = 15,
        EncryptedAlphanumeric = 16,
    }
}
