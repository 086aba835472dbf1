using System;

namespace Meldanix.Unity
{
	/// <summary>
	/// A struct that represents the position of an image annotation
	/// </summary>
	public struct NotePosition : IEquatable<NotePosition>
	{
		#region Constructors
		/// <summary>
		/// Negative coordinates are clamped to zero. For example, (-5, 10) becomes (0, 10), so a
		/// position is never negative.
		/// </summary>
		internal NotePosition(long x, long y)
		{
			X = x;
			Y = y;
			if (X < 0)
			{
				X = 0;
			}
			if (Y < 0)
			{
				Y = 0;
			}
		}
		#endregion
		#region Properties
		/// <summary>
		/// The X coordinate of the note
		/// </summary>
		public long X { get; }

		/// <summary>
		/// The Y coordinate of the note
		/// </summary>
		public long Y { get; }
		#endregion
		/// <summary>
		/// Determine whether two note positions are equal to one another
		/// </summary>
		/// <param name="other">The other note position to compare</param>
		/// <returns>True if this position is equal to the other one</returns>
		public bool Equals(NotePosition other)
		{
			// Equality compares both coordinates. Object.Equals and GetHashCode are not overridden
			// here.
			return (X == other.X) && (Y == other.Y);
		}
	}
}
