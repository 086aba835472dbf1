/*
 * Backs the analysis screen for one Epic chart. It lists documents with deficiencies and lets an
 * analyst create, update and delete missing-signature and missing-information deficiencies. The
 * constructor checks the analyst privilege, loads the chart and checks access to it, and every
 * later method works against that chart. Each write goes to the EHR through the injected
 * IEhrDeficiencyAdapter first and only then to OnBase. When the OnBase step throws or reports
 * failure, the adapter's Rollback is called with the same mapped deficiency. Read helpers supply
 * physicians, specialties and note-type privileges to the client.
 */
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using System;
using System.Collections.Generic;
using System.Data;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords;
using Meldanix.Core.MedicalRecords.Abstractions.DeficiencyAdapter;
using Meldanix.Core.MedicalRecords.DeficiencyAdapter;
using Meldanix.Data.Legacy;
using Meldanix.Logging;
using Meldanix.Services;
using Meldanix.Types;
using AnalysisConstants = Meldanix.Common.DeficiencyPop.DataConstants.AnalysisConstants;
using DeficiencyStatus = Meldanix.Common.MedicalRecords.DeficiencyStatus;
using DeficiencyType = Meldanix.Common.MedicalRecords.DeficiencyType;
using DP4EUserClientPrivileges = Meldanix.Common.Core.DeficiencyPop.DP4EUserClientPrivileges;
using MedicalRecordsPrivilegeType = Meldanix.Common.Core.MedicalRecordsPrivilegeType;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop.Analysis
{
    /// <summary>
    /// Class providing the logic needed to complete analysis tasks present in the Medical Records DeficiencyPop Analysis UI module.
    /// </summary>
    internal sealed class AnalysisViewModel
    {
        private readonly Session _session;
        private readonly IMedicalRecordsProvider _medicalRecordsProvider;
        private readonly IAnalysisPermissionsModule _analysisPermissionsModule;
        private readonly IDeficiencyPopDocumentProvider _deficiencyPopDocumentProvider;
        /// <summary>
        /// Shared by all write methods; each passes a one-element array and checks HasErrors on the
        /// result, treating a null result as success.
        /// </summary>
        private readonly IEhrDeficiencyAdapter _ehrDeficiencyAdapter;
        private readonly IChart _chart;
        public static readonly string CacheKey = "AnalysisViewModelCacheKey";

        /// <summary>
        /// Constructor for AnalysisViewModel
        /// </summary>
        /// <param name="session"></param>
        /// <param name="chartIDNumber"></param>
        /// <param name="chartAssigningAuthority"></param>
        /// <param name="medicalRecordsProvider"></param>
        /// <param name="analysisPermissionsModule"></param>
        /// <param name="deficiencyPopDocumentProvider"></param>
        /// <param name="ehrDeficiencyAdapter"></param>
        /// <exception cref="MedicalRecordsNoAccessException"></exception>
        internal AnalysisViewModel(Session session,
            string chartIDNumber,
            string chartAssigningAuthority,
            IMedicalRecordsProvider medicalRecordsProvider,
            IAnalysisPermissionsModule analysisPermissionsModule,
            IDeficiencyPopDocumentProvider deficiencyPopDocumentProvider,
            IEhrDeficiencyAdapter ehrDeficiencyAdapter)
        {
            // All dependencies and both chart identifiers are required; chartIDNumber must also be
            // non-empty, while chartAssigningAuthority is only checked for null.
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(medicalRecordsProvider, nameof(medicalRecordsProvider));
            Guard.VerifyArgumentNotNull(analysisPermissionsModule, nameof(analysisPermissionsModule));
            Guard.StringIsNotNullOrEmpty(chartIDNumber, nameof(chartIDNumber));
            Guard.VerifyArgumentNotNull(chartAssigningAuthority, nameof(chartAssigningAuthority));
            Guard.VerifyArgumentNotNull(deficiencyPopDocumentProvider, nameof(deficiencyPopDocumentProvider));
            Guard.VerifyArgumentNotNull(ehrDeficiencyAdapter, nameof(ehrDeficiencyAdapter));

            _session = session;
            _medicalRecordsProvider = medicalRecordsProvider;
            _analysisPermissionsModule = analysisPermissionsModule;
            _deficiencyPopDocumentProvider = deficiencyPopDocumentProvider;

            _ehrDeficiencyAdapter = ehrDeficiencyAdapter;

            // Privilege and chart access are verified here, once; the methods below use _chart
            // without further access checks of their own.
            _analysisPermissionsModule.VerifySessionHasOneOf(MedicalRecordsPrivilegeType.DP4EAnalyst);

            // The chart is looked up by ID number and assigning authority; its ID and facility
            // number scope everything below.
            _chart = _medicalRecordsProvider.GetEpicChart(chartIDNumber, chartAssigningAuthority);
            _analysisPermissionsModule.VerifyChartAccess(_chart);
        }

        /// <summary>
        /// Works in two steps: it gets the document type IDs configured for analysis at the chart's
        /// facility, then the documents of those types on this chart that carry deficiencies.
        /// </summary>
        internal IEnumerable<DeficiencyPopDocument> GetDocumentListForAnalyst()
        {
            var docTypes = _deficiencyPopDocumentProvider.GetDocumentTypeIDsForAnalysisByFacility(_chart.FacilityNumber);
            return _deficiencyPopDocumentProvider.GetDocumentsWithDeficienciesByDocTypeIDsAndChartID(docTypes, _chart.ID);
        }

        /// <summary>
        /// Length is checked first, so deficiencyText must not be null, and an over-long text fails
        /// before any lookup. The changes are applied in memory, sent to the EHR, and only then
        /// saved in OnBase.
        /// </summary>
        internal void UpdateDeficiency(long deficiencyID, long assignedPhysicianId, string deficiencyText)
        {
            var message = "The deficiency cannot be updated.";
            if (deficiencyText.Length > AnalysisConstants.UpdateDeficiencyMessageLimit)
                throw new MedicalRecordsInvalidOptionException(message);

            var deficiency = DocumentDeficiency.GetDeficiency(_session, deficiencyID);
            // All four rejections share one message: the deficiency is missing, belongs to another
            // chart, has a type other than signature or missing information, or is Closed.
            if (deficiency == null || deficiency.ChartID != _chart.ID || (deficiency.Type != DeficiencyType.MissingSignature && deficiency.Type != DeficiencyType.MissingInformation) || deficiency.Status == DeficiencyStatus.Closed)
                throw new MedicalRecordsInvalidOptionException(message);

            // Changes stay in memory until Save, so a refused EHR update leaves the stored
            // deficiency unchanged.
            deficiency.DeficiencyMessage = deficiencyText;

            // A negative ID keeps the current assignee. Zero or more must resolve to a physician:
            // for example, 42 reassigns only if physician 42 exists, otherwise the update is
            // refused before the EHR is called.
            if (assignedPhysicianId > -1)
            {
                var physician = Physician.FromID(_session, assignedPhysicianId, true) ??
                                throw new MedicalRecordsInvalidOptionException(message);
                deficiency.PhysicianAssignedID = assignedPhysicianId;
            }

            deficiency.Status = DeficiencyStatus.Rejected; //Otherwise the EHR doesn't know what status its in.
            // Mapped after the edits, so the EHR receives the new assignee and the Rejected
            // status; the message text is not among the mapped fields.
            var adapterDeficiency =  deficiency.ToDeficiencyAdapterDeficiency();

            // An EHR error stops the update before OnBase is touched, so nothing needs rolling
            // back at that point.
            var results = _ehrDeficiencyAdapter.Update(new[] { adapterDeficiency });
            if (results?.HasErrors == true)
            {
                throw new MedicalRecordsEhrDeficiencyAdapterException(message);
            }
            try
            {
                deficiency.Save(MedicalControlSystem.Epic);
            }
            catch
            {
                // We had success updating the deficiency in the EHR, but failed to save it in OnBase.
                // We need to roll back the update to the EHR manually.
                _ehrDeficiencyAdapter.Rollback(new[] { adapterDeficiency });
                throw;
            }
        }

        /// <summary>
        /// Checks the message length, the physician and the note before building the deficiency. It
        /// then creates the deficiency in the EHR and finally saves it and the note in OnBase
        /// through the helper for its type.
        /// </summary>
        internal DocumentDeficiency CreateDeficiency(long noteId, long deficiencyTypeId, string deficiencyMessage, long assignedPhysicianId)
        {
            var message = "The deficiency cannot be created.";
            if (deficiencyMessage.Length > AnalysisConstants.CreateDeficiencyMessageLimit)
                throw new MedicalRecordsInvalidOptionException(message);
            var physician = Physician.FromID(_session, assignedPhysicianId, true); //has no side effects
            if (physician == null)
                throw new MedicalRecordsInvalidOptionException(message);
            var note = Note.FromID(_session, noteId);
            // A missing note is reported with the localized insufficient-privileges text rather
            // than the invalid-option message.
            if (note == null)
                throw new Exception(Meldanix.Localization.Strings.GetString("STR_RC_INSUFFICIENTPRIVILEGES"));
            // Used only as the document the note is saved against.
            var document = Document.FromID(_session, note.DocumentID);

            // Unset people and decision dates are filled with 0 and BelviZaEmptyTime, not left
            // null, so the record is complete before the adapter sees it. ID is not set here and
            // keeps its default until Save.
            var deficiency = new DocumentDeficiency
            {
                Session = _session,
                Status = DeficiencyStatus.Rejected,
                DateAdded = DateTime.Now,
                ChartID = _chart.ID,
                DocumentID = note.DocumentID,
                PageNumber = note.Page,
                Type = (DeficiencyType)deficiencyTypeId,  //mis or sig
                NoteID = noteId,
                DeficiencyMessage = deficiencyMessage,
                AnalystID = _session.User.ID,
                PhysicianAssignedID = assignedPhysicianId,
                PhysicianCompletedID = 0,
                PhysicianDecisionDate = BelviZaEmptyTime.Value,
                ReanalystID = 0,
                ResidentCompletedID = 0,
                ResidentDecisionDate = BelviZaEmptyTime.Value,
                DateReanalyzed = BelviZaEmptyTime.Value,
                RejectReason = string.Empty
            };

            // Creation in the EHR comes before any OnBase write; on errors the method throws and
            // nothing has been saved locally.
            var adapterDeficiency = deficiency.ToDeficiencyAdapterDeficiency();
            var results = _ehrDeficiencyAdapter.Create(new[] { adapterDeficiency });
            if (results?.HasErrors == true)
            {
                throw new MedicalRecordsEhrDeficiencyAdapterException(message);
            }

            try
            {
                var success = true;
                // deficiencyTypeId is compared with the enum values. For any other ID neither
                // helper runs, success stays true, and the deficiency is returned without an
                // OnBase save.
                if (deficiencyTypeId == (long)DeficiencyType.MissingSignature) //sig
                {
                    success = addSignatureDeficiency(note, deficiency, document, assignedPhysicianId);
                }
                else if (deficiencyTypeId == (long)DeficiencyType.MissingInformation) //mis
                {
                    success = addMissingInfoDeficiency(note, deficiency, document);
                }

                // The helpers save and log the deficiency before saving the note, so false here
                // means the note save reported Failed. The EHR creation is rolled back and the
                // deficiency object is still returned.
                if (!success)
                {
                    _ehrDeficiencyAdapter.Rollback(new[] { adapterDeficiency });
                }

                return deficiency;
            }
            catch
            {
                // Covers the helpers' note-type mismatch exception as well as save failures.
                _ehrDeficiencyAdapter.Rollback(new[] { adapterDeficiency });
                throw;
            }
        }

        /// <summary>
        /// Follows the same flow as CreateDeficiency, but the caller supplies the note, which is
        /// first added to the document with ID docID. Note-type edit privilege checks are
        /// overridden for the whole operation.
        /// </summary>
        internal DocumentDeficiency CreateDeficiencyAndNote(Note note, long docID, long deficiencyTypeId, string deficiencyMessage, long assignedPhysicianId)
        {
            var message = "The deficiency cannot be created.";
            if (deficiencyMessage.Length > AnalysisConstants.CreateDeficiencyMessageLimit)
                throw new MedicalRecordsInvalidOptionException(message);
            var physician = Physician.FromID(_session, assignedPhysicianId, true); //has no side effects
            if (physician == null)
                throw new MedicalRecordsInvalidOptionException(message);

            // The override object is disposed when the block exits, including when an exception is
            // thrown.
            using (_session.Security.OverrideNoteTypePrivilegeChecks(NoteTypePrivilege.Edit))
            {

                var document = ItemCacher.GetDocument(_session, docID);
                document.AddNote(note);

                if (note == null)
                    throw new Exception(Meldanix.Localization.Strings.GetString("STR_RC_INSUFFICIENTPRIVILEGES"));
                // The helpers save the note against this document, while StoreNotes below is
                // called on the document loaded from the cache.
                var noteDoc = Document.FromID(_session, note.DocumentID);

                var deficiency = new DocumentDeficiency
                {
                    Session = _session,
                    Status = DeficiencyStatus.Rejected,
                    DateAdded = DateTime.Now,
                    ChartID = _chart.ID,
                    DocumentID = note.DocumentID,
                    PageNumber = note.Page,
                    Type = (DeficiencyType)deficiencyTypeId,  //mis or sig
                    NoteID = note.ID,
                    DeficiencyMessage = deficiencyMessage,
                    AnalystID = _session.User.ID,
                    PhysicianAssignedID = assignedPhysicianId,
                    PhysicianCompletedID = 0,
                    PhysicianDecisionDate = BelviZaEmptyTime.Value,
                    ReanalystID = 0,
                    ResidentCompletedID = 0,
                    ResidentDecisionDate = BelviZaEmptyTime.Value,
                    DateReanalyzed = BelviZaEmptyTime.Value,
                    RejectReason = string.Empty
                };

                var adapterDeficiency = deficiency.ToDeficiencyAdapterDeficiency();
                var results = _ehrDeficiencyAdapter.Create(new[] { adapterDeficiency });
                // As in CreateDeficiency, an EHR error throws before the notes are stored, though
                // the note has already been added to the document object.
                if (results?.HasErrors == true)
                {
                    throw new MedicalRecordsEhrDeficiencyAdapterException(message);
                }

                try
                {
                    var success = true;
                    // StoreNotes runs after the helper whatever it returned, and only for the two
                    // supported types.
                    if (deficiencyTypeId == (long)DeficiencyType.MissingSignature) //sig
                    {
                        success = addSignatureDeficiency(note, deficiency, noteDoc, assignedPhysicianId);
                        document.StoreNotes();
                    }
                    else if (deficiencyTypeId == (long)DeficiencyType.MissingInformation) //mis
                    {
                        success = addMissingInfoDeficiency(note, deficiency, noteDoc);
                        document.StoreNotes();
                    }

                    // On failure the EHR creation is rolled back and the note is removed from the
                    // cached document object.
                    if (!success)
                    {
                        _ehrDeficiencyAdapter.Rollback(new[] { adapterDeficiency });
                        document.RemoveNote(note);
                    }

                    return deficiency;
                }
                catch
                {
                    _ehrDeficiencyAdapter.Rollback(new[] { adapterDeficiency });
                    throw;
                }
            }
        }

        /// <summary>
        /// Validated like an update except that status is not checked, so a Closed deficiency of a
        /// supported type can be deleted. The EHR delete comes first, and a false result or an
        /// exception from the OnBase delete rolls it back.
        /// </summary>
        internal void DeleteDeficiency(long deficiencyID)
        {
            var deficiency = DocumentDeficiency.GetDeficiency(_session, deficiencyID);
            if (deficiency == null || deficiency.ChartID != _chart.ID || (deficiency.Type != DeficiencyType.MissingSignature && deficiency.Type != DeficiencyType.MissingInformation))
                throw new MedicalRecordsInvalidOptionException("The deficiency cannot be deleted.");

            var adapterDeficiency = deficiency.ToDeficiencyAdapterDeficiency();
            var results = _ehrDeficiencyAdapter.Delete(new[] { adapterDeficiency });
            if (results?.HasErrors == true)
            {
                throw new MedicalRecordsEhrDeficiencyAdapterException("The deficiency cannot be deleted.");
            }

            try
            {
                if (!deficiency.Delete(MedicalControlSystem.Epic))
                {
                    _ehrDeficiencyAdapter.Rollback(new[] { adapterDeficiency });
                }
            }
            catch
            {
                _ehrDeficiencyAdapter.Rollback(new[] { adapterDeficiency });
                throw;
            }
        }

        /// <summary>
        /// With filtering off, 0 is passed in place of the chart's facility number.
        /// </summary>
        internal PhysicianList GetPhysicianList(bool filterByFacility)
        {
            var facilityId = filterByFacility ? _chart.FacilityNumber : 0;
            return Physician.GetPhysiciansForFacilityID(_session, facilityId, false);
        }

        internal IChartPhysicians GetChartRelatedPhysicians()
        {
            return _medicalRecordsProvider.GetChartPhysiciansFromID(_chart.ID);
        }

        internal SpecialtyList GetAllSpecialties()
        {
            return Specialty.GetSpecialties(_session.DataSourceName);
        }

        /// <summary>
        /// Note types 33 and 20 are the ones the helpers below require for missing-information and
        /// signature deficiencies. If a type is not found, all four privileges for it are false.
        /// </summary>
        internal DP4EUserClientPrivileges GetUserClientPrivileges()
        {
            var missingInformationNoteType = NoteType.GetNoteTypes(_session).Find(33L);
            var missingSignatureNoteType = NoteType.GetNoteTypes(_session).Find(20L);

            return new DP4EUserClientPrivileges
            {
                CanDeleteNonApprovedMissingInformationDeficiency = missingInformationNoteType?.CanI(_session, NoteTypePrivilege.Delete) ?? false,
                CanDeleteNonApprovedMissingSignatureDeficiency = missingSignatureNoteType?.CanI(_session, NoteTypePrivilege.Delete) ?? false,
                CanCreateNonApprovedMissingInformationDeficiency = missingInformationNoteType?.CanI(_session, NoteTypePrivilege.Create) ?? false,
                CanCreateNonApprovedMissingSignatureDeficiency = missingSignatureNoteType?.CanI(_session, NoteTypePrivilege.Create) ?? false,
                CanEditNonApprovedMissingInformationDeficiency = missingInformationNoteType?.CanI(_session, NoteTypePrivilege.Edit) ?? false,
                CanEditNonApprovedMissingSignatureDeficiency = missingSignatureNoteType?.CanI(_session, NoteTypePrivilege.Edit) ?? false,
                CanViewNonApprovedMissingInformationDeficiency = missingInformationNoteType?.CanI(_session, NoteTypePrivilege.View) ?? false,
                CanViewNonApprovedMissingSignatureDeficiency = missingSignatureNoteType?.CanI(_session, NoteTypePrivilege.View) ?? false
            };
        }

        /// <summary>
        /// The note must be of type 20, or an exception is thrown before anything is saved. The
        /// deficiency is saved and logged, then the note text becomes the physician's
        /// pending-signature text and the note is saved; only a Failed note status counts as
        /// failure.
        /// </summary>
        private bool addSignatureDeficiency(Note note, DocumentDeficiency deficiency, Document document, long physicianID)
        {
            if (note.NoteType.ID != 20)
            {
                throw new MedicalRecordsInvalidOptionException("The note on the deficiency is not of type 'signature not approved'.");
            }
            deficiency.Type = DeficiencyType.MissingSignature;  //missing signature
            deficiency.Save(MedicalControlSystem.Epic);
            deficiency.LogCreated();
            note.Text = Physician.GetPendingSignatureDeficiencyNoteText(_session, physicianID);
            return note.Save(document) != NoteCreationStatus.Failed;
        }

        /// <summary>
        /// Follows the same order as the signature helper, for note type 33, with the deficiency
        /// message copied into the note text.
        /// </summary>
        private bool addMissingInfoDeficiency(Note note, DocumentDeficiency deficiency, Document document)
        {
            if (note.NoteType.ID != 33)
            {
                throw new MedicalRecordsInvalidOptionException("The note on the deficiency is not of type 'missing info'.");
            }
            deficiency.Type = DeficiencyType.MissingInformation;
            deficiency.Save(MedicalControlSystem.Epic);
            deficiency.LogCreated();
            note.Text = deficiency.DeficiencyMessage;
            return note.Save(document) != NoteCreationStatus.Failed;
        }
    }
}
