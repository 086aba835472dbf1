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

		// The directions a bar code faces, as its skew is read (clockwise): up is the normal
		// orientation, right a quarter turn clockwise, down a half turn, left three quarters.
		Up = Degrees0,
		Right = Degrees90,
		Down = Degrees180,
		Left = Degrees270,

		/// <summary>A bar code facing left that reads mirrored.</summary>
		LeftInverse = 1 << 4,

		/// <summary>A bar code facing right that reads mirrored.</summary>
		RightInverse = 1 << 5,
	}
}
