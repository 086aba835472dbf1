using System.Collections.Generic;
using System.Drawing;

namespace Meldanix.Core
{
	/// <summary>
	/// Describes one colour part of a theme: the part name it is stored under and the colour a
	/// theme has when no value is stored.
	/// </summary>
	public class ColorThemePartDefinition
	{
		/// <summary>
		/// Every colour part, keyed by its type.
		/// </summary>
		public static readonly Dictionary<ColorThemePartType, ColorThemePartDefinition> ColorDefinitions = new Dictionary<ColorThemePartType, ColorThemePartDefinition>
		{
			{ ColorThemePartType.BackColor_Accent, new ColorThemePartDefinition(ColorThemePartType.BackColor_Accent.ToString(), Color.FromArgb(0x1F, 0x5F, 0x9F)) },
			{ ColorThemePartType.ForeColor_Accent, new ColorThemePartDefinition(ColorThemePartType.ForeColor_Accent.ToString(), Color.White) }
		};

		private ColorThemePartDefinition(string name, Color defaultColor)
		{
			Name = name;
			DefaultColor = defaultColor;
		}

		/// <summary>
		/// The part name (ufthemepartname) the colour is stored under.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// The colour used where a theme stores none.
		/// </summary>
		public Color DefaultColor { get; private set; }
	}
}
