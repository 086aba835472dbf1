using System.Collections.Generic;

namespace Meldanix.Core
{
	/// <summary>
	/// Describes one font part of a theme: the part names its family and size are stored under and
	/// the font a theme has when no value is stored.
	/// </summary>
	public class FontThemePartDefinition
	{
		/// <summary>
		/// Every font part, keyed by its type.
		/// </summary>
		public static readonly Dictionary<FontThemePartType, FontThemePartDefinition> FontThemeParts = new Dictionary<FontThemePartType, FontThemePartDefinition>
		{
			{ FontThemePartType.Default, new FontThemePartDefinition("Font_Default", new FontDefinition(new FontFamilyDefinition("Arial, Helvetica, sans-serif", "Arial"), new FontSizeDefinition("10"))) }
		};

		private FontThemePartDefinition(string name, FontDefinition defaultFontDefinition)
		{
			Name = name;
			FontFamilyPartName = name + "_Family";
			FontSizePartName = name + "_Size";
			DefaultFontDefinition = defaultFontDefinition;
		}

		/// <summary>
		/// The name of the font part.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// The part name (ufthemepartname) the font family is stored under.
		/// </summary>
		public string FontFamilyPartName { get; private set; }

		/// <summary>
		/// The part name (ufthemepartname) the font size is stored under.
		/// </summary>
		public string FontSizePartName { get; private set; }

		/// <summary>
		/// The font used where a theme stores none.
		/// </summary>
		public FontDefinition DefaultFontDefinition { get; private set; }
	}
}
