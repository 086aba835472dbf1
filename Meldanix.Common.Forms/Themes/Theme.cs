/*
 * Holds a theme: its ID, name and editable flag, its colors and fonts keyed by theme part type,
 * and a shared static list of built-in themes.
 */
namespace Meldanix.Common.Forms.Themes
{
    public class Theme
    {
        /// <summary>
        /// This dictionary is null until it is set, because no instance is created here.
        /// </summary>
        public System.Collections.Generic.Dictionary<Meldanix.Core.ColorThemePartType, System.Drawing.Color> ColorThemeParts { get; set; }
        public System.Collections.Generic.Dictionary<Meldanix.Core.FontThemePartType, Meldanix.Core.FontDefinition> FontThemeParts { get; set; }
        public long ID { get; set; }
        public bool IsEditable { get; set; }
        public string Name { get; set; }
        /// <summary>The built-in themes, looked up by ID where no saved theme has it.</summary>
        public static System.Collections.Generic.List<Meldanix.Common.Forms.Themes.Theme> SystemThemes { get; set; } = new System.Collections.Generic.List<Meldanix.Common.Forms.Themes.Theme>();
    }
}
