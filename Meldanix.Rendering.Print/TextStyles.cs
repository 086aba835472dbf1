using System;
using System.Drawing;

namespace Meldanix.Rendering.Print
{
	/// <summary>
	/// Provides common text drawing options.
	/// </summary>
	public sealed class TextStyles
	{
		/// <summary>
		/// Gets or sets the font family name. Defaults to 'Arial'.
		/// </summary>
		public string FontName { get; set; } = "Arial";

		/// <summary>
		/// Gets or sets the font size.
		/// </summary>
		public Measurement FontSize { get; set; } = new Measurement(12d, Measurement.Unit.Point, 96d);

		/// <summary>
		/// Gets or sets the font color.
		/// </summary>
		public Color Color { get; set; } = Color.Black;

		/// <summary>
		/// Gets or sets the font style options.
		/// </summary>
		public FontStyles FontStyles { get; set; }

		/// <summary>
		/// Gets or sets the tab distance. Defaults to zero.
		/// </summary>
		public Measurement TabStop { get; set; } = new Measurement(0d, Measurement.Unit.Pixel, 96d);

		/// <summary>
		/// Gets or sets the minimum number of spaces a tab character should be rendered with if
		/// the <see cref="TabStop"/> measurement is not enough to hold a single character.
		/// Defaults to 4.
		/// </summary>
		public int MinimumTabStopSpaces { get; set; } = 4;

		/// <summary>
		/// Updates the input canvas with the current object settings. Used internally.
		/// </summary>
		internal void PrepareCanvas(Canvas canvas, double dpi)
		{
			if (canvas == null)
			{
				throw new ArgumentNullException(nameof(canvas));
			}

			// Canvas style bits are set one flag at a time rather than by casting FontStyles, so
			// the canvas values do not depend on the enum's numbering. With no flags set, the
			// value stays 0.
			int canvasFontStyles = 0;
			if ((FontStyles & FontStyles.Bold) != 0)
			{
				canvasFontStyles |= 1;
			}
			if ((FontStyles & FontStyles.Italics) != 0)
			{
				canvasFontStyles |= 2;
			}
			if ((FontStyles & FontStyles.Underline) != 0)
			{
				canvasFontStyles |= 4;
			}

			// The point size is truncated, not rounded, when cast to int. For example, 12.7 pt is
			// sent as 12, and any size under 1 pt becomes 0.
			canvas.SetFont(FontName, (int)FontSize.ToPoint(), canvasFontStyles);
			// The brush takes its color from Color, so text drawn afterwards uses the font color.
			canvas.SetBrush(canvas.MakeColor(Color), 1);
		}
	}
}
