namespace Meldanix.Core.Mobile
{
    /// <summary>
    /// Defines all the information to position and draw a <see cref="Note"/>.
    /// </summary>
    public sealed class NoteDisplayInfo
    {
        /// <summary>
        /// Internal so that only this assembly computes the position and the gravity-adjusted size;
        /// the values are stored as given.
        /// </summary>
        internal NoteDisplayInfo(Meldanix.Core.Note note, long noteX, long noteY, long noteWidth, long noteHeight)
        {
            this.Note = note;
            NoteX = noteX;
            NoteY = noteY;
            NoteWidth = noteWidth;
            NoteHeight = noteHeight;
        }

        /// <summary>
        /// Gets the <see cref="Note"/>.
        /// </summary>
        public Note Note { get; private set; }

        /// <summary>
        /// Gets the location along the x-axis to draw the note's top-left corner.
        /// </summary>
        public long NoteX { get; private set; }

        /// <summary>
        /// Gets the location along the y-axis to draw the note's top-left corner.
        /// </summary>
        public long NoteY { get; private set; }

        /// <summary>
        /// Gets the adjusted width of the note based on the gravity.
        /// </summary>
        public long NoteWidth { get; private set; }

        /// <summary>
        /// Gets the adjusted height of the note based on the gravity.
        /// </summary>
        public long NoteHeight { get; private set; }
    }
}
