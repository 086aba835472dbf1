using System;

namespace Meldanix.BarCodes
{
	/// <summary>
	/// Represents the orientation of a barcode with respect to the scanned image
	/// Cannot be derived
	/// </summary>
	[Flags]
	public enum BarCodeOrientation
	{
		/// <summary>
		/// The normal orientation.
		/// </summary>
		Degrees0 = 1,
		
		/// <summary>
		/// The first position off of ninety degree turns.
		/// </summary>
		Degrees90 = 1 << 1,

		/// <summary>
		/// The bar code is flipped backwards.
		/// </summary>
		Degrees180 = 1 << 2,

		/// <summary>
		/// The third position off of ninety degree turns.
		/// </summary>
		Degrees270 = 1 << 3,

		/// <summary>
		/// All possible orientations.
		/// </summary>
		All = Degrees0 | Degrees90 | Degrees180 | Degrees270,

		// The Accusoft conversion's (153) names: the direction the bar code's top points, by the
		// same counterclockwise turns (a quarter turn puts the top at the left).
		Up = Degrees0,
		Left = Degrees90,
		Down = Degrees180,
		Right = Degrees270,
	}
}
