/*
 * Shape of the JSON body for the acknowledgment update: document, file type and revision ids plus
 * notes.
 */
namespace Meldanix.Controls.Web.GenericViewer
{
    internal class UpdateAcknowledgmentData
    {
        public long DocumentID { get; set; }
        public long FileTypeID { get; set; }
        public long RevisionID { get; set; }
        public Note[] NoteData { get; set; }

        /// <summary>
        /// One note's id and its new X and Y positions.
        /// </summary>
        internal class Note
        {
            public long ID { get; set; }
            public long XPos { get; set; }
            public long YPos { get; set; }
        }

    }
}
