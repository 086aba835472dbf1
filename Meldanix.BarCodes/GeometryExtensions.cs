using System.Drawing;

namespace Meldanix.BarCodes
{
	/// <summary>
	/// Provides extensions for geometry operations.
	/// </summary>
	public static class GeometryExtensions
	{
		/// <summary>
		/// Divides a point by a size.
		/// </summary>
		/// <param name="numerator">The point to be divided.</param>
		/// <param name="denominator">The size to do the dividing by.</param>
		/// <returns>A point with every dimension divided by it's corresponding dimension on the provided size.</returns>
		internal static PointF DividedBy(this PointF numerator, SizeF denominator)
		{
			// No guard against a zero width or height; float division then gives infinity or NaN
			// rather than an exception.
			return new PointF(numerator.X / denominator.Width, numerator.Y / denominator.Height);
		}

		/// <summary>
		/// Divides a size by a size.
		/// </summary>
		/// <param name="numerator">The size to be divided.</param>
		/// <param name="denominator">The size to do the dividing by.</param>
		/// <returns>A size with every dimension divided by it's corresponding dimension on the provided size.</returns>
		internal static SizeF DividedBy(this SizeF numerator, SizeF denominator)
		{
			return new SizeF(numerator.Width / denominator.Width, numerator.Height / denominator.Height);
		}

		/// <summary>
		/// Divides a rectangle by a size.
		/// </summary>
		/// <param name="numerator">The rectangle to be divided.</param>
		/// <param name="denominator">The size to do the dividing by.</param>
		/// <returns>A rectangle with every dimension divided by it's corresponding dimension on the provided size.</returns>
		public static RectangleF DividedBy(this RectangleF numerator, SizeF denominator)
		{
			// Dividing pixel bounds by the page size gives page-relative values, e.g. x 300 on a
			// 1200-wide page becomes 0.25.
			return new RectangleF(numerator.Location.DividedBy(denominator), numerator.Size.DividedBy(denominator));
		}

		/// <summary>
		/// Divides a rectangle by a size.
		/// </summary>
		/// <param name="numerator">The rectangle to be divided.</param>
		/// <param name="denominator">The size to do the dividing by.</param>
		/// <returns>A rectangle with every dimension divided by it's corresponding dimension on the provided size.</returns>
		public static RectangleF DividedBy(this Rectangle numerator, SizeF denominator)
		{
			// Widened to float first so integer pixel bounds divide without truncation.
			return ((RectangleF)numerator).DividedBy(denominator);
		}
	}
}
