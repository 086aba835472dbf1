namespace Meldanix.Common.Forms.Themes
{
    public class Theme
    {
        public object ColorThemeParts { get; set; }
        public object FontThemeParts { get; set; }
        public long ID { get; set; }
        public bool IsEditable { get; set; }
        public string Name { get; set; }
        public static System.Collections.Generic.IEnumerable<Meldanix.Common.Forms.Themes.Theme> SystemThemes { get; set; }
    }
}
