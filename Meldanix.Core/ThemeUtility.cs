using System.Drawing;
using System.Globalization;

namespace Meldanix.Core
{
	/// <summary>
	/// Converts theme colours to and from the text a theme part stores.
	/// </summary>
	public static class ThemeUtility
	{
		/// <summary>
		/// The colour as six hex digits, red, green, blue (for example 1F5F9F); the form a theme
		/// part stores.
		/// </summary>
		public static string ColorToHexString(Color color)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
		}

		/// <summary>
		/// The colour as an HTML colour code (for example #1F5F9F).
		/// </summary>
		public static string ColorToHtmlHexCode(Color color)
		{
			return "#" + ColorToHexString(color);
		}

		/// <summary>
		/// Reads a stored colour: six hex digits (RGB) or eight (ARGB), with or without a leading #.
		/// Returns false when the text is neither.
		/// </summary>
		public static bool TryHexStringToColor(string value, out Color color)
		{
			color = Color.Empty;
			string hex = (value ?? string.Empty).Trim().TrimStart('#');
			int argb;
			if ((hex.Length != 6 && hex.Length != 8) || !int.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out argb))
			{
				return false;
			}

			color = hex.Length == 6 ? Color.FromArgb(255, Color.FromArgb(argb)) : Color.FromArgb(argb);
			return true;
		}
	}
}
