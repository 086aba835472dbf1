using System.Collections.Generic;
using System.Drawing;
using Meldanix.Common.Forms.Themes;
using FenteLor;

namespace Meldanix.Core
{
	/// <summary>
	/// Builds a <see cref="Theme"/> from its header row and its part rows.
	/// </summary>
	public class ThemeDataMapper
	{
		/// <summary>
		/// Every defined colour and font part is filled: from the part row of its name where one
		/// holds a readable value, else from the part's default. Rows of other names are ignored.
		/// A theme read from the database is editable.
		/// </summary>
		public Theme CreateTheme(uftheme themeHeader, IEnumerable<ufthemepart> themeparts)
		{
			var values = new Dictionary<string, string>();
			foreach (ufthemepart part in themeparts)
			{
				if (part.ufthemepartname != null)
				{
					values[part.ufthemepartname] = part.ufthemepartvalue;
				}
			}

			var theme = new Theme
			{
				ID = themeHeader.ufthemenum,
				Name = themeHeader.ufthemename,
				IsEditable = true,
				ColorThemeParts = new Dictionary<ColorThemePartType, Color>(),
				FontThemeParts = new Dictionary<FontThemePartType, FontDefinition>()
			};

			foreach (KeyValuePair<ColorThemePartType, ColorThemePartDefinition> colorDefinition in ColorThemePartDefinition.ColorDefinitions)
			{
				string value;
				Color color;
				if (!values.TryGetValue(colorDefinition.Value.Name, out value) || !ThemeUtility.TryHexStringToColor(value, out color))
				{
					color = colorDefinition.Value.DefaultColor;
				}
				theme.ColorThemeParts[colorDefinition.Key] = color;
			}

			foreach (KeyValuePair<FontThemePartType, FontThemePartDefinition> fontDefinition in FontThemePartDefinition.FontThemeParts)
			{
				FontDefinition defaultFont = fontDefinition.Value.DefaultFontDefinition;
				string family;
				string size;
				FontFamilyDefinition familyDefinition = values.TryGetValue(fontDefinition.Value.FontFamilyPartName, out family) && !string.IsNullOrWhiteSpace(family)
					? new FontFamilyDefinition(family, family)
					: defaultFont.FontFamilyDefinition;
				FontSizeDefinition sizeDefinition = values.TryGetValue(fontDefinition.Value.FontSizePartName, out size) && !string.IsNullOrWhiteSpace(size)
					? new FontSizeDefinition(size)
					: defaultFont.FontSizeDefinition;
				theme.FontThemeParts[fontDefinition.Key] = new FontDefinition(familyDefinition, sizeDefinition);
			}

			return theme;
		}
	}
}
