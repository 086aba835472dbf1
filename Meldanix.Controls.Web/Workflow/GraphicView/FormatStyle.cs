using Meldanix.Common;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Meldanix.Controls.Web.Workflow.GraphicView
{
	/// <summary>
	/// Representation of the OnBase GraphicalStyle type
	/// </summary>
	internal class FormatStyle
	{
		private static CultureInfo ic = CultureInfo.InvariantCulture;

		/// <summary>
		/// Creates a new FormatStyle, and parses the styling from the given Elem.
		/// Styling not present will default to the values of the parameter: Defaults
		/// </summary>
		/// <param name="element">Elem containing OnBase GraphicalStyle data, or null.</param>
		/// <param name="defaults">FormatStyle containing all defaults.</param>
		/// <returns>A functional FormatStyle</returns>
		public static FormatStyle CreateFormatStyle(Element element, FormatStyle defaults)
		{

			// With no style data the caller gets a copy of the defaults, not the shared static
			// instance, so callers can change the result (PoolNode overrides LineThickness)
			// without altering Defaults. A shallow copy is enough because every member is a
			// struct, a string or a value.
			if (element == null || !EnumerableUtils.HasItems(element.Properties))
			{
				return (FormatStyle)defaults.MemberwiseClone();
			}

			FormatStyle ret = new FormatStyle();

			// Convert.ToInt64(null) returns 0, so a missing Flags entry leaves every group below
			// on its defaults.
			long Flags = Convert.ToInt64(element["Flags"], ic);
			// Each style group is read from the element only when its own flag bit is set.
			// Otherwise the whole group comes from defaults, so groups never mix stored and
			// default values.
			if (OnBaseUtility.IsFlagSet(Flags, FormatStyleFlags.ContainsHeaderFillInfo))
			{

				ret.HeaderFillType = (FormatStyleFillType)Convert.ToInt64(element["HdrFillType"], ic);
				ret.HeaderFillColor1 = LongToColor(Convert.ToInt64(element["HdrFillClr1"], ic));
				ret.HeaderFillColor2 = LongToColor(Convert.ToInt64(element["HdrFillClr2"], ic));
				ret.HeaderFillColor3 = LongToColor(Convert.ToInt64(element["HdrFillClr3"], ic));
				ret.HeaderFillAngle = Convert.ToInt64(element["HdrFillAngle"], ic);
			}
			else
			{
				ret.HeaderFillType = defaults.HeaderFillType;
				ret.HeaderFillColor1 = defaults.HeaderFillColor1;
				ret.HeaderFillColor2 = defaults.HeaderFillColor2;
				ret.HeaderFillColor3 = defaults.HeaderFillColor3;
				ret.HeaderFillAngle = defaults.HeaderFillAngle;
			}

			if (OnBaseUtility.IsFlagSet(Flags, FormatStyleFlags.ContainsFillInfo))
			{
				ret.FillType = (FormatStyleFillType)Convert.ToInt64(element["FillType"], ic);
				ret.FillColor1 = LongToColor(Convert.ToInt64(element["FillClr1"], ic));
				ret.FillColor2 = LongToColor(Convert.ToInt64(element["FillClr2"], ic));
				ret.FillColor3 = LongToColor(Convert.ToInt64(element["FillClr3"], ic));
				ret.FillAngle = Convert.ToInt64(element["FillAngle"], ic);
			}
			else
			{
				ret.FillType = defaults.FillType;
				ret.FillColor1 = defaults.FillColor1;
				ret.FillColor2 = defaults.FillColor2;
				ret.FillColor3 = defaults.FillColor3;
				ret.FillAngle = defaults.FillAngle;
			}

			if (OnBaseUtility.IsFlagSet(Flags, FormatStyleFlags.ContainsLineInfo))
			{
				ret.LineColor = LongToColor(Convert.ToInt64(element["LineClr"], ic));
			}
			else
			{
				ret.LineColor = defaults.LineColor;
			}

			if (OnBaseUtility.IsFlagSet(Flags, FormatStyleFlags.ContainsLineThicknessInfo))
			{
				ret.LineThickness = Convert.ToDouble(element["LineThickness"], ic);
			}
			else
			{
				ret.LineThickness = defaults.LineThickness;
			}

			if (OnBaseUtility.IsFlagSet(Flags, FormatStyleFlags.ContainsTextColorInfo))
			{
				ret.TextColor = LongToColor(Convert.ToInt64(element["TextClr"], ic));
			}
			else
			{
				ret.TextColor = defaults.TextColor;
			}

			if (OnBaseUtility.IsFlagSet(Flags, FormatStyleFlags.ContainsFontFamilyInfo))
			{
				ret.FontFamily = Convert.ToString(element["FontFamily"], ic);
			}
			else
			{
				ret.FontFamily = defaults.FontFamily;
			}

			if (OnBaseUtility.IsFlagSet(Flags, FormatStyleFlags.ContainsFontSizeInfo))
			{
				ret.FontSize = Convert.ToDouble(element["FontSize"], ic);
			}
			else
			{
				ret.FontSize = defaults.FontSize;
			}

			if (OnBaseUtility.IsFlagSet(Flags, FormatStyleFlags.ContainsFontStyleInfo))
			{
				// The bold, italic, underline and strikethrough values are bits in the same Flags
				// value, not separate properties. They are read only when ContainsFontStyleInfo is
				// set.
				ret.IsBold = OnBaseUtility.IsFlagSet(Flags, FormatStyleFlags.IsBold);
				ret.IsItalic = OnBaseUtility.IsFlagSet(Flags, FormatStyleFlags.IsItalic);
				ret.IsUnderline = OnBaseUtility.IsFlagSet(Flags, FormatStyleFlags.IsUnderline);
				ret.IsStrikethrough = OnBaseUtility.IsFlagSet(Flags, FormatStyleFlags.IsStrikethrough);
			}
			else
			{
				ret.IsBold = defaults.IsBold;
				ret.IsItalic = defaults.IsItalic;
				ret.IsUnderline = defaults.IsUnderline;
				ret.IsStrikethrough = defaults.IsStrikethrough;
			}
			return ret;
		}

		private FormatStyle()
		{
			//Empty constructor, to prevent incorrect styling from being accidentally created
		}

		/// <summary>
		/// Converts a long holding the OnBase color data to System.Drawing.Color
		/// </summary>
		/// <param name="val">The long containing the OnBase color data</param>
		/// <returns>A System.Drawing.Color representing the OnBase color data</returns>
		public static Color LongToColor(long val)
		{
			// The packed value holds red, green and blue in bits 0-7, 8-15 and 16-23, as a Win32
			// COLORREF does. For example, 0x00B2DED0 is the default fill green 208, 222, 178.
			byte r = (byte)(val & (255L));
			byte g = (byte)((val >> 8) & (255));
			byte b = (byte)((val >> 16) & (255));

			return Color.FromArgb(r, g, b);
		}

		/// <summary>
		/// Converts color to CSS rgba()
		/// </summary>
		/// <param name="c">The color.</param>
		/// <returns>The Color c in CSS r,g,b,a format</returns>
		public static string ColorToCSS(Color c)
		{
			// Alpha is scaled from 0-255 to CSS's 0-1, e.g. 128 becomes about 0.502. The invariant
			// culture keeps '.' as the decimal separator whatever the server locale is.
			return string.Format(ic, "rgba({0},{1},{2},{3})", c.R, c.G, c.B, c.A / 255.0f);
		}

		/// <summary>
		/// Create a gradient SVG element representing the current format style's fill.
		/// </summary>
		/// <param name="id">The unique ID that will be given to the gradient</param>
		/// <returns>An SVG &lt;linearGradient&gt; element</returns>
		public XElement GetFillSVG(string id)
		{
			return getGradientSvg(id, FillType, FillAngle, FillColor1, FillColor2, FillColor3);
		}
		/// <summary>
		/// Create a gradient SVG element representing the current format style's header fill.
		/// </summary>
		/// <param name="id">The unique ID that will be given to the gradient</param>
		/// <returns>An SVG &lt;linearGradient&gt; element</returns>
		public XElement GetHdrFillSVG(string id)
		{
			return getGradientSvg(id, HeaderFillType, HeaderFillAngle, HeaderFillColor1, HeaderFillColor2, HeaderFillColor3);
		}

		public string GetFontClasses
		{
			get
			{
				List<string> cls = new List<string>();
				if (IsBold) cls.Add("gv-bold");
				if (IsItalic) cls.Add("gv-italic");
				if (IsUnderline) cls.Add("gv-underline");
				if (IsStrikethrough) cls.Add("gv-strikethrough");
				return string.Join(" ", cls);
			}
		}

		private static XElement getGradientSvg(string id, FormatStyleFillType fillType, double fillAngle, Color fillColor1, Color fillColor2, Color fillColor3)
		{

			// The points are fractions of the shape's bounding box (0..1, the SVG default for
			// gradients). Angle 0 gives (0.5,0) to (0.5,1), top to bottom. Angle 90 gives (1,0.5)
			// to (0,0.5). Angle 45 gives (1,0) to (0,1).
			PointD startPoint = startPointFromAngle(fillAngle);
			PointD endPoint = endPointFromStartPoint(startPoint);

			XElement grdnt = new XElement(XGraphicView.NS.SVG + "linearGradient",
				new XAttribute("id", id),
				new XAttribute("x1", startPoint.X),
				new XAttribute("y1", startPoint.Y),
				new XAttribute("x2", endPoint.X),
				new XAttribute("y2", endPoint.Y));
			// Solid and any unrecognised type get a single stop, which paints one flat colour.
			// Linear2Color holds colour 1 for the first 10%. Linear3Color holds a flat band of
			// colour 2 between 45% and 55%.
			switch (fillType)
			{
				case FormatStyleFillType.Solid:
				default:
					grdnt.Add(getStop(fillColor1, 0));
					break;
				case FormatStyleFillType.Linear2Color:
					grdnt.Add(getStop(fillColor1, 0));
					grdnt.Add(getStop(fillColor1, 0.1));
					grdnt.Add(getStop(fillColor2, 1));
					break;
				case FormatStyleFillType.Linear3Color:
					grdnt.Add(getStop(fillColor1, 0));
					grdnt.Add(getStop(fillColor2, 0.45));
					grdnt.Add(getStop(fillColor2, 0.55));
					grdnt.Add(getStop(fillColor3, 1));
					break;
			}

			return grdnt;
		}

		/// <summary>
		/// Guarantees a start point for the gradient coordinates. Must act as
		/// the beginning of a perpendicular line for the @end point.
		/// </summary>
		/// <remarks>
		/// The naming for this function is slightly inaccurate, since it
		/// corresponds to the the start to the PERPENDICULAR line. With this
		/// in mind, the @end will always have the SAME coordinates as @start
		/// mirrored along the x-y == 1 axis.
		/// </remarks>
		private static PointD startPointFromAngle(double angle)
		{
			PointD start;
			// The start point walks clockwise round the unit square's edge, one side per 90
			// degrees, starting at the top centre at 0 degrees. At 315 and above it wraps back
			// along the top edge.
			if (angle <= 45)
			{
				start = new PointD(0.5 + angle / 90, 0);
			}
			else if (angle <= 135)
			{
				start = new PointD(1, (angle - 45) / 90);
			}
			else if (angle <= 225)
			{
				start = new PointD(1 - (angle - 135) / 90, 1);
			}
			else if (angle <= 315)
			{
				start = new PointD(0, 1 - (angle - 225) / 90);
			}
			else
			{
				start = new PointD((angle - 315) / 90, 0);
			}
			return start;
		}
		/// <summary>
		/// Given a start, mirror t appropriately to create end.
		/// </summary>
		private static PointD endPointFromStartPoint(PointD startPoint)
		{
			// For points inside the unit square this is (1-x, 1-y), the start reflected through
			// the centre (0.5, 0.5). The gradient line therefore always crosses the middle of the
			// shape.
			return new PointD(1 - Math.Abs(startPoint.X), 1 - Math.Abs(startPoint.Y));
		}

		private static XElement getStop(Color color, double offset)
		{
			return new XElement(XGraphicView.NS.SVG + "stop",
				new XAttribute("offset", offset),
				new XAttribute("style", string.Format(ic, "stop-color:{0};", ColorToCSS(color))));
		}

		public FormatStyleFillType HeaderFillType { get; set; }
		public Color HeaderFillColor1 { get; set; }
		public Color HeaderFillColor2 { get; set; }
		public Color HeaderFillColor3 { get; set; }
		public long HeaderFillAngle { get; set; }
		public FormatStyleFillType FillType { get; set; }
		public Color FillColor1 { get; set; }
		public Color FillColor2 { get; set; }
		public Color FillColor3 { get; set; }
		public long FillAngle { get; set; }

		public Color LineColor { get; set; }
		public Color TextColor { get; set; }

		public double LineThickness { get; set; }

		public string FontFamily { get; set; }
		public double FontSize { get; set; }

		public bool IsBold { get; set; }
		public bool IsItalic { get; set; }
		public bool IsUnderline { get; set; }
		public bool IsStrikethrough { get; set; }



		/// <summary>
		/// These are shared static instances. CreateFormatStyle copies them, and they must not be
		/// modified in place. Transition sets no second or third colours, which its Solid fills
		/// never read.
		/// </summary>
		public static class Defaults
		{
			public static readonly FormatStyle Queue = new FormatStyle()
			{
				HeaderFillType = FormatStyleFillType.Linear2Color,
				HeaderFillColor1 = Color.White, /* The first color for the queue header fill. */
				HeaderFillColor2 = Color.FromArgb(208, 222, 178), /* The second color for the queue header fill.  */
				HeaderFillAngle = 0,
				FillType = FormatStyleFillType.Linear2Color,
				FillColor1 = Color.White, /* The first color for the queue fill. */
				FillColor2 = Color.FromArgb(208, 222, 178), /* The second color for the queue fill.  */
				FillAngle = 0,
				FontFamily = "Global User Interface",
				FontSize = 10,
				TextColor = Color.Black,
				LineThickness = 1,
				LineColor = Color.FromArgb(157, 187, 96)
			};
			public static readonly FormatStyle Pool = new FormatStyle()
			{
				HeaderFillType = FormatStyleFillType.Linear2Color,
				HeaderFillColor1 = Color.White, /* The first color for the pool header fill. */
				HeaderFillColor2 = Color.FromArgb(208, 222, 178), /* The second color for the pool header fill.  */
				HeaderFillAngle = 0,
				FillType = FormatStyleFillType.Linear2Color,
				FillColor1 = Color.White, /* The first color for the pool fill. */
				FillColor2 = Color.FromArgb(208, 222, 178), /* The second color for the pool fill.  */
				FillAngle = 0,
				FontFamily = "Global User Interface",
				FontSize = 10,
				TextColor = Color.Black,
				LineThickness = 1,
				LineColor = Color.FromArgb(157, 187, 96)
			};

			public static readonly FormatStyle Transition = new FormatStyle()
			{
				HeaderFillType = FormatStyleFillType.Solid,
				HeaderFillColor1 = Color.White, /* The first color for the transition header fill. */
				HeaderFillAngle = 0,

				FillType = FormatStyleFillType.Solid,
				FillColor1 = Color.White, /* The first color for the transition fill. */
				FillAngle = 0,

				FontFamily = "Global User Interface",
				FontSize = 10,
				TextColor = Color.Black,

				LineThickness = 1.5,
				LineColor = Color.Black
			};
		}
	}
}
