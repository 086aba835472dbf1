using Meldanix;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Common.MedicalRecords;
using Meldanix.Types;
using Meldanix.Core.MedicalRecords.Serialization;
using Extensions = Meldanix.EnumerableUtils;
using Meldanix.Core.Healthcare;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Common.Core.Healthcare;

namespace Meldanix.Core.MedicalRecords.Facade
{
    /// <summary>
    /// Provides services for Burn Errors Admin Charts Lists
    /// </summary>
    internal class BurnErrorsAdminModule : MRMModuleBase
    {
        #region - - - - - - Properties - - - - - -
        protected override UIContextType[] AllowedDisplayColumns
        {
            get { return new UIContextType[] { UIContextType.BurnError }; }
        }
        #endregion

        #region - - - - - - Constructors - - - - - -

        /// <summary>
        /// Initializes a new instance of the <see cref="BurnErrorsAdminModule"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        internal BurnErrorsAdminModule(Session session)
            : base(session, MedicalRecordsContextType.BurnErrorAdmin)
        {
        }

        #endregion

        #region - - - - - - Methods - - - - - -

        /// <summary>
        /// Assigns the to other author.
        /// </summary>
        /// <param name="burnErrorID">The burn error ID.</param>
        /// <param name="defID">The deficiency ID.</param>
        /// <param name="defType">The deficiency type.</param>
        /// <param name="newPhysicianID">The new physician ID.</param>
        /// <param name="newResidentID">The new resident ID.</param>
        /// <param name="failures">The failures.</param>
        /// <returns>error message</returns>
        internal string AssignToOther(long burnErrorID, long defID, long defType, long newPhysicianID, long newResidentID, out List<ChangeDeficiencyFailureReason> failures)
        {
            string failReason = null;
            failures = new List<ChangeDeficiencyFailureReason>();
            // The burn error must exist and be marked as fixed before the signed deficiency is
            // reassigned.
            BurnError burnError = BurnError.GetBurnError(Session, burnErrorID);
            if (burnError == null)
            {
                failReason = Strings.GetString("STR_RC_REASSIGN_SIGNED_DEFICIENCY_FAILED");
                ErrorViewerWriter.Write(-1, failReason, Microsoft.Extensions.Logging.LogLevel.Error);
            }
            else if (burnError.MarkAsFixed())
            {
                // The deficiency is keyed by burn failure reason, deficiency ID and deficiency
                // type.
                var defKey = new System.Tuple<BurnFailureReason, long, DeficiencyType>(burnError.Reason, defID, (DeficiencyType)defType);
                failures = Deficiency.ReassignSignedDeficiency(Session, defKey, newPhysicianID, newResidentID);
                // The completed signature is updated only when the reassignment had no failures
                // and the deficiency is not a document deficiency.
                if (failures.Count == 0 && defType != (long)DeficiencyType.Document)
                {
                    DeficiencyNote.UpdateCompletedSignature(Session, defKey);
                }
            }
            else
            {
                failReason = Strings.GetString("STR_RC_MARK_BURN_ERROR_AS_FIXED_FAILED");
                ErrorViewerWriter.Write(-1, failReason, Microsoft.Extensions.Logging.LogLevel.Error);
            }
            // Null means success; otherwise a localized failure message that has already been
            // logged.
            return failReason;
        }

        /// <summary>
        /// Converts the deficiency's note from being a note reference to a within-document note.
        /// </summary>
        /// <param name="burnErrorID">The burn error ID.</param>
        /// <param name="noteID">The note ID.</param>
        /// <param name="pageNumber">The page number.</param>
        /// <param name="isDual">if the deficiency signature is dual.</param>
        internal void ConvertToSignatureDeficiency(long burnErrorID, long noteID, long pageNumber, bool isDual)
        {
            DeficiencyNote.ConvertToSignatureDeficiency(Session, burnErrorID, noteID, pageNumber, isDual);
        }

        /// <summary>
        /// Deletes the deficiency.
        /// </summary>
        /// <param name="burnErrorID">The burn error ID.</param>
        /// <param name="defID">The deficiency ID.</param>
        /// <param name="defType">The deficiency type.</param>
        /// <returns>error message</returns>
        internal string DeleteDeficiency(long burnErrorID, long defID, long defType)
        {
            string failReason = null;
            // The deficiency is checked before the burn error, so a missing deficiency fails
            // without touching the burn error.
            var identifier = Deficiency.GetDeficiency(Session, defID, (DeficiencyType)defType);
            if (identifier == null)
            {
                failReason = Strings.GetString("STR_RC_DELETE_DEFICIENCY_FAILED");
                ErrorViewerWriter.Write(-1, failReason, Microsoft.Extensions.Logging.LogLevel.Error);
                return failReason;
            }
            BurnError burnError = BurnError.GetBurnError(Session, burnErrorID);
            if (burnError == null)
            {
                failReason = Strings.GetString("STR_RC_DELETE_DEFICIENCY_FAILED");
                ErrorViewerWriter.Write(-1, failReason, Microsoft.Extensions.Logging.LogLevel.Error);
                return failReason;
            }
            if (burnError.MarkAsFixed())
            {
                // When the document's chart cannot be identified, the document deficiency is
                // deleted outright instead of through the signed delete.
                if (burnError.Reason == BurnFailureReason.DocumentChartCannotBeIdentified)//Admin can delete signed deficiency in NTD failure
                {
                    DocumentDeficiency.Delete(this.Session, identifier as DocumentDeficiency);
                }
                else
                {
                    identifier.DeleteSigned();
                }
            }
            else
            {
                failReason = Strings.GetString("STR_RC_MARK_BURN_ERROR_AS_FIXED_FAILED");
                ErrorViewerWriter.Write(-1, failReason, Microsoft.Extensions.Logging.LogLevel.Error);
            }
            return failReason;
        }

