/*
 * Enumerates paper sizes, page flips and page rotations as long-backed enums, and many values
 * carry several names. Aliases share a value, so comparisons treat them as one, and ToString on
 * such a value may give any of its names. Names that only look alike but have distinct numbers,
 * such as EnvelopeB4 (33) and B4Envelope (42), stay separate values.
 */
using System;

namespace Meldanix
{
	/// <summary>
	/// A plain enum, not flags: each paper size is one value from 0 (Unknown) to 66, and
	/// GermanLegalFanfold reuses 41.
	/// </summary>
	public enum PaperSize : long
	{
		Unknown                      = 0,
		Letter                       = 1,
		LetterSmall                  = 2,
		Tabloid                      = 3,
		Ledger                       = 4,
		Legal                        = 5,
		Statement                    = 6,
		Executive                    = 7,
		A3                           = 8,
		A4                           = 9,
		A4Small                      = 10,
		A5                           = 11,
		B4                           = 12,
		B5                           = 13,
		Folio                        = 14,
		Quarto                       = 15,
		TenByFourteen                = 16,
		ElevenBySeventeen            = 17,
		Note                         = 18,
		Envelope9                    = 19,
		Envelope10                   = 20,
		Envelope11                   = 21,
		Envelope12                   = 22,
		Envelope14                   = 23,
		CSizeSheet                   = 24,
		DSizeSheet                   = 25,
		ESizeSheet                   = 26,
		EnvelopeDL                   = 27,
		EnvelopeC5                   = 28,
		EnvelopeC3                   = 29,
		EnvelopeC4                   = 30,
		EnvelopeC6                   = 31,
		EnvelopeC65                  = 32,
		EnvelopeB4                   = 33,
		EnvelopeB5                   = 34,
		EnvelopeB6                   = 35,
		Envelope                     = 36,
		EnvelopeMonarch              = 37,
		SixAndThreeFourthsEnvelope   = 38,
		USStdFanfold                 = 39,
		GermanStdFanfold             = 40,
		GermanLegalFanFold           = 41,
		/// <summary>
		/// From here, names repeat earlier sizes under new spellings but take new numbers, e.g.
		/// Number10Envelope is 57 while Envelope10 is 20, so a check against one does not match the
		/// other.
		/// </summary>
		B4Envelope = 42,
		B5Envelope = 43,
		B6Envelope = 44,
		C3Envelope = 45,
		C4Envelope = 46,
		C5Envelope = 47,
		C65Envelope = 48,
		C6Envelope = 49,
		CSheet = 50,
		DLEnvelope = 51,
		DSheet = 52,
		ESheet = 53,
		GermanStandardFanfold = 54,
		Italy = 55,
		MonarchEnvelope = 56,
		Number10Envelope = 57,
		Number11Envelope = 58,
		Number12Envelope = 59,
		Number14Envelope = 60,
		Number9Envelope = 61,
		PersonalEnvelope = 62,
		Quatro = 63,
		Standard10x14 = 64,
		Standard11x17 = 65,
		USStandardFanfold = 66,
		GermanLegalFanfold = GermanLegalFanFold,
	}

	/// <summary>
	/// Two bit schemes share this enum, FlipX 0x40 and FlipY 0x80 beside 1, 2, 4 and 8; no bits
	/// overlap, so one value can hold bits from both.
	/// </summary>
	[Flags]
	public enum PageFlip : long
	{
        FlipNone                   = 0,
        FlipX                      = 0x000040,
        FlipY                      = 0x000080,
        /// <summary>
        /// InvertLeftRight, InvertUpDown, FlipHorizontal and FlipVertical alias Horizontal (1) and
        /// Vertical (4), not FlipX and FlipY.
        /// </summary>
        Horizontal = 1,
        HorizontalFlipRequired = 2,
        None = 0,
        Vertical = 4,
        VerticalFlipRequired = 8,
        // PageBasedDocumentEditor's names: mirroring left to right flips horizontally (the
        // image's FlipX), up to down vertically (FlipY).
        InvertLeftRight = Horizontal,
        InvertUpDown = Vertical,
        // The Canvas viewer's names.
        FlipHorizontal = Horizontal,
        FlipVertical = Vertical,
	}

	/// <summary>
	/// Rotations step by 0x10, so Rotate270 (0x30) is Rotate90 | Rotate180; a HasFlag test for
	/// Rotate90 or Rotate180 also matches Rotate270, while equality tells the four apart.
	/// </summary>
	[Flags]
	public enum PageRotation : long
	{
        Rotate0                    = 0x000000,
        Rotate90                   = 0x000010,
        Rotate180                  = 0x000020,
        Rotate270                  = 0x000030,
        Rotate360                  = 0x000040,
        None = 0,
        Clockwise90 = Rotate90,
        /// <summary>
        /// Counter-clockwise 90 is the same value as Rotate270, 0x30, which RotateLeft,
        /// SIDEWAYSINVERTED and Counterclockwise90 share.
        /// </summary>
        CounterClockwise90 = Rotate270,
        Display180 = Rotate180,
        Display270 = Rotate270,
        Display90 = Rotate90,
        Inverted = Rotate180,
        NoRotate = Rotate0,
        Normal = Rotate0,
        Right = Rotate90,
        RotateZero = Rotate0,
        Rotation180 = Rotate180,
        Rotation270 = Rotate270,
        Rotation90 = Rotate90,
        CCW0 = Rotate0,
        CCW90 = Rotate90,
        CCW180 = Rotate180,
        CCW270 = Rotate270,
        NoRotation = Rotate0,
        SIDEWAYS = Rotate90,
        SIDEWAYSINVERTED = Rotate270,
        RotateLeft = Rotate270,
        RotateRight = Rotate90,
        // The Unity document service's names.
        Unrotated = Rotate0,
        Clockwise180 = Rotate180,
        Counterclockwise90 = Rotate270,
	}
}
