/*
 * Reads and writes document notes and their deficiency records through prebuilt static queries and
 * where clauses. The page number is stored one higher than the value that Note objects carry:
 * GetNote subtracts one after reading and SaveNote adds one before writing, then clears IsDirty.
 * When the instance is built from a Session, it attaches that session to each session state
 * through OnSessionAttach. GetMedRecordsMissingInfoText joins a note's text with the part of its
 * deficiency message that follows a separator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.Database;
using Meldanix.Types;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;
using System.Data;
using OrderType = Meldanix.Data.Legacy.OrderType;

namespace Meldanix.Core.Data
{
    internal class NoteDataAccess : DataAccessBase
    {
        /// <summary>
        /// Stays null when the string constructor is used, and OnSessionAttach then assigns null.
        /// </summary>
        private Session _session;

        public NoteDataAccess(string dataSourceName)
            : base(dataSourceName)
        {
        }

        public NoteDataAccess(Session session)
            : base(session.DataSourceName)
        {
            _session = session;
        }

        protected internal override void OnSessionAttach(Meldanix.Data.Legacy.ISessionState obj)
        {
            obj.SessionObject = _session;
        }

        private static IQuery _getNotesForDocumentQuery =
            Select.From<notetable>()
                .Where.Column(notetable.Columns.ITEMNUM).Equals.Value
            .EndQuery;

        [Obsolete("Do not use. GetNoteResults replaces this functionality. Sam T. 5-15-08")]
        internal NoteList GetNotesForDocument(Document document)
        {
            // Matches notes whose item number equals the document ID.
            return _getNotesForDocumentQuery.ExecuteListAs<NoteList>(NewDataOperation(), document.ID);
        }

        private static IQuery _getDocDeficiencyByNoteIDQuery =
            Select.From<docdeficiency>()
                .Where.Column(docdeficiency.Columns.NOTENUM).Equals.Value
            .EndQuery;

        private static IModifierQuery<notetable> _deleteNoteByIDQuery =
            Meldanix.Data.Delete<notetable>.Where.Column(notetable.Columns.NOTENUM).Equals.Value.
            EndQuery;

        internal docdeficiency getDocDeficiencyForNote(Note note)
        {
            return _getDocDeficiency.Execute<docdeficiency>(NewDataOperation(), note.ID);
        }

        internal stageddocdeficiency getStagedDocDeficiencyForNote(Note note)
        {
            return _getStagedDocDeficiency.Execute<stageddocdeficiency>(NewDataOperation(), note.ID);
        }

        internal NoteResults GetNoteResults(List<long> documentIDs, bool secure)
        {
            WhereClause whereClause = new WhereClause();
            foreach (long docID in documentIDs)
            {
                // Each ID is joined with Or, so notes belonging to any of the listed documents are
                // returned.
                whereClause.Add(notetable.Columns.ITEMNUM, docID, Connector.Or);
            }

            OrderClause orderclause = new OrderClause();
            // Notes are sorted by stored page and then by note number, which keeps notes on the
            // same page in ID order.
            orderclause.Add(notetable.Columns.NOTEPAGENUM, OrderType.Ascending);
            orderclause.Add(notetable.Columns.NOTENUM, OrderType.Ascending);
            NoteResults results = NewDataOperation().CreateResults<NoteResults>(whereClause, orderclause);
            // Secure is set after the results are created, so it is already in place when the
            // caller receives them.
            results.Secure = secure;
            return results;
        }

        internal void DeleteNote(Note note)
        {
            _deleteNoteByIDQuery.Execute(NewDataOperation(), note.ID);
        }

        internal Note GetNote(long id)
        {
            WhereClause whereclause = new WhereClause();
            whereclause.Add(notetable.Columns.NOTENUM, id);
            Note note = NewDataOperation().Select<Note>(whereclause);
            if (note != null)
            {
                // Turns the stored one-based page into the in-memory value; a stored 3 becomes 2.
                note.Page -= 1;
                note.IsDirty = false;
            }
            return note;
        }

        internal bool? SaveNote(Note note)
        {
            // An in-memory page 2 is written as 3, and the insert and update paths below set it
            // back to 2 afterwards.
            note.Page += 1;
            if (note.IsNew)
            {
                Insert(note);
                note.Page -= 1;
                note.IsDirty = false;
                // Returns true for an insert, false for an update of a dirty note, and null when
                // the note is neither new nor dirty.
                return true;
            }
            else if (note.IsDirty)
            {
                WhereClause clause = new WhereClause();
                clause.Add(notetable.Columns.NOTENUM, note.ID);
                NewDataOperation().Update(note, clause);
                note.Page -= 1;
                note.IsDirty = false;
                return false;
            }
            return null;
        }

        internal void SaveNotePrivacyOptions(Note note)
        {
            WhereClause clause = new WhereClause();
            clause.Add(notetable.Columns.NOTENUM, note.ID);
            // Only NOTEFLAGS is written, so the page offset used by SaveNote is not needed here.
            NewDataOperation().Update(note, clause, new string[] { notetable.Columns.NOTEFLAGS });
        }

        internal string GetMedRecordsMissingInfoText(Note n)
        {
            var n_ = _getDocDeficiencyByNoteIDQuery.Execute<docdeficiency>(NewDataOperation(), n.ID);

            if (n_ != null)
            {
                string fullMessage = n_.dfcymessage;
                // For example, for the message "abc~~~def" the separator sits at index 3, so the
                // substring starts at index 6 and the result is the note text, a newline, then
                // "def".
                int splitter = fullMessage.IndexOf("~~~");
                if (splitter > -1)
                {
                    string missingInfoText = fullMessage.Substring(splitter + "~~~".Length);
                    return n.Text + "\n" + missingInfoText;
                }
            }
            // Also reached when the note has no deficiency row or the message lacks the separator.
            return null;
        }

        private static IQuery _getDocDeficiency =
            Select.From<docdeficiency>()
                .Where.Column(docdeficiency.Columns.NOTENUM).Equals.Value
            .EndQuery;

        private static IQuery _getStagedDocDeficiency =
            Select.From<stageddocdeficiency>()
                .Where.Column(stageddocdeficiency.Columns.NOTENUM).Equals.Value
            .EndQuery;
    }
}
