namespace Meldanix.Rendering.Print
{
    /// <summary>
    /// One note printed on the notes page.
    /// </summary>
    public sealed class Note
    {
        /// <summary>
        ///     The note title
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        ///     The note body
        /// </summary>
        public string Body { get; set; }

        /// <summary>
        /// Overwritten by ContentPageSettings.JoinNotes with the page the note was gathered for.
        /// </summary>
        internal int PageIndex { get; set; }
    }
}
