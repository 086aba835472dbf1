namespace Meldanix.Rendering.Print
{
    /// <summary>
    ///     Global notes settings
    /// </summary>
    public class NotesSettings
    {
        /// <summary>
        ///     Should notes printed on the notes page be prefixed with the title "Notes on Document:"
        /// </summary>
        public string DocumentSectionTitle { get; set; } = "Notes on Document:";

        /// <summary>
        ///     Should the notes use the same area as the header and footer
        /// </summary>
        public bool UseHeaderFooter { get; set; } = true;

        /// <summary>
        ///     Should the notes use the same area as margins
        /// </summary>
        public bool UseMargins { get; set; } = true;

        /// <summary>
        ///     Should we print the title
        /// </summary>
        public bool PrintTitle { get; set; } = true;

        /// <summary>
        ///     The style of the notes text
        /// </summary>
        public TextStyles NoteStyle { get; set; } = new TextStyles();
        
        /// <summary>
        ///     The note title format
        /// </summary>
        public TextStyles TitleStyle { get; set; } = new TextStyles();
    }
}
