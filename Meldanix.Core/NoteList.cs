using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Data.Legacy;

namespace Meldanix.Core
{
    /// <summary>
    /// A wrapper around a list of notes with helper methods
    /// </summary>
    public class NoteList : DataObjectList<Note>, INoteList
    {
        /// <summary>
        /// Returns whether this annotation set must be printed
        /// </summary>
        public bool MustPrint
        {
            get { return this.Any(n => n.AlwaysPrint); }
        }

        /// <summary>
        /// Enumerates the notes that should show up on a given revision of a document.
        /// </summary>
        /// <param name="id">The revision id to enumerate.</param>
        public IEnumerable<Note> GetRevisionNotes(long id)
        {
            foreach (Note note in this)
            {
                // Notes marked to display on all revisions are included whatever their revision
                // id.
                if (note.DocumentRevisionID == id || note.DisplayOnAllRevisions)
                    yield return note;
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the <see cref="DataObjectList{T}"/>.
        /// </summary>
        /// <returns>Returns an enumerator that iterates through the <see cref="DataObjectList{T}"/>.</returns>
        public new IEnumerator<Note> GetEnumerator()
        {
            return base.GetEnumerator();
        }

        /// <summary>
        /// Enumerates redaction notes.
        /// </summary>
        public IEnumerable<Note> GetRedactions()
        {
            foreach (Note note in this)
            {
                if (note.IsRedaction)
                    yield return note;
            }
        }

        /// <summary>
        /// Gets the printable notes
        /// </summary>
        /// <returns>A list of notes that are set to print</returns>
        public virtual IEnumerable<Note> GetPrintableNotes()
        {
            return this.Where(note => !note.NeverPrint);
        }

        /// <summary>
        /// Gets the printable notes taking into account the page range set that is being selected
        /// </summary>
        /// <param name="pageRangeSet">The page range set.</param>    
        public IEnumerable<Note> GetPrintableNotes(PageRangeSet pageRangeSet)
        {
            // A null range or an explicit all-pages range skips page filtering.
            if (pageRangeSet == null || pageRangeSet.IsExplicitAllPages)
            {
                return this.GetPrintableNotes();
            }

            return this.getPrintableNotesForPageRangeInternal(pageRangeSet);
        }

        private IEnumerable<Note> getPrintableNotesForPageRangeInternal(PageRangeSet pageRangeSet)
        {
            Guard.VerifyArgumentNotNull(pageRangeSet, "pageRangeSet");
            List<Int64> pageIDs = pageRangeSet.ToPageList();

            foreach (Note note in this.GetPrintableNotes())
            {
                // Notes shown on all pages pass even when their page is not in the range. Contains
                // is a linear search, so the cost is notes times pages.
                if (pageIDs.Contains(note.Page) || note.DisplayOnAllPages)
                {
                    yield return note;
                }
            }
        }
    }
}
