/*
 * Checks that ThemeDataMapper.CreateTheme turns a stored theme row and its part rows into a theme,
 * and checks ThemeUtility's conversions between Color, hex strings and HTML codes. In the first
 * test, one colour part parses, one holds unreadable text and one sets a font size. Every other
 * part is expected to take its default.
 */
using System.Collections.Generic;
using System.Drawing;
using FenteLor;
using Meldanix.Core;
using Xunit;

namespace Meldanix.Tests.Core
{
    public class ThemeDataMapperTests
    {
        [Fact]
        public void StoredPartsAreReadAndMissingPartsTakeTheirDefaults()
        {
            var header = new uftheme { ufthemenum = 101, ufthemename = "Blue" };
            var parts = new List<ufthemepart>
            {
                new ufthemepart { ufthemenum = 101, ufthemepartname = "BackColor_Accent", ufthemepartvalue = "102030" },
                new ufthemepart { ufthemenum = 101, ufthemepartname = "ForeColor_Accent", ufthemepartvalue = "not a colour" },
                new ufthemepart { ufthemenum = 101, ufthemepartname = "Font_Default_Size", ufthemepartvalue = "12" }
            };

            var theme = new ThemeDataMapper().CreateTheme(header, parts);

            Assert.Equal(101, theme.ID);
            Assert.Equal("Blue", theme.Name);
            Assert.True(theme.IsEditable);
            Assert.Equal("102030", ThemeUtility.ColorToHexString(theme.ColorThemeParts[ColorThemePartType.BackColor_Accent]));
            // The unparsable ForeColor_Accent value is expected to fall back to white without
            // failing the mapping.
            Assert.Equal(Color.White.ToArgb(), theme.ColorThemeParts[ColorThemePartType.ForeColor_Accent].ToArgb());
            Assert.Equal("12", theme.FontThemeParts[FontThemePartType.Default].FontSizeDefinition.FontSize);
            // No font family part was stored, so the family is expected to come from
            // FontThemePartDefinition's default for the Default part.
            Assert.Equal(FontThemePartDefinition.FontThemeParts[FontThemePartType.Default].DefaultFontDefinition.FontFamilyDefinition.Family,
                theme.FontThemeParts[FontThemePartType.Default].FontFamilyDefinition.Family);
        }

        [Fact]
        public void ColoursAreWrittenAsHexAndHtmlCodes()
        {
            Color color = Color.FromArgb(0x1F, 0x5F, 0x9F);

            Assert.Equal("1F5F9F", ThemeUtility.ColorToHexString(color));
            Assert.Equal("#1F5F9F", ThemeUtility.ColorToHtmlHexCode(color));
            // The reader accepts the leading # of the HTML form and round-trips to the same ARGB
            // value.
            Assert.True(ThemeUtility.TryHexStringToColor("#1F5F9F", out Color read));
            Assert.Equal(color.ToArgb(), read.ToArgb());
        }
    }
}
