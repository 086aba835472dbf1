using System;

namespace Meldanix.Unity
{
	/// <summary>
	/// A struct that represents the size of an image annotation
	/// </summary>
	public struct NoteSize : IEquatable<NoteSize>
	{
		#region Constructors
		/// <summary>
		/// Unlike NotePosition, no clamping is done; negative or zero sizes are kept as given.
		/// </summary>
		internal NoteSize(long h, long w)
		{
			Height = h;
			Width = w;
		}
		#endregion
		#region Properties
		/// <summary>
		/// The height of the note
		/// </summary>
		public long Height { get; }

		/// <summary>
		/// The width of the note
		/// </summary>
		public long Width { get; }
		#endregion
		/// <summary>
		/// Determine if two note sizes are equal
		/// </summary>
		/// <param name="other">The other note size to compare</param>
		/// <returns>True if this note size is equal to the other one</returns>
		public bool Equals(NoteSize other)
		{
			// Equality compares both dimensions. Object.Equals and GetHashCode are not overridden
			// here.
			return (Height == other.Height) && (Width == other.Width);
		}
	}
}
