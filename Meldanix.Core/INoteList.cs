using System.Collections.Generic;

namespace Meldanix.Core
{
    /// <summary>
    /// Note collection with filters for printing, redactions and revisions.
    /// </summary>
    public interface INoteList: IEnumerable<Note>
    {
        bool MustPrint { get; }

        /// <summary>
        /// Get any notes that are NOT masks AND are printable.
        /// </summary>
        IEnumerable<Note> GetPrintableNotes();

        /// <summary>
        /// Get any notes that are NOT masks AND are printable and on the supplied pages.
        /// An empty ranges will match everything.
        /// </summary>
        IEnumerable<Note> GetPrintableNotes(PageRangeSet pageRangeSet);

        /// <summary>
        /// Returns the notes that act as redactions.
        /// </summary>
        IEnumerable<Note> GetRedactions();

        /// <summary>
        /// Use this instead of getting them off the page (which is obsolete) and difficult to determine
        /// because we have to assume that the notes are in storage order.
        /// </summary>
        IEnumerable<Note> GetRevisionNotes(long id);
        IEnumerator<Note> GetEnumerator();
    }
}
