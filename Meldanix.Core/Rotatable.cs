using System.Linq;

namespace Meldanix.Core
{
	public abstract class Rotatable<T> : IRotatable<T>
	{
		public abstract T rotateInRectangle(size within, Rotated by);
        /// <summary>
        /// Rotates the point within the rectangle.
        /// </summary>
        /// <param name="within">The width and height of the space we are locating our point within.</param>
        /// <param name="from">The from.</param>
        /// <param name="to">The to.</param>
        /// <returns>Returns a position object that's been rotated.</returns>
		public T rotateInRectangle(size within, Rotated from, Rotated to) {
			// Undoes the old rotation and then applies the new one. Example: going from 90 to 180
			// is 180 plus 270, which is 90 mod 4, so one turn.
			return rotateInRectangle(within, Geometry.rotate(to, Geometry.invert(from)));
		} 
	}
}