        /// <summary>
        /// Deletes the note.
        /// </summary>
        /// <param name="burnErrorID">The burn error ID.</param>
        /// <param name="burnFailureReason">The burn failure reason.</param>
        /// <param name="noteID">The note ID.</param>
        /// <param name="documentID">The document ID.</param>
        /// <returns>error message</returns>
        internal string DeleteNote(long burnErrorID, long burnFailureReason, long noteID, long documentID)
        {
            string failReason = null;
            // The failure message is chosen up front from the failure reason and returned on every
            // early exit.
            if (burnFailureReason == (long)BurnFailureReason.DeficiencySignatureToOrFromWrongDocument)
                failReason = Strings.GetString("STR_RC_DELETE_INVALID_NOTE_FAILED");
            else
                failReason = Strings.GetString("STR_RC_DELETE_ORPHANED_NOTE_FAILED");

            Note note = null;
            Document document = Document.FromID(Session, documentID);
            try
            {
                // The note lookup can throw if the note is already gone; that case is treated as a
                // missing note.
                note = Note.FromID(Session, noteID);
            }
            catch (Exception)
            {
                //Do nothing, handled below with note = null check
                //The code to get the note can throw a null warning if the note has been removed from the database already
            }

            if (note == null || document == null)
            {
                ErrorViewerWriter.Write(-1, failReason, Microsoft.Extensions.Logging.LogLevel.Error);
                return failReason;
            }
            BurnError burnError = BurnError.GetBurnError(Session, burnErrorID);
            if (burnError == null)
            {
                ErrorViewerWriter.Write(-1, failReason, Microsoft.Extensions.Logging.LogLevel.Error);
                return failReason;
            }
            if(burnError.MarkAsFixed())
            {
                note.Delete(document);
                // An empty string is returned on success, not null as in the other methods of this
                // class.
                failReason = string.Empty;
            }
            else
            {
                failReason = Strings.GetString("STR_RC_MARK_BURN_ERROR_AS_FIXED_FAILED");
                ErrorViewerWriter.Write(-1, failReason, Microsoft.Extensions.Logging.LogLevel.Error);
            }
            return failReason;
        }

        /// <summary>
        /// Gets a list of facilities the user is authorized to view
        /// </summary>
        /// <returns></returns>
        internal MedicalFacilityList GetAuthorizedFacilities()
        {
             return BurnError.GetAuthorizedFacilities(Session);
        }

        /// <summary>
        /// Gets the Burn errors for the specified facility.
        /// </summary>
        /// <param name="facilityID">The facility ID.</param>
        /// <returns>the list of Burn errors</returns>
        internal SearchResultsWrapper<BurnErrorList> GetBurnErrorsByFacility(long facilityID)
        {
            var burnErrors = BurnError.GetBurnErrors(Session, facilityID);
            var totalResultsCount = burnErrors.Count;
            MRMConfidentialityHelper.FilterBurnErrors(Session, burnErrors);
            return new SearchResultsWrapper<BurnErrorList>(totalResultsCount, burnErrors.Count, burnErrors);
        }

        /// <summary>
        /// Marks the burn error as fixed
        /// </summary>
        /// <param name="burnErrorID">The request ID.</param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        internal bool MarkBurnErrorAsFixed(long burnErrorID)
        {
            bool markedAsFixed = false;
            BurnError burnError = BurnError.GetBurnError(Session, burnErrorID);
            if (burnError != null)
            {
                // A missing burn error returns false, the same as a failed mark.
                markedAsFixed = burnError.MarkAsFixed();
            }
            return markedAsFixed;
        }

        /// <summary>
        ///Replaces an existing deficiency note that has a missing note number with a new note.
        /// </summary>
        /// <param name="burnErrorID">The burn error ID.</param>
        /// <param name="newNoteID">The new note ID.</param>
        internal void ReplaceExistingDeficiencyNoteWithNewNote(long burnErrorID, long newNoteID)
        {
            DeficiencyNote.ReplaceExistingDeficiencyNoteWithNewNote(Session, burnErrorID, newNoteID);
        }

        /// <summary>
        /// Replaces a deficiency physician acknowledgement with a new note.
        /// </summary>
        /// <param name="burnErrorID">The burn error ID.</param>
        /// <param name="newNoteID">The new note ID.</param>
        internal void ReplacePhysicianAcknowledgement(long burnErrorID, long newNoteID)
        {
            DeficiencyNote.ReplacePhysicianAcknowledgement(Session, burnErrorID, newNoteID);
        }

        /// <summary>
        /// Updates the deficiency with missing note num.
        /// </summary>
        /// <param name="burnErrorID">The burn error ID.</param>
        /// <param name="noteID">The note ID.</param>
        /// <param name="pageNumber">The page number.</param>
        internal void UpdateDeficiencyWithMissingNoteNum(long burnErrorID, long noteID, long pageNumber)
        {
            DeficiencyNote.UpdateDeficiencyWithNewNote(Session, burnErrorID, noteID, pageNumber);
        }
        #endregion
    }
}
