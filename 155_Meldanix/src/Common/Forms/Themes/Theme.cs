namespace Meldanix.Common.Forms.Themes
{
    public class Theme
    {
        public object ColorThemeParts { get; set; }
        public object FontThemeParts { get; set; }
        public long ID { get; set; }
        public bool IsEditable { get; set; }
        public string Name { get; set; }
        /// <summary>The built-in themes, looked up by ID where no saved theme has it.</summary>
        public static System.Collections.Generic.List<Meldanix.Common.Forms.Themes.Theme> SystemThemes { get; set; } = new System.Collections.Generic.List<Meldanix.Common.Forms.Themes.Theme>();
    }
}
