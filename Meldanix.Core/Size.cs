using System;
using System.Threading;
using Meldanix;

namespace Meldanix.Core
{
	/// <summary>
    /// Represents the visible dimensions of a note
    /// </summary>
	public struct size
	{
        /// <summary>
        /// The width of the note in the original database coordinates
        /// </summary>
		public Int64 Width;

        /// <summary>
        /// The height of the note in the original database coordinates
        /// </summary>
		public Int64 Height;


        /// <summary>
        /// Initializes a new instance of the <see cref="size"/> struct.
        /// </summary>
        /// <param name="ps">The PageSize property represented by the Width and Height of the new size object.</param>
		public size(PageSize ps) {
			Width = ps.Width;
			Height = ps.Height;
		}

        /// <summary>
        /// Initializes a new instance of the <see cref="size"/> struct.
        /// </summary>
        /// <param name="forWidth">A byte, int16, int32 or int64 representing the width of the new size.</param>
        /// <param name="forHeight">A byte, int16, int32 or int64 representing the height of the new size.</param>
		public size(object forWidth, object forHeight) {
			Width = Convert.ToInt64(forWidth);
			Height = Convert.ToInt64(forHeight);
		}


        /// <summary>
        /// Rotates the x and y position or the horizontal and vertical size around the center.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="y">The y coordinate.</param>
        /// <param name="by">The direction to compensate for.</param>
        public static void rotateSwapsXY(ref Int64 x, ref Int64 y, Rotated by) {
            // Only odd quarter turns exchange the axes. A 180 degree turn keeps width and height
            // where they are.
            if (by == Rotated.CW_90 || by == Rotated.CW_270) {
                // swap only if odd number of 90-degree offsets
                Int64 temp = x;
                // Interlocked.Exchange writes temp into y and returns the old y, which becomes x.
                // This completes the swap in one line.
                x = Interlocked.Exchange(ref y, temp);
            }
        }

        /// <summary>
        /// Moves the point around
        /// </summary>
        /// <param name="rectangle">The rectangle's size.</param>
        /// <param name="by">The direction to compensate for.</param>
        /// <returns>The current size object</returns>
        public size movePointInRotatedRectangle(size rectangle, Rotated by) {
            // The swap is applied to this instance, which is then returned.
            rotateSwapsXY(ref Width, ref Height, by);
            return this;
        }

        /// <summary>
        /// Returns the string representation of the size.
        /// </summary>
        /// <returns>A string representing the size.</returns>
        public override string ToString()
        {
            return "size(w,h)=(" + Width.ToString() + "," + Height.ToString() + "); ";
        }

    }
}
