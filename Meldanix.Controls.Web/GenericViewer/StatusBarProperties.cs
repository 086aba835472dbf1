namespace Meldanix.Controls.Web.GenericViewer
{
    /// <summary>
    /// Represents the data related to a note count, collaboration, and discussion threads but in a serializable object
    /// </summary>
    public class StatusBarProperties
    {
        /// <summary>
        /// The number of notes on a page and version
        /// </summary>
        public long NoteCount { get; set; }

        /// <summary>
        /// Whether collaboration is licensed
        /// </summary>
        public bool IsCollaborationLicensed { get; set; }

        /// <summary>
        /// Value for Thread Count which is used to display how many Discussion Threads are with an document
        /// </summary>
        public long ThreadCount { get; set; }
    }
}
