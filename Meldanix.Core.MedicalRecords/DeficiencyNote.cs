/*
 * Wraps a stored note row and ties it to medical record deficiencies, signature text and burn
 * errors. Instances expose read-only note fields plus five virtual columns. They lazily load and
 * cache the related document, note, note type and user through the session. Static methods take a
 * burn error ID and load the burn error, its document deficiency and its notes. They then rewrite
 * note links, page numbers and types, or move one note's placement onto another. The
 * signature-text methods pick a physician from the assigned, completing and resident IDs and the
 * failure reason, and produce approved or pending note text.
 */
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System;

using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Common.MedicalRecords;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Types;
using Enumerable = System.Linq.Enumerable;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    /// This class represents a Medical Records Deficiency Note.
    /// </summary>
    [Meldanix.Data.Legacy.VirtualColumnAttribute("notetypeprivs", Meldanix.Data.DataType.Long, Property = "_notetypeprivs")]
    [Meldanix.Data.Legacy.VirtualColumnAttribute("physassignednum", Meldanix.Data.DataType.Long, Property = "_physassignednum")]
    [Meldanix.Data.Legacy.VirtualColumnAttribute("physcompletednum", Meldanix.Data.DataType.Long, Property = "_physcompletednum")]
    [Meldanix.Data.Legacy.VirtualColumnAttribute("resassignednum", Meldanix.Data.DataType.Long, Property = "_resassignednum")]
    [Meldanix.Data.Legacy.VirtualColumnAttribute("rescompletednum", Meldanix.Data.DataType.Long, Property = "_rescompletednum")]
    public class DeficiencyNote : CoreDataObjectContainerSessionBased<notetable>,
        Meldanix.Data.Legacy.IDataIndexed,
        Meldanix.Data.Legacy.IDataIndexedById,
        Meldanix.ICoreObjectIndexedById,
        Meldanix.Data.Legacy.IDataIndexedByName,
        Meldanix.ICoreObjectIndexedByName,
        Meldanix.ICoreObjectIndexed
    {
        #region Constructor

        public DeficiencyNote()
        {
        }

        #endregion

        #region Virtual Columns

        /// <summary>
        /// Names of the five virtual columns. Each matches a VirtualColumnAttribute on the class,
        /// so a renamed column must change in both places.
        /// </summary>
        internal class VirtualColumns
        {
            public const string NOTETYPEPRIVS = "notetypeprivs";
            public const string PHYSASSIGNEDNUM = "physassignednum";
            public const string PHYSCOMPLETEDNUM = "physcompletednum";
            public const string RESASSIGNEDNUM = "resassignednum";
            public const string RESCOMPLETEDNUM = "rescompletednum";
        }

        #endregion

        #region Virtual Fields

        /// <summary>
        /// Bound by name to the notetypeprivs virtual column through the Property value in the
        /// class attribute, so renaming this field breaks that binding. The four fields below are
        /// bound the same way to their columns.
        /// </summary>
        private long _notetypeprivs;

        private long _physassignednum;

        private long _physcompletednum;

        private long _resassignednum;

        private long _rescompletednum;

        #endregion

        #region Supplemental Object Data

        /// <summary>
        /// Lazily loaded companions of this note. Each is cached after its first non-null load, and
        /// a null result is retried on the next access.
        /// </summary>
        private Document _document;

        private Note _note;

        private NoteType _type;

        private UserInfo _user;

        /// <summary>
        /// Loads the document by DocumentID only on first use, overriding document query security
        /// checks just for that load. The using block ends the override even if FromID throws.
        /// </summary>
        internal Document Document
        {
            get
            {
                if (_document == null)
                {
                    using (Session.Security.OverrideDocumentQuerySecurityChecks())
                        _document = Document.FromID(Session, this.DocumentID);
                }
                return _document;
            }
        }

        internal Note Note
        {
            get
            {
                if (_note == null)
                {
                    // View_Notes and Use_Auto_Generated_Notes privilege checks are overridden
                    // while the notes are read, and the override ends when the block exits.
                    using (Session.Security.OverrideDocumentTypePrivilegeChecks(new System.Collections.Generic.List<Meldanix.DocumentPrivilege> { DocumentPrivilege.View_Notes, DocumentPrivilege.Use_Auto_Generated_Notes }))
                    {
                        // Searches only the default rendition of the latest revision and takes the
                        // first note whose ID matches this one. If none matches, Note stays null
                        // and the scan runs again on the next access.
                        foreach (Note item in Document.DefaultRenditionOfLatestRevision.Notes)
                        {
                            if (item.ID == this.ID)
                            {
                                _note = item;
                                break;
                            }
                        }
                    }
                }

                return _note;
            }
        }

        public NoteType Type
        {
            get
            {
                if (_type == null)
                {
                    // Looks up the note type number among the note types of the session's data
                    // source, and caches the result once found.
                    _type = NoteType.GetNoteTypes(Session.DataSourceName).Find(dataObject.notetypenum);
                }
                return _type;
            }
        }

        public UserInfo User
        {
            get
            {
                if (_user == null)
                {
                    // Finds the note's user number in the cached user info for the session's data
                    // source.
                    CachedUserInfoProvider tempUsers = UserInfoList.GetCachedUserInfo(Session.DataSourceName);
                    _user = tempUsers.Find(dataObject.usernum);
                }
                return _user;
            }
        }

        #endregion

        #region Note: Read-Only Properties

        public System.DateTime DateAdded
        {
            get
            {
                return dataObject.entrydate;
            }
        }

        public long DocumentID
        {
            get
            {
                return dataObject.itemnum;
            }
        }

        public long DocumentRevisionID
        {
            get
            {
                return dataObject.docrevnum;
            }
        }

        public long Flags
        {
            get
            {
                return dataObject.noteflags;
            }
        }

        /// <summary>
        /// Height and Width come from the note's y and x lengths; XPos and YPos come from its
        /// column and row positions.
        /// </summary>
        public long Height
        {
            get
            {
                return dataObject.noteylen;
            }
        }

        public long ID
        {
            get
            {
                return dataObject.notenum;
            }
        }

        /// <summary>
        /// Always an empty string, whatever the note holds.
        /// </summary>
        public string Name
        {
            get
            {
                return "";
            }
        }

        /// <summary>
        /// The five properties below read the virtual-column fields, not dataObject, so they hold
        /// only what the data layer put into those fields.
        /// </summary>
        public long NoteTypePrivileges
        {
            get
            {
                return _notetypeprivs;
            }
        }

        public long PageNumber
        {
            get
            {
                return dataObject.notepagenum;
            }
        }

        public long PhysicianAssignedID
        {
            get
            {
                return _physassignednum;
            }
        }

        public long PhysicianCompletedID
        {
            get
            {
                return _physcompletednum;
            }
        }

        public long ResidentAssignedID
        {
            get
            {
                return _resassignednum;
            }
        }

        public long ResidentCompletedID
        {
            get
            {
                return _rescompletednum;
            }
        }

        public string Text
        {
            get
            {
                return dataObject.notetext;
            }
        }

        public string Title
        {
            get
            {
                return dataObject.notetitle;
            }
        }

        public long Width
        {
            get
            {
                return dataObject.notexlen;
            }
        }

        public long XPos
        {
            get
            {
                return dataObject.notexposcol;
            }
        }

        public long YPos
        {
            get
            {
                return dataObject.noteyposrow;
            }
        }

        #endregion

        /// <summary>
        /// Fetches one note by ID through a new data access object for the session.
        /// </summary>
        internal static DeficiencyNote GetNote(Session session, long noteID)
        {
            DeficiencyNoteDataAccess deficiencyNoteDAO = new DeficiencyNoteDataAccess(session);
            return deficiencyNoteDAO.GetNote(noteID);
        }

        /// <summary>
        /// Removes the specified note from the document
        /// </summary>
        /// <param name="session">The session being used</param>
        /// <param name="documentID">The document ID</param>
        /// <param name="noteID">The note ID to be removed</param>
        internal static void Delete(Session session, long documentID, int noteID)
        {
            // Loads the document with query security checks overridden only for the load, then
            // finds the note by ID and removes it. StoreNotes comes after RemoveNote, so the
            // stored notes already lack the removed one.
            Document document = null;
            using (session.Security.OverrideDocumentQuerySecurityChecks())
            {
                document = Document.FromID(session, documentID);
            }

            var noteToDelete = document.Notes.Find(noteID);
            document.RemoveNote(noteToDelete);
            document.StoreNotes();
        }

        /// <summary>
        /// Moves the burn error's deficiency to the new note's page. It then gives the burn error's
        /// old note the new note's page, position and size and deletes the new note, so the burn
        /// error keeps pointing at its existing note ID.
        /// </summary>
        public static void ReplaceExistingDeficiencyNoteWithNewNote(Session session, long burnErrorID, long newNoteID)
        {
            BurnError burnError = BurnError.GetBurnError(session, burnErrorID);
            Document doc = Document.FromID(session, burnError.DocumentID);
            Note oldNote = Note.FromID(session, burnError.NoteID);
            Note newNote = Note.FromID(session, newNoteID);

            DocumentDeficiency deficiency = DocumentDeficiency.GetDeficiency(session, burnError.DeficiencyID);
            // The deficiency page is the note page plus one: a new note with Page 2 sets
            // PageNumber 3. The value is reassigned only when it differs.
            if (deficiency.PageNumber != (newNote.Page + 1))
            {
                deficiency.PageNumber = newNote.Page + 1;
            }
            deficiency.DirtyKey = 1;
            deficiency.Save();

            // The deficiency is saved before the notes are swapped, so a failure in the swap
            // leaves the deficiency page already updated.
            replaceExistingNoteWithNewNote(doc, oldNote, newNote);
        }

        /// <summary>
        /// Same note swap as above, but the deficiency is left untouched.
        /// </summary>
        public static void ReplacePhysicianAcknowledgement(Session session, long burnErrorID, long newNoteID)
        {
            BurnError burnError = BurnError.GetBurnError(session, burnErrorID);
            Document doc = Document.FromID(session, burnError.DocumentID);
            Note oldNote = Note.FromID(session, burnError.NoteID);
            Note newNote = Note.FromID(session, newNoteID);

            replaceExistingNoteWithNewNote(doc, oldNote, newNote);
        }

        /// <summary>
        /// Copies only page, position and size; the old note keeps its own text, type and ID. It is
        /// saved first and the new note is deleted afterward, so if the delete fails the old note
        /// already holds the new placement.
        /// </summary>
        private static void replaceExistingNoteWithNewNote(Document document, Note oldNote, Note newNote)
        {
            //Update the values of the old note to the values of the new note
            oldNote.Page = newNote.Page;
            oldNote.Position = newNote.Position;
            oldNote.Size = newNote.Size;
            oldNote.Save(document);

            //Delete the new note
            newNote.Delete(document);
        }

        /// <summary>
        /// Updates the burn error and deficiency with the new conversion signature note created by the password burn
        /// When an annotation is converted into a signature a new note is created. This will update the links between
        /// the new signature note, the deficiency, and the burn error.
        /// </summary>
        /// <param name="session">The session being used</param>
        /// <param name="burnErrorID">The burn error ID</param>
        /// <param name="noteID">The new note ID</param>
        /// <param name="pageNumber">The page on which the new note was written</param>
        public static void ConvertToSignatureDeficiency(Session session, long burnErrorID, long noteID, long pageNumber, bool isDual)
        {
            //Update the deficiency
            BurnError burnError = BurnError.GetBurnError(session, burnErrorID);
            DocumentDeficiency deficiency = DocumentDeficiency.GetDeficiency(session, burnError.DeficiencyID);
            // The old note ID is captured before NoteID is overwritten, because that note is
            // deleted below once the deficiency points at the new one.
            long oldNoteID = deficiency.NoteID;
            deficiency.NoteID = noteID;
            // isDual true makes the type SignatureDual and false makes it Signature. The page is
            // stored one-based, so pageNumber 0 becomes 1.
            deficiency.Type = isDual ? DeficiencyType.SignatureDual : DeficiencyType.Signature;
            deficiency.PageNumber = pageNumber + 1;
            deficiency.DirtyKey = 1;
            deficiency.Save();

            //Delete the old annotation - we don't want two deficiencies linked to the same note
            Note oldNote = Note.FromID(session, oldNoteID);
            // If the old note no longer exists, only the deficiency update happens.
            if (oldNote != null)
            {
                oldNote.Delete(Document.FromID(session, burnError.DocumentID));
            }
        }

        /// <summary>
        /// Updates the burn error and deficiency with the new note created by feedback according to an ocr-zone (highlight).
        /// When an annotation is converted into a highlight a new note is created. This will update the links between
        /// the new highlight note, the deficiency, and the burn error.
        /// </summary>
        /// <param name="session">The session being used</param>
        /// <param name="burnErrorID">The burn error ID</param>
        /// <param name="noteID">The new note ID</param>
        /// <param name="pageNumber">The page on which the new note was written</param>
        public static void UpdateDeficiencyWithNewNote(Session session, long burnErrorID, long noteID, long pageNumber)
        {
            //Update the deficiency
            BurnError burnError = BurnError.GetBurnError(session, burnErrorID);
            DocumentDeficiency deficiency = DocumentDeficiency.GetDeficiency(session, burnError.DeficiencyID);
            // A missing deficiency makes this method do nothing. The deficiency's previous note is
            // not deleted here, unlike in ConvertToSignatureDeficiency.
            if (deficiency != null)
            {
                deficiency.NoteID = noteID;
                deficiency.PageNumber = pageNumber + 1;
                deficiency.DirtyKey = 1;
                deficiency.Save();
            }
        }

        /// <summary>
        /// Rewrites the note text of a completed signature deficiency after a burn failure. Item1
        /// is the failure reason, Item2 the deficiency ID and Item3 its type.
        /// </summary>
        public static void UpdateCompletedSignature(Session session,
            Tuple<BurnFailureReason, long, DeficiencyType> burnError)
        {
            // Looks up physician query deficiencies using Item2 and keeps the one whose ID equals
            // Item2. Finding one, or having a PasswordBurn type, makes the method return without
            // any change.
            var completedDeficiency =
                Enumerable.FirstOrDefault(
                    Enumerable.Where(Deficiency.GetPhysicianQueryDeficienciesForDocument(
                            session, burnError.Item2),
                        d => d.ID == burnError.Item2));

            if (burnError.Item3 == DeficiencyType.PasswordBurn || completedDeficiency != null)
            {
                return;
            }

            var deficiency = Deficiency.GetDeficiency(session, burnError.Item2, burnError.Item3) as DocumentDeficiency;
            // The note is read before branching but is written only in the non-ED branch.
            Note note = Note.FromID(session, deficiency.NoteID, false);
            // Covering means the completing physician differs from the assigned one. For example,
            // assigned 12 with completed 15 is covering, and so is assigned 12 with completed 0.
            bool covering = (deficiency.PhysicianAssignedID != deficiency.PhysicianCompletedID);

            Physician physician;
            // The completing physician signs when covering or when the failure is a conversion
            // mismatch; otherwise the assigned physician signs.
            if (covering || burnError.Item1 == BurnFailureReason.ConversionMismatch)
            {
                physician = Physician.FromID(session, deficiency.PhysicianCompletedID, false);
            }
            else
            {
                physician = Physician.FromID(session, deficiency.PhysicianAssignedID, false);
            }

            // Falls back to the assigned resident only when no physician was found, the failure
            // was the physician account password, and the medical system settings allow
            // secondary-only deficiencies.
            if (physician == null
                && burnError.Item1 == BurnFailureReason.PhysicianAccountPassword
                && MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName)
                    .AllowSecondaryOnlyDeficiencies)
            {
                physician = Physician.FromID(session, deficiency.ResidentAssignedID, false);
            }

            // ED deficiencies keep only the message text before the first "~~~"; a marker at index
            // 0, or no marker, leaves the message whole. For example, "Approved~~~extra" becomes
            // "Approved". The approved document notes are then updated through the physician,
            // which must be non-null here.
            if (deficiency.Type == DeficiencyType.ED)
            {
                int startChars = deficiency.DeficiencyMessage.IndexOf("~~~");
                if (startChars > 0)
                {
                    deficiency.DeficiencyMessage = deficiency.DeficiencyMessage.Substring(0, startChars);
                }
                physician.updateApprovedDocumentNotes(deficiency, deficiency.PhysicianDecisionDate, deficiency.DeficiencyMessage, session, covering);
            }
            else
            {
                // Every other type gets its note text from GetCompletedSignatureText and saves the
                // note against the deficiency's document.
                note.Text = GetCompletedSignatureText(session, burnError.Item1, physician, deficiency);
                note.Save(deficiency.CoreDocument);
            }
        }

        /// <summary>
        /// Returns the completing physician when it differs from the assigned one, else the
        /// assigned physician. With completed ID 0 and assigned 12, it looks up ID 0.
        /// </summary>
        public static Physician GetPhysicianFromDeficiency(Session session, DocumentDeficiency documentDeficiency)
        {
            Physician physician;
            if (documentDeficiency.PhysicianAssignedID != documentDeficiency.PhysicianCompletedID)
            {
                physician = Physician.FromID(session, documentDeficiency.PhysicianCompletedID, false) as Physician;
            }
            else
            {
                physician = Physician.FromID(session, documentDeficiency.PhysicianAssignedID, false) as Physician;
            }
            return physician;
        }

        //Finds the correct text for the signature deficiency note and returns it
        public static string GetCompletedSignatureText(Session session, BurnFailureReason burnError, long deficiencyID, DeficiencyType deficiencyType)
        {
            // Returns an empty string when no DocumentDeficiency is found for the ID and type, or
            // when no physician resolves for it.
            string noteText = string.Empty;
            var deficiency = Deficiency.GetDeficiency(session, deficiencyID, deficiencyType) as DocumentDeficiency;
            if (deficiency != null)
            {
                var physician = DeficiencyNote.GetPhysicianFromDeficiency(session, deficiency);
                if (physician != null)
                {
                    noteText = GetCompletedSignatureText(session, burnError, physician, deficiency);
                }
            }
            return noteText;
        }

        /// <summary>
        /// Builds the approved-signature note text for a document deficiency from the failure
        /// reason. Covering starts as whether the assigned physician differs from the completing
        /// one, and can be cleared in the resident case.
        /// </summary>
        public static string GetCompletedSignatureText(Session session, BurnFailureReason burnErrorReason, Physician physician, DocumentDeficiency deficiency)
        {
            bool covering = (deficiency.PhysicianAssignedID != deficiency.PhysicianCompletedID);
            string noteText = string.Empty;

            switch (burnErrorReason)
            {
                case BurnFailureReason.ConversionMismatch:
                case BurnFailureReason.ResidentAccountPassword:
                case BurnFailureReason.PhysicianAccountPassword:
                case BurnFailureReason.InactivePhysician:
                    {
                        // Dual signatures include the resident plus both the resident and
                        // physician decision dates.
                        if (deficiency.Type == DeficiencyType.SignatureDual)
                        {
                            noteText = Physician.GetApprovedDualSignatureDeficiencyNoteText(session, physician, deficiency.ResidentAssignedID, deficiency.ResidentDecisionDate, deficiency.PhysicianDecisionDate, covering, deficiency.PhysicianAssignedID);
                        }
                        else
                        {
                            long assignedID = deficiency.PhysicianAssignedID;
                            System.DateTime decisionDate = deficiency.PhysicianDecisionDate;
                            // Applies when the resident's account password caused the failure,
                            // secondary-only deficiencies are allowed, and no physician completed
                            // the deficiency. The text is then written for the resident: the
                            // completing resident signs, the assigned resident is named, and
                            // covering is off.
                            if (burnErrorReason == BurnFailureReason.ResidentAccountPassword
                                && MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).AllowSecondaryOnlyDeficiencies
                                && deficiency.PhysicianCompletedID == 0)
                            {
                                covering = false;
                                assignedID = deficiency.ResidentAssignedID;
                                physician = Physician.FromID(session, deficiency.ResidentCompletedID, true) as Physician;
                                decisionDate = deficiency.ResidentDecisionDate;
                            }
                            noteText = Physician.GetApprovedSignatureDeficiencyNoteText(session, physician, decisionDate, covering, assignedID);
                        }
                        break;
                    }
                case BurnFailureReason.PasswordBurn:
                    {
                        // PasswordBurn always uses the single-signature text with the physician
                        // decision date.
                        noteText = Physician.GetApprovedSignatureDeficiencyNoteText(session, physician, deficiency.PhysicianDecisionDate, covering, deficiency.PhysicianAssignedID);
                        break;
                    }
                case BurnFailureReason.PostCoword:
                case BurnFailureReason.SystemCompletedWithDictation:
                    {
                        // this can only be for a signature or dual sig post-dictation:
                        if (deficiency.Type == DeficiencyType.Feedback || (deficiency.Type == DeficiencyType.Coword && deficiency.PhysicianAssignedID > 0 && deficiency.ResidentAssignedID > 0))
                        {
                            noteText = Physician.GetApprovedDualSignatureDeficiencyNoteText(session, physician, deficiency.ResidentAssignedID, deficiency.ResidentDecisionDate, deficiency.PhysicianDecisionDate, covering, deficiency.PhysicianAssignedID);
                        }
                        else
                        {
                            noteText = Physician.GetApprovedSignatureDeficiencyNoteText(session, physician, deficiency.PhysicianDecisionDate, covering, deficiency.PhysicianAssignedID);
                        }
                        break;
                    }
                default:
                    {
                        // Any other failure reason throws NotImplementedException, so a new
                        // BurnFailureReason needs a case here before it reaches this method.
                        throw new NotImplementedException();
                    }
            }
            return noteText;
        }

        /// <summary>
        /// Sets a signature deficiency's note to its pending-signature text. Non-signature
        /// deficiencies and completed or verified ones are left as they are.
        /// </summary>
        internal static void UpdatePendingSignature(Session session, DocumentDeficiency deficiency)
        {
            if (!deficiency.Type.IsSignatureDeficiency())
            {
                return;
            }

            if (deficiency.Status.IsCompletedOrVerified())
            {
                return;
            }

            Note note = Meldanix.Core.Note.FromID(session, deficiency.NoteID, false);
            // A note whose type cannot hold updated signature text is an error, reported with a
            // localized message.
            if (!note.NoteType.IsUpdatableSignatureTextType())
            {
                throw new MedicalRecordsInvalidOptionException(Strings.GetString("STR_RC_DEFICIENCY_NOTE_TEXT_INVALID_TYPE"));
            }

            string noteText = string.Empty;
            // Single signatures name the assigned physician, else the assigned resident. With
            // neither above zero, the text stays empty and the note is saved with empty text. The
            // same happens for any signature type other than Signature and SignatureDual.
            if (DeficiencyType.Signature == deficiency.Type)
            {
                if (deficiency.PhysicianAssignedID > 0)
                {
                    noteText = Physician.GetPendingSignatureDeficiencyNoteText(session, deficiency.PhysicianAssignedID);
                }
                else if (deficiency.ResidentAssignedID > 0)
                {
                    noteText = Physician.GetPendingSignatureDeficiencyNoteText(session, deficiency.ResidentAssignedID);
                }
            }
            if (DeficiencyType.SignatureDual == deficiency.Type)
            {
                // A dual signature already marked CoveredSigned also passes the resident decision
                // date to the pending text.
                if (DeficiencyStatus.CoveredSigned == deficiency.Status)
                {
                    noteText = Physician.GetPendingDualSignatureDeficiencyNoteText(session, deficiency.PhysicianAssignedID, deficiency.ResidentAssignedID, deficiency.ResidentDecisionDate);
                }
                else
                {
                    noteText = Physician.GetPendingDualSignatureDeficiencyNoteText(session, deficiency.PhysicianAssignedID, deficiency.ResidentAssignedID);
                }
            }

            note.Text = noteText;
            note.Save(deficiency.CoreDocument);
        }

        /// <summary>
        /// Removes this note from its document, then reloads the notes to check the result. It
        /// returns true only when the ID is no longer found after RefreshNotes.
        /// </summary>
        internal bool Delete()
        {
            Document document = null;
            using (Session.Security.OverrideDocumentQuerySecurityChecks())
            {
                document = Document.FromID(Session, this.DocumentID);
            }
            Note note = document.Notes.Find(this.ID);
            document.RemoveNote(note);
            document.RefreshNotes();
            return (document.Notes.Find(this.ID) == null);
        }

        /// <summary>
        /// Reports whether the current user is covering for the physician specified.
        /// </summary>
        /// <param name="physicianUserID">The physician user ID to check</param>
        /// <returns></returns>
        private bool IsCoveringForPhysician(long physicianUserID)
        {
            bool isCoveringForPhysician = false;

            // Only the session user is checked. If that user is not a physician the answer is
            // false; otherwise it is true when that physician's covered-for-full-completion list
            // contains the given user ID.
            Physician currPhysician = Physician.FromUser(this.Session, this.Session.User);
            if (currPhysician != null)
            {
                if (currPhysician.GetCoveredPhysForFullCompletion(this.Session).Find(physicianUserID) != null)
                {
                    isCoveringForPhysician = true;
                }
            }

            return isCoveringForPhysician;
        }

        internal bool CheckIsNoteGrayedOut(long userID)
        {
            // A note with no assigned physician (ID 0) is never grayed out. Otherwise it is grayed
            // out unless userID is the assigned physician or resident, or the session user covers
            // the assigned physician. For example, assigned 5, resident 7 and userID 7 gives
            // false.
            bool grayedOut = PhysicianAssignedID != 0;
            if (grayedOut)
            {
                if (PhysicianAssignedID == userID || ResidentAssignedID == userID || IsCoveringForPhysician(PhysicianAssignedID))
                {
                    grayedOut = false;
                }
            }

            return grayedOut;
        }
    }
}
