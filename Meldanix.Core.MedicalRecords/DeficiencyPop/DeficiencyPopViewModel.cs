/*
 * Runs the deficiency-completion screen for one logged-in physician or resident. Construction
 * checks that the user is a physician with chart-completion privilege, works out which document
 * privileges to override, loads the user's own list and column configuration, and builds the list
 * of physicians they may cover for. CoverForPhysician and ClearFilter reload the active list
 * through loadForActivePhysician, which also rebuilds the security overrides. Each completion
 * action looks up the item in the active list, checks PIN state first and reports through
 * CompletionResults. Accept and reject update the external record first and roll it back if a
 * later step fails.
 */
using Meldanix;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Abstractions.DeficiencyAdapter;
using Meldanix.Core.MedicalRecords.DeficiencyAdapter;
using Meldanix.Core.MedicalRecords.DeficiencyPop.Data;
using Meldanix.Core.MedicalRecords.PIN;
using Meldanix.Data.Legacy;
using Meldanix.Localization;
using Meldanix.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DeficiencyStatus = Meldanix.Common.MedicalRecords.DeficiencyStatus;
using DeficiencyType = Meldanix.Common.MedicalRecords.DeficiencyType;
using EhrDeficiencyStatus = Meldanix.Core.MedicalRecords.Abstractions.DeficiencyAdapter.DeficiencyStatus;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.DeficiencyPop
{
    /// <summary>
    /// Holds per-user screen state. The active physician ID, deficiency provider and configuration
    /// provider change together in loadForActivePhysician. Callers must dispose an instance,
    /// because disposing releases the overrides and the configuration provider and saves the user
    /// options.
    /// </summary>
    internal sealed class DeficiencyPopViewModel : IDisposable
    {
        #region Variables

        /// <summary>
        /// Used for security overrides and the fresh database reads in the reassignment check. It
        /// is disposed along with this instance when a PIN locks.
        /// </summary>
        private readonly Session _session;
        /// <summary>
        /// Set once by checkPhysicianPrivileges. Signing, external updates and reassignment checks
        /// are made as this user, even while covering for another physician.
        /// </summary>
        private readonly Physician _loggedInPhysician;
        private readonly PINManager _pinManager;
        private readonly IMedicalRecordsProvider _medicalRecordsProvider;
        /// <summary>
        /// Fixed at construction: Sign, plus View when the user holds the
        /// reject-electronic-signature privilege. It is applied to every document item on each
        /// load.
        /// </summary>
        private readonly DocumentPrivilege _documentPrivilegesToOverride;
        private readonly IUserOptions _userOptions;
        private readonly IDeficiencyListConfigurationProviderFactory _deficiencyListConfigurationProviderFactory;
        private readonly IDeficiencyProviderFactory _deficiencyProviderFactory;
        private readonly IDeficiencyFilterProviderFactory _deficiencyFilterProviderFactory;
        /// <summary>
        /// Carries each accept or reject to the external record and rolls it back when the local
        /// step cannot go ahead.
        /// </summary>
        private readonly IEhrDeficiencyAdapter _deficiencyAdapter;

        /// <summary>
        /// Holds the physician whose list is shown. It equals the logged-in ID when not covering,
        /// and it can also be -1, which CoverForPhysician lets through.
        /// </summary>
        private long _activePhysicianID;
        private IDeficiencyProvider _activePhysicianDeficiencyProvider;
        private IDeficiencyListConfigurationProvider _activePhysicianDeficiencyListConfigurationProvider;
        /// <summary>
        /// Built once at construction. The logged-in physician comes first, and no ID appears
        /// twice.
        /// </summary>
        private IEnumerable<Physician> _coverablePhysicians;

        private bool _isDisposed;
        /// <summary>
        /// True whenever the active physician differs from the logged-in one. It is passed on to
        /// accept, reject and transcription saves, and it picks the UI context.
        /// </summary>
        private bool _isCovering;
        /// <summary>
        /// Owned by this instance. Assign it only through SecurityMapOverrides so that the previous
        /// list is disposed.
        /// </summary>
        private IDisposableList _securityMapKeys;

        private const string XPathHtmlBody = "//body";
        private const string htmlFileType = "HTML";
        private const string textFileType = "Text";
        public static readonly string CacheKey = "DeficiencyPopViewModelCacheKey";
        #endregion Variables

        #region Properties

        /// <summary>
        /// Read once at construction and saved when the instance is disposed.
        /// </summary>
        internal IUserOptions UserOptions => _userOptions;

        internal IEnumerable<Physician> CoverablePhysicians => _coverablePhysicians;

        /// <summary>
        /// Residency takes priority over covering, so a resident gets the resident context whatever
        /// _isCovering holds. The value chooses the column and sort configuration, so it must be
        /// read after _isCovering has been updated.
        /// </summary>
        internal UIContextType CurrentUIContext
        {
            get
            {
                if (_loggedInPhysician.IsResident)
                    return UIContextType.ResidentDeficiencyPop;

                 return _isCovering
                    ? UIContextType.PhysicianCoverageDeficiencyPop
                    : UIContextType.PhysicianDeficiencyPop;
            }
        }

        /// <summary>
        /// Assigning null, as dispose does, releases the current override list and leaves nothing
        /// in its place.
        /// </summary>
        private IDisposableList SecurityMapOverrides
        {
            get { return _securityMapKeys; }
            set
            {
                _securityMapKeys?.Dispose();
                _securityMapKeys = value;
            }
        }

        /// <summary>
        /// Assigning null, as dispose does, releases the current provider.
        /// </summary>
        private IDeficiencyListConfigurationProvider ActivePhysicianDeficiencyListConfigurationProvider
        {
            get { return _activePhysicianDeficiencyListConfigurationProvider; }
            set
            {
                _activePhysicianDeficiencyListConfigurationProvider?.Dispose();
                _activePhysicianDeficiencyListConfigurationProvider = value;
            }
        }

        private Func<Session, long, DeficiencyType, IDeficiency> getDeficiencyFromDatabaseHandler;
        /// <summary>
        /// Assigning null brings back the default database lookup, because the getter falls back
        /// whenever the field is null.
        /// </summary>
        public Func<Session, long, DeficiencyType, IDeficiency> GetDeficiencyFromDatabaseHandler
        {
            // With no handler set, the fresh copy used for the reassignment check is read from the
            // database.
            get { return getDeficiencyFromDatabaseHandler ?? ((session, deficiencyID, deficiencyType) => Deficiency.GetDeficiency(session, deficiencyID, deficiencyType)); }
            set { getDeficiencyFromDatabaseHandler = value; }
        }

        private HtmlAllowList _htmlAllowList;

        #endregion Properties

        #region Constructors

        /// <summary>
        /// The order of steps matters. checkPhysicianPrivileges must set _loggedInPhysician before
        /// the privilege overrides, the first load and the coverable list read it. The overrides
        /// must also exist before the load applies them. _isCovering starts false, so the first
        /// configuration uses the physician or resident context.
        /// </summary>
        internal DeficiencyPopViewModel(
            Session session,
            PINManager pinManager,
            IMedicalRecordsProvider medicalRecordsProvider,
            IDeficiencyProviderFactory deficiencyProviderFactory,
            IDeficiencyListConfigurationProviderFactory deficiencyListConfigurationProviderFactory,
            IDeficiencyFilterProviderFactory deficiencyFilterProviderFactory,
            IEhrDeficiencyAdapter deficiencyAdapter)
        {
            // Every argument is checked before any field is assigned, so a null fails fast with
            // nothing half built.
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(pinManager, nameof(pinManager));
            Guard.VerifyArgumentNotNull(medicalRecordsProvider, nameof(medicalRecordsProvider));
            Guard.VerifyArgumentNotNull(deficiencyProviderFactory, nameof(deficiencyProviderFactory));
            Guard.VerifyArgumentNotNull(deficiencyListConfigurationProviderFactory, nameof(deficiencyListConfigurationProviderFactory));
            Guard.VerifyArgumentNotNull(deficiencyFilterProviderFactory, nameof(deficiencyFilterProviderFactory));
            Guard.VerifyArgumentNotNull(deficiencyAdapter, nameof(deficiencyAdapter));

            _session = session;
            _medicalRecordsProvider = medicalRecordsProvider;
            _pinManager = pinManager;
            _deficiencyProviderFactory = deficiencyProviderFactory;
            _deficiencyListConfigurationProviderFactory = deficiencyListConfigurationProviderFactory;
            _deficiencyFilterProviderFactory = deficiencyFilterProviderFactory;
            _deficiencyAdapter = deficiencyAdapter;
            _isCovering = false;

            _userOptions = _medicalRecordsProvider.GetUserOptions();
            // Every transcription body is checked against this allow-list, both when loading HTML
            // for editing and before any save.
            _htmlAllowList = new HtmlAllowList(new HtmlAllowListDataAccess(session.DataSourceName));
            // Throws when the user is not a physician or lacks the completion privilege, so
            // construction fails and no instance exists.
            _loggedInPhysician = checkPhysicianPrivileges();
            _documentPrivilegesToOverride = getMedicalRecordsPrivilegeOverrides();
            // Uses the default reload flag, so the first configuration provider is created here.
            loadForActivePhysician(_loggedInPhysician.ID);
            loadCoverablePhysicians();
        }

        #endregion Constructors

        #region Deficiency List View Methods

        /// <summary>
        /// Looks up the item in the same sorted list that the screen shows, so the page matches the
        /// display order. For example, with 25 items per page, index 60 gives 60 / 25 = page 2, and
        /// indexes 0 to 24 give page 0. The page size must be positive, or the division throws
        /// DivideByZeroException.
        /// </summary>
        internal long? GetPageID(long deficiencyID)
        {
            IEnumerable<IDeficiencyPopDeficiency> deficiencies = GetDeficiencies();
            // FindIndex returns an int, which widens to long here, and -1 means the item is not in
            // the active list.
            long index = deficiencies.ToList().FindIndex(def => def.ID == deficiencyID);

            if (index == -1)
            {
                ErrorViewerWriter.WriteMessage(
                    "DeficiencyID {0} not found for UserID {1}",
                    deficiencyID,
                    _loggedInPhysician.ID
                );

                return null;
            }

            // The page id is 0 based
            return index / _medicalRecordsProvider.DeficienciesPerPage;
        }

        /// <summary>
        /// Reflects the current UI context's configuration, which changes only when switching
        /// between covering and not covering.
        /// </summary>
        internal DisplayColumnCollection GetDisplayColumns()
        {
            return ActivePhysicianDeficiencyListConfigurationProvider.DisplayColumns;
        }

        internal SortColumnList GetSortColumns()
        {
            return ActivePhysicianDeficiencyListConfigurationProvider.SortColumns;
        }

        internal DisplayColumnCollection UpdateColumnWidths(
            UIContextType uiContext,
            string columnWidths
        )
        {
            return ActivePhysicianDeficiencyListConfigurationProvider.UpdateColumnWidths(
                uiContext,
                columnWidths
            );
        }

        /// <summary>
        /// Changes the sort of the active configuration. Later calls to GetDeficiencies and
        /// GetPageID use the new order.
        /// </summary>
        internal void UpdateSortColumns(SortColumnList sortColumns)
        {
            ActivePhysicianDeficiencyListConfigurationProvider.UpdateSortColumns(sortColumns);
        }

        /// <summary>
        /// For example, if the logged-in ID is 10 and the coverable IDs are {10, 22, 35}: covering
        /// 22 sets covering to true and reloads the configuration. Then covering 35 keeps that
        /// configuration. Then returning to 10 reloads it again. Any ID outside the coverable list,
        /// other than -1, throws PhysicianNotFoundException and changes nothing.
        /// </summary>
        internal void CoverForPhysician(long physicianID)
        {
            long newActivePhysicianID = physicianID;

            // Choosing the physician who is already active does nothing. This avoids reloading the
            // list and the security overrides.
            if (newActivePhysicianID == _activePhysicianID)
                return;

            // -1 passes without a coverage check and is loaded as the active physician ID.
            if (
                newActivePhysicianID != -1 &&
                !_coverablePhysicians.Any(
                    physician => physician.ID == newActivePhysicianID
                )
            )
                throw new PhysicianNotFoundException(newActivePhysicianID);

            // The column and sort configuration depends on the UI context, and that only changes
            // when switching between covering and not covering. Moving from one covered physician
            // to another keeps the loaded configuration.
            bool isCovering = newActivePhysicianID != _loggedInPhysician.ID;
            bool deficiencyListConfigurationProviderNeedsReloaded =
                isCovering != _isCovering;
            // Must be set before loadForActivePhysician, because CurrentUIContext reads it when
            // the configuration reloads.
            _isCovering = isCovering;
            loadForActivePhysician(
                newActivePhysicianID,
                deficiencyListConfigurationProviderNeedsReloaded
            );
        }

        /// <summary>
        /// Sorts the provider's items on every call, and GetPageID also relies on this order.
        /// </summary>
        internal IReadOnlyCollection<IDeficiencyPopDeficiency> GetDeficiencies()
        {
            return ActivePhysicianDeficiencyListConfigurationProvider.SortDeficiencies(
                _activePhysicianDeficiencyProvider.Deficiencies
            );
        }

        internal long GetDeficiencyCount()
        {
            return _activePhysicianDeficiencyProvider.DeficiencyCount;
        }

        #endregion Deficiency List View Methods

        #region Controller Methods

        /// <summary>
        /// Throws DeficiencyNotFoundException when the item is not in the active list.
        /// </summary>
        public IChart GetChart(long deficiencyID)
        {
            IDeficiencyPopDeficiency deficiency = getDeficiency(deficiencyID);
            return _medicalRecordsProvider.GetChart(deficiency.ChartID);
        }

        /// <summary>
        /// Unlike the other lookups, this one asks the medical records provider directly instead of
        /// the active list. The ID must be greater than zero.
        /// </summary>
        public DocumentDeficiency GetDocumentDeficiency(long deficiencyID)
        {
            Guard.VerifyArgumentGreaterThanZero(deficiencyID, nameof(deficiencyID));
            DocumentDeficiency deficiency =
                _medicalRecordsProvider.GetDocumentDeficiency(deficiencyID);

            // The check is against the logged-in user, not the covered physician. So this lookup
            // fails while covering for someone else's document.
            if (deficiency.PhysicianAssignedID != _loggedInPhysician.ID &&
                deficiency.ResidentAssignedID != _loggedInPhysician.ID)
            {
                throw new InvalidOperationException(string.Format(
                    "Deficiency {0} is not assigned to the current physician or resident.",
                    deficiencyID
                ));
            }

            return deficiency;
        }

        /// <summary>
        /// The lookup is scoped to the active physician's provider, so the result depends on who is
        /// being covered and on the current filter.
        /// </summary>
        internal long? GetDeficiencyIDForDocument(long documentID)
        {
            return _medicalRecordsProvider.GetDeficiencyIDForDocument(
                documentID,
                _activePhysicianDeficiencyProvider
            );
        }

        internal PINStatus VerifyPIN(string PIN)
        {
            PINStatus status = _pinManager.Verify(PIN);

            // A locked PIN ends the whole session and this view model. Callers must not use this
            // instance after a Locked status.
            if (status == PINStatus.Locked)
                disposeSessionAndViewModel();

            return status;
        }

        /// <summary>
        /// Passes straight to the PIN manager. Unlike VerifyPIN and UpdatePIN, nothing here checks
        /// for a lockout.
        /// </summary>
        internal void CreatePIN(string password, string PIN, string confirmPIN)
        {
            _pinManager.Create(password, PIN, confirmPIN);
        }

        internal PINStatus UpdatePIN(string oldPIN, string newPIN, string confirmNewPIN)
        {
            PINStatus status;

            try
            {
                status = _pinManager.Update(oldPIN, newPIN, confirmNewPIN);
            }
            catch
            {
                // When the update throws, the manager's current status decides what happens. A
                // lockout returns Locked instead of throwing, and any other failure is rethrown.
                status = _pinManager.Status;

                if (status == PINStatus.Locked)
                {
                    disposeSessionAndViewModel();
                    return status;
                }

                throw;
            }

            return status;
        }

        /// <summary>
        /// The checks run in a fixed order. An unverified PIN returns AwaitingPin with nothing
        /// changed. An external item throws. A blocked dual-document item returns
        /// AwaitingSecondary. A missing job ID or missing information returns a failure. The
        /// message and job ID are set on the in-memory item before the external update, and they
        /// stay set on that object if a later step fails.
        /// </summary>
        internal CompletionResults AcceptDeficiency(
            long deficiencyID,
            string dictationJobID,
            string deficiencyText,
            string missingInformation
        )
        {
            if (_pinManager.NeedsVerification)
                return awaitingPIN();

            IDeficiencyPopDeficiency deficiency = getDeficiency(deficiencyID);

            if (deficiency.IsExternalDeficiency)
                throw new ExternalDeficiencyCompletionException(deficiencyID);

            if (!canCurrentUserSign(deficiency))
                return awaitingSecondary();

            CompletionStatus? attachParamsResult =
                attachOptionalParameters(deficiency, dictationJobID, deficiencyText, missingInformation);

            if (attachParamsResult.HasValue)
                return failed(attachParamsResult.Value);

            // The external record is updated before the local accept. If Accept throws, the
            // external change is rolled back, so both sides stay in step. A reassignment found
            // after this update also rolls the external record back.
            var ehrDeficiency = deficiency.ToDeficiencyAdapterDeficiency(_loggedInPhysician.ID, EhrDeficiencyStatus.InActEoe);
            // The external record is marked with the InActEoe status under the logged-in
            // physician's ID, even while covering.
            var updateResult = _deficiencyAdapter.Update(ehrDeficiency.AsEnumerable());
            // A null update result counts as success.
            if (updateResult?.HasErrors ?? false)
            {
                return failed(CompletionStatus.EHRCommunicationError);
            }

            // The check runs after the external update. Failing here still needs a rollback
            // because the external record has already changed.
            if (CheckDeficiencyReAssignment(deficiency))
            {
                RollbackEhr(deficiency);
                // A reassigned item is dropped from the active list so it cannot be acted on again
                // in this session.
                _activePhysicianDeficiencyProvider.RemoveDeficiency(deficiencyID);
                return failed(CompletionStatus.DeficiencyReassigned);
            }

            // The rollback result is ignored here. The original exception is rethrown whether or
            // not the rollback succeeded.
            try
            {
                deficiency.Accept(_loggedInPhysician, _isCovering);
            }
            catch
            {
                RollbackEhr(deficiency);
                throw;
            }

            // The item leaves the list only after the local accept succeeds.
            _activePhysicianDeficiencyProvider.RemoveDeficiency(deficiencyID);
            return complete();
        }

        /// <summary>
        /// Unlike accept, this does not check whether the user can sign, and physician queries are
        /// refused. The text and job ID are attached with no requirement on the job ID.
        /// </summary>
        internal CompletionResults RejectDeficiency(
            long deficiencyID,
            string reason,
            string deficiencyText,
            string dictationJobID
        )
        {
            if (_pinManager.NeedsVerification)
                return awaitingPIN();

            IDeficiencyPopDeficiency deficiency = getDeficiency(deficiencyID);

            if (deficiency.IsExternalDeficiency)
                throw new ExternalDeficiencyCompletionException(deficiencyID);

            if (deficiency.IsPhysicianQuery)
                throw new PhysicianQueryDeficiencyCompletionException(deficiencyID);

            attachDeficiencyText(deficiencyText, deficiency);
            // A false isRequired means the facility's job ID requirement is not enforced on
            // reject, and the return value is not used.
            tryAttachDictationJobID(dictationJobID, deficiency, false);

            // Same order as accept: first the external update, then the reassignment check, then
            // the local reject with a rollback if it throws.
            var ehrDeficiency = deficiency.ToDeficiencyAdapterDeficiency(_loggedInPhysician.ID, EhrDeficiencyStatus.InAE);
            // The external record is marked with the InAE status for a reject.
            var updateResult = _deficiencyAdapter.Update(ehrDeficiency.AsEnumerable());
            if (updateResult?.HasErrors ?? false)
            {
                return failed(CompletionStatus.EHRCommunicationError);
            }

            if (CheckDeficiencyReAssignment(deficiency))
            {
                RollbackEhr(deficiency);
                _activePhysicianDeficiencyProvider.RemoveDeficiency(deficiencyID);
                return failed(CompletionStatus.DeficiencyReassigned);
            }

            try
            {
                deficiency.Reject(_loggedInPhysician, reason, _isCovering);
            }
            catch
            {
                RollbackEhr(deficiency);
                throw;
            }

            _activePhysicianDeficiencyProvider.RemoveDeficiency(deficiencyID);
            return complete();
        }

        /// <summary>
        /// The reassignment check runs before any text or job ID is attached, so a reassigned item
        /// is left unchanged. A successful save keeps the item in the list.
        /// </summary>
        internal CompletionResults SaveDeficiency(
            long deficiencyID,
            string deficiencyText,
            string dictationJobID
        )
        {
            if (_pinManager.NeedsVerification)
                return awaitingPIN();

            IDeficiencyPopDeficiency deficiency = getDeficiency(deficiencyID);

            if (deficiency.IsExternalDeficiency)
                throw new ExternalDeficiencyCompletionException(deficiencyID);

            // Saving does not touch the external record, so the reassignment check is the only
            // guard before the local save.
            if (CheckDeficiencyReAssignment(deficiency))
            {
                _activePhysicianDeficiencyProvider.RemoveDeficiency(deficiencyID);
                return failed(CompletionStatus.DeficiencyReassigned);
            }

            // Passing true leaves a physician query's message untouched on a plain save.
            attachDeficiencyText(deficiencyText, deficiency, true);
            tryAttachDictationJobID(dictationJobID, deficiency, false);
            deficiency.Save();
            return complete();
        }

        /// <summary>
        /// Reject reasons are looked up per facility of the item.
        /// </summary>
        internal DeficiencyRejectReasonList GetRejectReasons(long deficiencyID)
        {
            IDeficiencyPopDeficiency deficiency = getDeficiency(deficiencyID);
            return _medicalRecordsProvider.GetRejectReasons(deficiency.FacilityID);
        }

        /// <summary>
        /// HTML documents return the editable body as a string, but only after it passes the
        /// allow-list. Other documents pass the Transcription object itself and use the text file
        /// type.
        /// </summary>
        internal TranscriptionModel GetTranscription(long deficiencyID)
        {
            IDeficiencyPopDeficiency deficiency = getDeficiency(deficiencyID);
            Transcription transcription = deficiency.Transcription;
            // An item without a transcription fails here, before the line-length lookup.
            Guard.VerifyArgumentNotNull(transcription);
            long charactersPerLine = _medicalRecordsProvider.GetCharactersPerLine(
                deficiency.CoreDocument
            );
            // The format is chosen by the default rendition of the document's latest revision.
            if (deficiency.CoreDocument.IsLatestRevisionDefaultRenditionHtml())
            {
                if (!_htmlAllowList.VerifyIsValidHtml(transcription.BodyForEditing))
                {
                    throw new InvalidHtmlTranscriptionException(deficiencyID);
                }
                return new TranscriptionModel(
                    transcription.BodyForEditing,
                    charactersPerLine,
                    htmlFileType
                );
            }

            return new TranscriptionModel(
                transcription,
                charactersPerLine,
                textFileType
            );
        }

        internal CompletionResults SaveTranscription(
            long deficiencyID,
            string body,
            string deficiencyText
        )
        {
            // The HTML allow-list check runs before the PIN check. Invalid HTML is reported even
            // when the PIN still needs verifying.
            if (!_htmlAllowList.VerifyIsValidHtml(body))
            {
                return failed(CompletionStatus.InvalidHtmlTranscription);
            }

            if (_pinManager.NeedsVerification)
                return awaitingPIN();

            // Throws DeficiencyNotFoundException when the item is no longer in the active list.
            IDeficiencyPopDeficiency deficiency = getDeficiency(deficiencyID);

            if (CheckDeficiencyReAssignment(deficiency))
            {
                _activePhysicianDeficiencyProvider.RemoveDeficiency(deficiencyID);
                return failed(CompletionStatus.DeficiencyReassigned);
            }

            Transcription transcription = deficiency.Transcription;
            Guard.VerifyArgumentNotNull(transcription, nameof(transcription));
            attachDeficiencyText(deficiencyText, deficiency);
            // The deficiency text is saved before the body. If the transcription save fails, the
            // deficiency message is already stored.
            deficiency.Save();
            transcription.Body = body;
            transcription.SaveChanges(_isCovering);
            return complete();
        }

        internal CompletionResults SaveAndSignTranscription(
            long deficiencyID,
            string body,
            string deficiencyText
        )
        {
            if (!_htmlAllowList.VerifyIsValidHtml(body))
            {
                return failed(CompletionStatus.InvalidHtmlTranscription);
            }

            if (_pinManager.NeedsVerification)
                return awaitingPIN();

            IDeficiencyPopDeficiency deficiency = getDeficiency(deficiencyID);

            // A blocked dual-document item returns AwaitingSecondary before the reassignment check
            // and before any data is written.
            if (!canCurrentUserSign(deficiency))
                return awaitingSecondary();

            if (CheckDeficiencyReAssignment(deficiency))
            {
                _activePhysicianDeficiencyProvider.RemoveDeficiency(deficiencyID);
                return failed(CompletionStatus.DeficiencyReassigned);
            }

            Transcription transcription = deficiency.Transcription;
            Guard.VerifyArgumentNotNull(transcription, nameof(transcription));
            attachDeficiencyText(deficiencyText, deficiency);
            // The message is saved through the transcription's deficiency before the body is set
            // and signed.
            transcription.Deficiency.Save();
            transcription.Body = body;
            transcription.SaveAndSign(_isCovering);
            // A signed item leaves the list. A plain transcription save keeps it in the list.
            _activePhysicianDeficiencyProvider.RemoveDeficiency(deficiencyID);
            return complete();
        }

        internal void ReleaseTranscriptionLock(long deficiencyID)
        {
            // Releasing the lock on an item that is no longer in the active list does nothing, so
            // calling this after completion or reassignment is harmless.
            if (_activePhysicianDeficiencyProvider.ContainsDeficiency(deficiencyID))
            {
                // Looks the item up again through getDeficiency. The ContainsDeficiency check
                // above means it is found.
                Transcription transcription = getTranscription(deficiencyID);
                Guard.VerifyArgumentNotNull(transcription, nameof(transcription));
                transcription.CancelChanges();
            }
        }

        #endregion Controller Methods

        #region Filter Methods

        /// <summary>
        /// The filter is cleared before the reload so the new provider is built without it. The
        /// configuration is kept because the UI context does not change.
        /// </summary>
        internal void ClearFilter()
        {
            _deficiencyFilterProviderFactory.ClearFilter();
            loadForActivePhysician(_activePhysicianID, false);
        }

        #endregion Filter Methods


        #region General Utility Methods

        private Transcription getTranscription(long deficiencyID)
        {
            IDeficiencyPopDeficiency deficiency = getDeficiency(deficiencyID);
            return deficiency.Transcription;
        }

        /// <summary>
        /// The current filter is fetched from the factory on every load, so a filter also applies
        /// after a switch of covered physician. The deficiency provider is replaced without a
        /// dispose call here.
        /// </summary>
        private void loadForActivePhysician(
            long physicianID,
            bool reloadDeficiencyListConfigurationProvider = true
        )
        {
            IDeficiencyFilterProvider activeFilter =
                _deficiencyFilterProviderFactory.GetDeficiencyFilterProvider();
            _activePhysicianDeficiencyProvider = _deficiencyProviderFactory.GetDeficiencyProvider(
                physicianID,
                activeFilter
            );
            // Privilege overrides are rebuilt for every load. The setter disposes the previous
            // override list, so overrides from the former physician's items are released.
            overrideDocumentPrivileges(_activePhysicianDeficiencyProvider.Deficiencies);
            // The ID is stored only after the provider and overrides are in place, so
            // CoverForPhysician's same-ID shortcut reflects the last completed load.
            _activePhysicianID = physicianID;

            if (reloadDeficiencyListConfigurationProvider)
            {
                // The setter disposes the previous configuration provider before storing the new
                // one.
                ActivePhysicianDeficiencyListConfigurationProvider =
                    _deficiencyListConfigurationProviderFactory
                        .GetDeficiencyListConfigurationProvider(
                            CurrentUIContext
                        );
            }
        }

        /// <summary>
        /// A resident's list holds only themselves, because covered physicians are fetched only for
        /// non-residents. For example, if the user is 10 and the provider returns [22, 10, 35], the
        /// list becomes [10, 22, 10, 35] and groups to [10, 22, 35].
        /// </summary>
        private void loadCoverablePhysicians()
        {
            PhysicianList completePhysicians = new PhysicianList();

            if (!_loggedInPhysician.IsResident)
            {
                completePhysicians.AddRange(
                    _medicalRecordsProvider.GetActiveCoveredPhysForLimitedCompletion(
                        _loggedInPhysician
                    )
                );
            }
            // The logged-in physician goes in at index 0, and GroupBy keeps the first of each ID.
            // So the user stays first even if also returned as a covered physician.
            completePhysicians.Insert(0, _loggedInPhysician); //insert logged in physician first

            _coverablePhysicians = completePhysicians
                .GroupBy(p => p.ID)
                .Select(p => p.First())
                .ToList();
        }

        /// <summary>
        /// Accept calls this with isSaving false, so a physician query's message is replaced by the
        /// trimmed missing information there.
        /// </summary>
        private void attachDeficiencyText(
            string deficiencyText,
            IDeficiencyPopDeficiency deficiency,
            bool isSaving = false
        )
        {
            // Saving a physician query leaves its message unchanged. On accept, the message is
            // taken from the missing information instead.
            if (deficiency.Type == DeficiencyType.PhysicianQuery && isSaving)
                return;

            // A null or empty text never clears an existing message. It also leaves the message
            // alone when the text is not editable.
            if (
                !StringUtils.IsNullOrEmpty(deficiencyText) &&
                deficiency.IsDeficiencyTextEditable
            )
            {
                deficiency.DeficiencyMessage = deficiencyText;
            }
        }

        /// <summary>
        /// The new list is assigned before it is filled, which disposes the old one first. An item
        /// that qualifies for both passes gets two separate overrides added.
        /// </summary>
        private void overrideDocumentPrivileges(
            IEnumerable<IDeficiencyPopDeficiency> deficiencies
        )
        {
            SecurityMapOverrides = _session.Security.CreateOverrideList();
            // Each document item gets the privileges worked out at construction: Sign, plus View
            // when the user may reject electronic signatures.
            deficiencies
                .Where(deficiency => deficiency.IsDocumentDeficiency)
                .Action(
                    (documentDeficiency) =>
                        SecurityMapOverrides.Add(
                            _session.Security.OverrideDocumentPrivilegeChecks(
                                documentDeficiency.DocumentID.Value,
                                _documentPrivilegesToOverride
                            )
                        )
                );

            // Physician queries and HTML documents also get Edit overridden so their
            // transcriptions can be changed. The DocumentID.Value access here assumes these items
            // carry a document ID.
            deficiencies
                .Where(d =>
                    d.IsPhysicianQuery ||
                    (
                        d.CoreDocument != null &&
                        d.CoreDocument.DefaultRenditionOfLatestRevision.FileType.FileTypeID == Meldanix.FileTypes.HTML
                    )
                )
                .Action(
                    (dd) =>
                        SecurityMapOverrides.Add(
                            _session.Security.OverrideDocumentPrivilegeChecks(
                                dd.DocumentID.Value,
                                DocumentPrivilege.Edit
                            )
                        )
                );
        }

        /// <summary>
        /// Returns false only when the ID is required and missing. Non-dictation types return true
        /// and leave the job ID unchanged. On every other path the given value is stored as it is,
        /// so a null or empty ID replaces any existing one.
        /// </summary>
        private bool tryAttachDictationJobID(
            string dictationJobID,
            IDeficiencyPopDeficiency deficiency,
            bool isRequired
        )
        {
            if (!deficiency.Type.IsDictationDeficiency())
                return true;

            // The requirement is set per facility, looked up from the item's facility ID.
            bool requireDictationID = _medicalRecordsProvider
                .GetMedicalFacilityFromID(deficiency.FacilityID)
                .RequireDictationJobID;

            // The job ID may be left empty only on reject and save, where isRequired is false. On
            // accept it is enforced when the facility requires it.
            if (requireDictationID && StringUtils.IsNullOrEmpty(dictationJobID) && isRequired)
                return false;

            deficiency.DictationJobID = dictationJobID;
            return true;
        }

        /// <summary>
        /// Only items in the active physician's current list can be found. An item already removed
        /// after completion or reassignment throws DeficiencyNotFoundException, and an ID of zero
        /// or less fails the guard.
        /// </summary>
        private IDeficiencyPopDeficiency getDeficiency(long deficiencyID)
        {
            Guard.VerifyArgumentGreaterThanZero(deficiencyID, nameof(deficiencyID));

            IDeficiencyPopDeficiency deficiency =
                _activePhysicianDeficiencyProvider.GetDeficiency(deficiencyID);

            if (deficiency == null)
                throw new DeficiencyNotFoundException(deficiencyID);

            return deficiency;
        }

        /// <summary>
        /// Returns null when everything attached, or the failure status to report. Types other than
        /// the three named here fall through with the given text unchanged. For example, a
        /// physician query with missing information "  " trims to empty and returns
        /// MissingInformationRequired, and nothing is attached.
        /// </summary>
        private CompletionStatus? attachOptionalParameters(
            IDeficiencyPopDeficiency deficiency, string dictationJobID, string deficiencyText, string missingInformation)
        {
            string deficiencyMessage = deficiencyText;

            switch (deficiency.Type)
            {
                case DeficiencyType.Medical:
                case DeficiencyType.Group:
                    if (!tryAttachDictationJobID(dictationJobID, deficiency, true))
                        return CompletionStatus.DictationJobIDNotSet;

                    break;
                case DeficiencyType.PhysicianQuery:
                    // The text is trimmed first, so whitespace-only input counts as missing.
                    if (missingInformation != null)
                        missingInformation = missingInformation.Trim();

                    if (StringUtils.IsNullOrEmpty(missingInformation))
                        return CompletionStatus.MissingInformationRequired;

                    deficiencyMessage = missingInformation;
                    break;
            }

            // Runs only when no failure was returned, so a failed check leaves the message as it
            // was.
            attachDeficiencyText(deficiencyMessage, deficiency);
            return null;
        }

        /// <summary>
        /// For example, take a dual-document item with status not SecondaryComplete, the facility
        /// forcing the secondary to sign first, and a user who is not its resident. This returns
        /// false, and accept or sign-and-save report AwaitingSecondary.
        /// </summary>
        private bool canCurrentUserSign(IDeficiencyPopDeficiency deficiency)
        {
            bool canCurrentUserSign = true;

            // A dual-document item can be signed once the secondary is complete, or when the
            // facility does not force the secondary to sign first, or when the user is the
            // assigned resident. Any other item can always be signed.
            if (deficiency.IsDualDocumentDeficiency)
            {
                canCurrentUserSign =
                    deficiency.Status == DeficiencyStatus.SecondaryComplete ||
                    !_medicalRecordsProvider.ForceSecondaryToSignBeforePhysician ||
                    deficiency.ResidentAssignedID == _loggedInPhysician.ID;
            }
            return canCurrentUserSign;
        }

        /// <summary>
        /// Both failures log a message and show the same localized text, but they throw different
        /// exception types: an invalid-option error when there is no physician record, and a
        /// no-permission error when the privilege is missing.
        /// </summary>
        private Physician checkPhysicianPrivileges()
        {
            Physician currentPhysician = _medicalRecordsProvider.GetPhysicianFromID();

            if (currentPhysician == null)
            {
                ErrorViewerWriter.WriteMessage(
                    "User {0} ({1}) is not a physician.  Create a physician for this user.",
                    _session.User.Name,
                    _session.User.ID
                );
                throw new MedicalRecordsInvalidOptionException(
                    Strings.GetString("STR_RC_USER_NOT_A_PHYSICIAN_DEFICIENCY_POP_MESSAGE")
                );
            }

            if (!_medicalRecordsProvider.HasMedicalRecordsPrivilege(
                currentPhysician.ID,
                MedicalRecordsPrivilegeType.CompleteMedicalRecord)
            )
            {
                ErrorViewerWriter.WriteMessage(
                    "Physician {0} does not have Chart Completion privileges.",
                    currentPhysician.FullNameWithID
                );
                throw new MedicalRecordsNoPermissionException(
                    Strings.GetString("STR_RC_USER_NOT_A_PHYSICIAN_DEFICIENCY_POP_MESSAGE")
                );
            }

            return currentPhysician;
        }

        private DocumentPrivilege getMedicalRecordsPrivilegeOverrides()
        {
            // The Sign privilege is always overridden. View is added only with the
            // reject-electronic-signature privilege.
            DocumentPrivilege documentPrivilegesToOverride = DocumentPrivilege.Sign;

            if (
                _medicalRecordsProvider.HasMedicalRecordsPrivilege(
                    _loggedInPhysician.ID,
                    MedicalRecordsPrivilegeType.RejectElectronicSignature
                )
            )
            {
                documentPrivilegesToOverride |= DocumentPrivilege.View;
            }

            return documentPrivilegesToOverride;
        }
        /// <summary>
        /// No status is passed for the rollback. Returns true when the result is null or has no
        /// errors. The callers shown do not use the return value.
        /// </summary>
        private bool RollbackEhr(IDeficiencyPopDeficiency deficiency)
        {
            var ehrDeficiency = deficiency.ToDeficiencyAdapterDeficiency(_loggedInPhysician.ID);
            var rollbackResult = _deficiencyAdapter.Rollback(ehrDeficiency.AsEnumerable());
            return !(rollbackResult?.HasErrors ?? false);
        }


        #endregion General Utility Methods

        #region CompletionResult Factory Methods
        /// <summary>
        /// Every result carries the PIN manager's current status, so the caller can tell whether a
        /// PIN prompt is needed.
        /// </summary>
        private CompletionResults awaitingPIN()
            => new CompletionResults(CompletionStatus.AwaitingPin, _pinManager.Status);

        private CompletionResults awaitingSecondary()
            => new CompletionResults(CompletionStatus.AwaitingSecondary, _pinManager.Status);

        private CompletionResults failed(CompletionStatus status)
            => new CompletionResults(status, _pinManager.Status);

        private CompletionResults complete()
        {
            // Only successful completions refresh the PIN activity time. Failed or waiting results
            // leave the verification timeout running.
            _pinManager.UpdateActivityTime();
            return new CompletionResults(CompletionStatus.Success, _pinManager.Status);
        }
        #endregion CompletionResult Factory Methods

        #region Dispose Functions

        /// <summary>
        /// The session is disposed before this instance, so the cleanup in dispose runs with the
        /// session already disposed.
        /// </summary>
        private void disposeSessionAndViewModel()
        {
            _session.Dispose();
            Dispose();
        }

        /// <summary>
        /// Returns true when the fresh copy is missing or the user's own slot has changed. For
        /// example, if the cached physician is 10, the user is 10 and the fresh physician is 22,
        /// this returns true. A user who is in neither slot, as when covering, gets false unless
        /// the fresh copy is null.
        /// </summary>
        private bool CheckDeficiencyReAssignment(IDeficiencyPopDeficiency deficiencyPopDeficiency)
        {
            // The lookup goes through the property, so a replacement handler set on the property
            // is used here.
            IDeficiency freshDeficiency = GetDeficiencyFromDatabaseHandler(_session, deficiencyPopDeficiency.ID, deficiencyPopDeficiency.Type);

            if (freshDeficiency == null)
            {
                return true;
            }
            // The physician slot is checked first. A user who is both physician and resident on
            // the item is judged only by the physician assignment.
            if(_loggedInPhysician.ID == deficiencyPopDeficiency.PhysicianAssignedID)
            {
                return freshDeficiency.PhysicianAssignedID != deficiencyPopDeficiency.PhysicianAssignedID;
            }

            return _loggedInPhysician.ID == deficiencyPopDeficiency.ResidentAssignedID &&
                freshDeficiency.ResidentAssignedID != deficiencyPopDeficiency.ResidentAssignedID;
        }

        /// <summary>
        /// Both explicit disposal and the locked-PIN path end up here.
        /// </summary>
        public void Dispose()
        {
            dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A call with isDisposing false skips all cleanup but still marks the instance disposed.
        /// </summary>
        private void dispose(bool isDisposing)
        {
            // A second call is ignored. Each cleanup step is isolated, so a failing provider
            // dispose never stops the override release or the option save.
            if (_isDisposed)
                return;

            if (isDisposing)
            {
                try
                {
                    try
                    {
                        ActivePhysicianDeficiencyListConfigurationProvider = null;
                    }
                    catch { }

                    try
                    {
                        SecurityMapOverrides = null;
                    }
                    catch { }

                    try
                    {
                        UserOptions.Save();
                    }
                    catch { }
                }
                catch { }
            }

            // Set even when a cleanup step threw, so a later Dispose call does not retry any of
            // them.
            _isDisposed = true;
        }
        #endregion
    }
}
