/*
 * Decides whether a chart document should get an automatic signature, dual-signature or
 * editable-transcription deficiency, and creates the note and deficiency when it should. The
 * configured deficiency types for each datasource come from a static loader through the shared
 * datasource collection helper, and FromId searches that list by the document's type id.
 * PlaceDeficiencyOnDocument first validates any supplied owner ids, then checks licensing, chart
 * state and configuration. It fills in missing owners from the document's responsible physicians
 * and picks the deficiency kind from the display type of the latest revision's default rendition.
 * It then saves a note and creates the deficiency that points at it. When owners cannot be
 * derived, it may open a correction task instead.
 */
using System;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords
{
    /// <summary>
    ///     This class is StorageServer side controller logic and is not intended for client developer use.
    /// </summary>
    public class AutomaticDocumentDeficiencyType : DataObjectContainer<coldautodfcytype>
    {
        #region Constants

        /// <summary>
        /// CreateBasis value that lets placement go ahead for non-transcription documents; any
        /// other basis only passes when the document type is a transcription type.
        /// </summary>
        private const long DOCUMENT_ADDED_TO_CHART = 1;
        /// <summary>
        /// Sentinel PageNum meaning the note goes on the document's last page rather than a fixed
        /// page number; IsConfiguredForLastPage tests for it.
        /// </summary>
        private const long LAST_PAGE_ON_DOCUMENT_CONFIG = -1;

        #endregion Constants



        #region Properties

        /// <summary>
        /// Document type id this configuration applies to; FromId matches it against
        /// Document.DocumentTypeID.
        /// </summary>
        internal long ItemTypeNum
        {
            get
            {
                return this.dataObject.itemtypenum;
            }
        }

        internal long PageNum
        {
            get
            {
                return this.dataObject.pagenum;
            }
        }

        internal long XPos
        {
            get
            {
                return this.dataObject.xpos;
            }
        }

        internal long YPos
        {
            get
            {
                return this.dataObject.ypos;
            }
        }

        internal long CreateBasis
        {
            get
            {
                return this.dataObject.createbasis;
            }
        }

        internal bool IsConfiguredForLastPage
        {
            get
            {
                return this.PageNum == LAST_PAGE_ON_DOCUMENT_CONFIG;
            }
        }
        #endregion Properties


        #region Factory Methods

        /// <summary>
        /// Linear search of the datasource's configured list; the first match wins, and null means
        /// the document type has no automatic deficiency configured, which the caller treats as "do
        /// nothing".
        /// </summary>
        internal static AutomaticDocumentDeficiencyType FromId(Session session, long documentTypeId)
        {
            return AutomaticDocumentDeficiencyTypes(session.DataSourceName).FirstOrDefault(adt => adt.ItemTypeNum == documentTypeId);
        }

        /// <summary>
        /// Goes through the shared datasource collection helper with the static loader and the
        /// HCAutoDocumentDeficiencyTypes cache key, so the database read in
        /// AutoDeficiencyTypesLoader is reached only through that helper.
        /// </summary>
        internal static AutomaticDocumentDeficiencyTypeList AutomaticDocumentDeficiencyTypes(string datasource)
        {
            return CoreUtility.GetDatasourceCollection(datasource, _autoDeficiencyTypesLoader, CacheKey.HCAutoDocumentDeficiencyTypes);
        }

        /// <summary>
        /// Loader callback for _autoDeficiencyTypesLoader; it builds a fresh data access object for
        /// the named datasource and returns every configured row.
        /// </summary>
        internal static AutomaticDocumentDeficiencyTypeList AutoDeficiencyTypesLoader(string datasource)
        {
            var documentDeficiencyTypeDataAccess = new AutomaticDocumentDeficiencyTypeDataAccess(datasource);

            return documentDeficiencyTypeDataAccess.GetAllAutoDeficiencyTypes();
        }

        #endregion
        /// <summary>
        /// Convenience overload with no explicit owners, so owners must be derived from the
        /// document's responsible physicians or the call fails with a correction task.
        /// </summary>
        internal static bool PlaceDeficiencyOnDocument(Session session, Chart chart, Document document)
        {
            return PlaceDeficiencyOnDocument(session, chart, document, null, null);
        }

        /// <summary>
        /// Returns true only when a note was saved and, for the three handled kinds, a deficiency
        /// was created. Every unmet precondition returns false, while invalid owners or a missing
        /// or forbidden note type throw MedicalRecordsException.
        /// </summary>
        internal static bool PlaceDeficiencyOnDocument(Session session, Chart chart, Document document, long? primaryDeficiencyOwnerId, long? secondaryDeficiencyOwnerId)
        {
            Guard.VerifyArgumentNotNull(session, "Session");
            Guard.VerifyArgumentNotNull(chart, "Chart");
            Guard.VerifyArgumentNotNull(document, "Document");

            // An owner id that is supplied must be positive; null means "not given" and is
            // allowed.
            if (primaryDeficiencyOwnerId.HasValue)
            {
                Guard.VerifyArgumentGreaterThanZero(primaryDeficiencyOwnerId.Value, "PrimaryDeficiencyOwnerId");
            }

            if (secondaryDeficiencyOwnerId.HasValue)
            {
                Guard.VerifyArgumentGreaterThanZero(secondaryDeficiencyOwnerId.Value, "SecondaryDeficiencyOwnerId");
            }

            // Owner validation runs before the license and chart checks, so bad owner ids throw
            // even when the call would otherwise just return false.
            checkOwnerIds(session, document, primaryDeficiencyOwnerId, secondaryDeficiencyOwnerId);

            if (!Privilege.IsMRMSLicensed(session))
            {
                return false;
            }

            if (!ChartCanReceiveAutoDocumentDeficiency(session, chart, document))
            {
                return false;
            }

            // first verify if this document type is configured for automatic document deficiency
            var autoDeficiensyType = FromId(session, document.DocumentTypeID);
            // No configuration row for this document type means no automatic deficiency.
            if (autoDeficiensyType == null)
            {
                return false;
            }

            // verify if this is a document that was configured to use automatic deficiency in the creation process
            var transcriptionType = TranscriptionType.GetTranscriptionDocumentTypes(session.DataSourceName).Find(document.DocumentTypeID);
            // A document type found in the transcription type list counts as a transcription; this
            // flag both bypasses the CreateBasis rule and selects the editable transcription kind
            // for text documents.
            var isTranscription = transcriptionType != null;

            // Example: CreateBasis 1 with any document passes. CreateBasis 2 passes only for a
            // transcription document type and otherwise returns false here.
            if (autoDeficiensyType.CreateBasis != DOCUMENT_ADDED_TO_CHART && !isTranscription)
            {
                return false;
            }

            // Derivation is only tried when the caller gave neither owner. If it fails, a
            // correction task may be opened and no deficiency is placed. If the caller gave one
            // owner, the other stays null.
            if (!primaryDeficiencyOwnerId.HasValue && !secondaryDeficiencyOwnerId.HasValue && !EvaluateResponsiblePhysicianFields(session, document, ref primaryDeficiencyOwnerId, ref secondaryDeficiencyOwnerId))
            {
                createCorrectionTask(session, chart, document);
                return false;
            }

            // True only when both ids are present and positive. Example: primary 12 and secondary
            // null gives false, so a single Signature deficiency is chosen rather than
            // DualSignature.
            bool bothDeficiencyOwnersSet = hasValidDeficiencyOwnerIds(primaryDeficiencyOwnerId, secondaryDeficiencyOwnerId);

            DeficiencyType deficiencyType = DeficiencyType.NotApplicable;
            Note deficiencyNote = null;

            DisplayType displayType;
            // Reading the rendition's file type must not be blocked by the session's own document
            // type privileges, so those checks are overridden just for this read and restored when
            // the using block ends.
            using (session.Security.OverrideDocumentTypePrivilegeChecks(new List<DocumentPrivilege>{ DocumentPrivilege.ViewAllRenditions, DocumentPrivilege.ViewLatestRevisionsOnly }))
            {
                displayType = document.DefaultRenditionOfLatestRevision.FileType.DisplayType;
            }
           
            // Text documents use the text rules, where a transcription becomes an editable
            // transcription deficiency, and text note placement.
            if (displayType == DisplayType.Text)
            {
                deficiencyType = GetTextDeficiencyType(isTranscription, bothDeficiencyOwnersSet);
                deficiencyNote = GetDeficiencyNote(session, deficiencyType);
                deficiencyNote.SetTextNotePropertiesForAutomaticDeficiency(session, document, autoDeficiensyType, bothDeficiencyOwnersSet);
            }
            else if (displayType == DisplayType.Image)
            {
                if (isTranscription && transcriptionType.ApplyAutoDeficiencyToTextDocsOnly) // we need to honor this setting even if the document's current display type is Image.
                {
                    return false; // We should not add a deficiency
                }
                deficiencyType = GetImageDeficiencyType(bothDeficiencyOwnersSet);
                deficiencyNote = GetDeficiencyNote(session, deficiencyType);
                deficiencyNote.SetImageNotePropertiesForAutomaticDeficiency(session, document, autoDeficiensyType, bothDeficiencyOwnersSet);
            }
            else if(displayType == DisplayType.InternalHTML || displayType == DisplayType.InternalRichText)
            {
                deficiencyType = GetTextDeficiencyType(isTranscription, bothDeficiencyOwnersSet);
                deficiencyNote = GetDeficiencyNote(session, deficiencyType);
                deficiencyNote.SetImageNotePropertiesForAutomaticDeficiency(session, document, autoDeficiensyType, bothDeficiencyOwnersSet);
            }
            else
            {
                // Any other display type gets no automatic deficiency.
                return false;
            }

            // Signature notes name the single owner, taking primary first and falling back to
            // secondary. Example: primary null and secondary 45 names physician 45. Editable
            // transcription notes keep the text they were created with.
            if (deficiencyType == DeficiencyType.Signature)
            {
                long ownerId = primaryDeficiencyOwnerId ?? secondaryDeficiencyOwnerId.Value;
                deficiencyNote.Text = Physician.GetPendingSignatureDeficiencyNoteText(session, ownerId);
            }
            else if (deficiencyType == DeficiencyType.DualSignature)
            {
                // Reached only when bothDeficiencyOwnersSet was true, so both values are present
                // here.
                deficiencyNote.Text = Physician.GetPendingDualSignatureDeficiencyNoteText(session, primaryDeficiencyOwnerId.Value, secondaryDeficiencyOwnerId.Value, null);
            }

            // The note must be saved first because each deficiency below references
            // deficiencyNote.ID and its page.
            deficiencyNote.DocumentID = document.ID;
            deficiencyNote.Save(document);

            // Each deficiency receives the note's Page plus one; a note on Page 0 yields 1.
            switch (deficiencyType)
            {
                case DeficiencyType.Signature:
                    long ownerId = primaryDeficiencyOwnerId ?? secondaryDeficiencyOwnerId.Value;
                    DocumentDeficiency.CreateSignatureDeficiency(session, chart.ID, ownerId, document.ID, deficiencyNote.Page + 1, deficiencyNote.ID, true);
                    break;
                case DeficiencyType.DualSignature:
                    DocumentDeficiency.CreateDualSignatureDeficiency(session, chart.ID, primaryDeficiencyOwnerId.Value, secondaryDeficiencyOwnerId.Value, document.ID, deficiencyNote.Page + 1, deficiencyNote.ID, true);
                    break;
                case DeficiencyType.EditableTranscriptionDeficiency:
                    // Both ids were validated as positive when supplied, so presence alone selects
                    // the dual editable variant.
                    if (primaryDeficiencyOwnerId.HasValue && secondaryDeficiencyOwnerId.HasValue)
                    {
                        DocumentDeficiency.CreateDualEditableTranscriptionDeficiency(session, chart.ID, primaryDeficiencyOwnerId.Value, secondaryDeficiencyOwnerId.Value, document.ID, deficiencyNote.Page + 1, deficiencyNote.ID, string.Empty, true);
                    }
                    else
                    {
                        DocumentDeficiency.CreateEditableTranscriptionDeficiency(session, chart.ID, primaryDeficiencyOwnerId ?? secondaryDeficiencyOwnerId.Value, document.ID, deficiencyNote.Page + 1, deficiencyNote.ID, string.Empty, true);
                    }
                    break;
            }

            return true;
        }

        /// <summary>
        /// Only acts when the CreateAddDeficiencyCorrectionTasks setting is on. It records the
        /// chart, document and suggested signers taken from the responsible physician keywords, so
        /// the deficiency can be added by hand.
        /// </summary>
        private static void createCorrectionTask(Session session, Chart chart, Document document)
        {
            if (MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).CreateAddDeficiencyCorrectionTasks)
            {
                var task = new CorrectionTask(session)
                {
                    ChartID = chart.ID,
                    RequestType = CorrectionType.AddDocumentDeficiency,
                    DocumentID = document.ID,
                    DocumentTypeID = document.DocumentTypeID
                };

                var physicians = new List<Physician>();

                foreach (Keyword keyword in MedicalRecordsDocument.GetResponsiblePhysicianKeywords(session, document))
                {
                    Physician physician = Physician.FromResponsiblePhysicianKeyword(session, keyword);
                    if (physician != null)
                    {
                        physicians.Add(physician);
                    }
                }

                // The first non-resident becomes primary and the first resident becomes secondary.
                // Example: keywords for resident A, attending B and attending C give primary B and
                // secondary A, and C is ignored.
                Physician primaryPhys = physicians.FirstOrDefault(phys => !phys.IsResident);
                Physician secondaryPhys = physicians.FirstOrDefault(phys => phys.IsResident);

                // Zero stands for "no physician found", and the matching signer is then left unset
                // on the task.
                long primaryPhysId = primaryPhys != null ? primaryPhys.ID : 0;
                long secondaryPhysId = secondaryPhys != null ? secondaryPhys.ID : 0;
                
                if (primaryPhysId > 0)
                {
                    task.PrimarySigner = primaryPhysId;
                }
                if (secondaryPhysId > 0)
                {
                    bool isDualSignatureDoc = document.DocumentType.Options.DualSignature;
                    bool isSecondaryOnlyEnabled = MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).AllowSecondaryOnlyDeficiencies;

                    // A resident is only suggested as secondary signer when the document type
                    // takes dual signatures or secondary-only deficiencies are allowed.
                    if (isDualSignatureDoc || isSecondaryOnlyEnabled)
                    {
                        task.SecondarySigner = secondaryPhysId;
                    }
                }

                // The task is saved before its journal entry is added.
                task.Save();
                task.AddJournalEntry(Strings.GetString("STR_RC_COULD_NOT_AUTOCREATE_DEFICIENCY"));
            }
        }

        /// <summary>
        /// Both owners must be present and positive. This decides between single and dual signature
        /// deficiencies.
        /// </summary>
        private static bool hasValidDeficiencyOwnerIds(long? primaryDeficiencyOwnerId, long? secondaryDeficiencyOwnerId)
        {
            return (primaryDeficiencyOwnerId.HasValue && primaryDeficiencyOwnerId.Value > 0) &&
                (secondaryDeficiencyOwnerId.HasValue && secondaryDeficiencyOwnerId.Value > 0);
        }

        /// <summary>
        /// Enforces the owner rules for ids the caller supplied. The primary owner must be a
        /// non-resident, and it is required unless secondary-only deficiencies are allowed. The
        /// secondary owner must be a resident. Two owners require a dual signature document type.
        /// Nothing is checked when neither id is given.
        /// </summary>
        private static void checkOwnerIds(Session session, Document document, long? primaryDeficiencyOwnerId, long? secondaryDeficiencyOwnerId)
        {
            if (!primaryDeficiencyOwnerId.HasValue && !secondaryDeficiencyOwnerId.HasValue)
            {
                // nothing to validate
                return;
            }

            // An absent primary id is looked up as 0; the null checks below handle a null result
            // from that lookup.
            long ownerId = !primaryDeficiencyOwnerId.HasValue ? 0 : primaryDeficiencyOwnerId.Value;
            Physician primaryDeficiencyOwner = Physician.FromID(session, ownerId, requireException: true);
            bool secondaryOnlyAllowed = MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).AllowSecondaryOnlyDeficiencies;

            // Without the secondary-only setting, a missing primary owner is an error even if a
            // secondary owner was given.
            if (!secondaryOnlyAllowed && primaryDeficiencyOwner == null)
            {
                throw new MedicalRecordsException(Strings.GetString("STR_RC_DOC_DEFICIENCY_EXCEPTION_NULL_PHYSICIAN"));
            }

            if (primaryDeficiencyOwner != null && primaryDeficiencyOwner.IsResident)
            {
                throw new MedicalRecordsException(Strings.GetString("STR_RC_DOC_DEFICIENCY_EXCEPTION_RESIDENT_PRIMARY_OWNER"));
            }

            // The secondary id is looked up the same way, with 0 when absent.
            ownerId = !secondaryDeficiencyOwnerId.HasValue ? 0 : secondaryDeficiencyOwnerId.Value;
            Physician secondaryDeficiencyOwner = Physician.FromID(session, ownerId, requireException: true);
            if (secondaryDeficiencyOwner != null && !secondaryDeficiencyOwner.IsResident)
            {
                throw new MedicalRecordsException(Strings.GetString("STR_RC_DOC_DEFICIENCY_EXCEPTION_NON_SECONDARY_SIGNER_OWNER"));
            }

            // Two owners are only valid on a document type whose options enable dual signature.
            if (primaryDeficiencyOwner != null && secondaryDeficiencyOwner != null && !document.DocumentType.Options.DualSignature)
            {
                throw new MedicalRecordsException(Strings.GetString("STR_RC_DOC_DEFICIENCY_EXCEPTION_TWO_OWNERS_NON_DUAL_DOCTYPE"));
            }
        }

        /// <summary>
        /// The argument receives bothDeficiencyOwnersSet, so two owners give DualSignature and
        /// otherwise Signature; NotApplicable is never returned.
        /// </summary>
        private static DeficiencyType GetImageDeficiencyType(bool isDualSignature)
        {
            // check first to see if the document type requires dual signature
            DeficiencyType deficiencyType = DeficiencyType.NotApplicable;
            if (isDualSignature)
            {
                deficiencyType = DeficiencyType.DualSignature;
            }
            else
            {                        
                deficiencyType = DeficiencyType.Signature;
            }
            return deficiencyType;
        }

        /// <summary>
        /// Maps each deficiency kind to a note type found by a fixed id in the session's note
        /// types. NotApplicable returns null without a lookup. A note type that is not found or
        /// lacks create privilege throws instead of returning null.
        /// </summary>
        private static Note GetDeficiencyNote(Session session, DeficiencyType deficiencyType)
        {
            // each automatic document deficiency will not necessarity be using the same note type
            NoteType noteType = null;
            Note deficiencyNote = null;

            switch (deficiencyType)
            {
                case DeficiencyType.Signature:
                    noteType = NoteType.GetNoteTypes(session).Find(20);                 
                    break;
                case DeficiencyType.DualSignature:
                    noteType = NoteType.GetNoteTypes(session).Find(37);                   
                    break;
                case DeficiencyType.EditableTranscriptionDeficiency:
                    noteType = NoteType.GetNoteTypes(session).Find(35);
                    break;
                default:
                    return deficiencyNote;
            }

            // A note type missing from the session's list is reported with the no-permission
            // message.
            if (noteType == null)
            {
                throw new MedicalRecordsException(Strings.GetString("STR_RC_NO_NOTETYPE_PERMISSION"));
            }
            if (!noteType.CanI(session, NoteTypePrivilege.Create))
            {
                throw new MedicalRecordsException(Strings.GetString("STR_RC_NO_NOTETYPE_CREATE_PERMISSION"));
            }

            deficiencyNote = noteType.CreateNote(session);

            return deficiencyNote;
        }

        /// <summary>
        /// Transcription takes precedence over dual signature. Example: a transcription with two
        /// owners gives EditableTranscriptionDeficiency, and the owner count only decides the
        /// variant later, at creation.
        /// </summary>
        private static DeficiencyType GetTextDeficiencyType(bool isEditableTranscription, bool isDualSignature)
        {
            // check first to see if it is a transcription that is marked for editing
            DeficiencyType deficiencyType = DeficiencyType.NotApplicable;
            if (isEditableTranscription)
            {
                deficiencyType = DeficiencyType.EditableTranscriptionDeficiency;
            }
            else
            {
                if (isDualSignature)
                {
                    deficiencyType = DeficiencyType.DualSignature;
                }
                else
                {
                    deficiencyType = DeficiencyType.Signature;
                }
            }
            return deficiencyType;
        }

        /// <summary>
        /// A closed chart never receives one. A chart that requires analysis always does. Otherwise
        /// the chart facility's reanalysis document type list must contain this document's type.
        /// </summary>
        private static bool ChartCanReceiveAutoDocumentDeficiency(Session session, Chart chart, Document document)
        {
            // a deficiency cannot be added to a closed chart
            if (chart.Status.IsClosed())
            {
                return false;
            }

            bool canReceive = false;
            if (chart.IsAnalysisRequired)
            {
                canReceive = true;
            }
            else
            {
                // otherwise the document type must be configured for reanalysis at the chart's facility
                canReceive = chart.Facility.GetDocTypesForReanalysis(session).Find(document.DocumentTypeID) != null;
            }
            return canReceive;
        }

        /// <summary>
        /// Fills the ref ids only on success. One non-resident becomes primary. One resident
        /// becomes secondary if secondary-only deficiencies are allowed. One resident plus one
        /// non-resident become both owners on a dual signature document type. Any other case
        /// returns false and leaves the ids unchanged, such as zero physicians, two attendings or
        /// three physicians.
        /// </summary>
        private static bool EvaluateResponsiblePhysicianFields(Session session, Document document, ref long? primarySignerId, ref long? secondarySignerId)
        {
            bool canEvaluate = false;
            List<Physician> physicians = MedicalRecordsDocument.GetResponsiblePhysicians(session, document);

            if (physicians.Count == 1)
            {
                Physician physician = physicians[0];
                if (!physician.IsResident)
                {
                    primarySignerId = physician.ID;
                    canEvaluate = true;
                }
                else if (MedicalSystemSettings.GetMedicalSystemSettings(session.DataSourceName).AllowSecondaryOnlyDeficiencies)
                {
                    secondarySignerId = physician.ID;
                    canEvaluate = true;
                }
            }
            else if (physicians.Count == 2 && physicians[0].IsResident != physicians[1].IsResident)
            {
                if (document.DocumentType.Options.DualSignature)
                {
                    primarySignerId = physicians.First(phys => !phys.IsResident).ID;
                    secondarySignerId = physicians.First(phys => phys.IsResident).ID;
                    canEvaluate = true;
                }
            }

            return canEvaluate;
        }

        #region Singleton
        /// <summary>
        /// Static loader handed to the datasource collection helper; it wraps
        /// AutoDeficiencyTypesLoader, which performs the actual read.
        /// </summary>
        private static DatasourceLoader<AutomaticDocumentDeficiencyTypeList> _autoDeficiencyTypesLoader = new DatasourceLoader<AutomaticDocumentDeficiencyTypeList>(AutoDeficiencyTypesLoader);
        #endregion
    }
}
