using System;
using Meldanix.Common;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare.Data;
using Meldanix.Data.Legacy;

namespace Meldanix.Core.Healthcare
{
    /// <summary>
    /// Contains the zm3medsystemsettings data and perform actions on those values.
    /// </summary>
    public class MedicalSystemSettings : CoreDataObjectContainerDataSourceBased<FenteLor.medsystemsettings>, IMedicalSystemSettings
    {
        #region Constants
        /// <summary>
        /// Fallback used by PatientWindowDocumentsPerPage when the stored page size is zero or
        /// negative.
        /// </summary>
        private const long _defaultPageSize = 25;
        /// <summary>
        /// Bit mask tested against Flags; it is bit 27 (2^27), kept as a local constant rather than
        /// a MedSystemSettings member.
        /// </summary>
        private const long _autoAssignChartForAnalysis = 134217728;
        /// <summary>
        /// Bit 26 (2^26) of Flags, tested directly by AutoAssignChartForCoding.
        /// </summary>
        private const long _autoAssignChartForCoding = 67108864;
        /// <summary>
        /// Bit 30 (2^30) of Flags; when set, completion auto playback is disabled.
        /// </summary>
        private const long _disableCompletionAutoPlayback = 1073741824;
        /// <summary>
        /// Bit 4 (value 16) of Flags, tested by SignedChartBypassReanalysis.
        /// </summary>
        private const long _signedChartBypassReanalysis = 16;
        /// <summary>
        /// Fixed limit, not read from stored settings, so it is the same for every data source.
        /// </summary>
        private const long _maxFailedPINAttempts = 5;
        #endregion
        #region PublicProperties/Methods

        /// <summary>
        /// Raw admin user number from the stored settings, returned without validation.
        /// </summary>
        public long AdminUserID
        {
            get { return dataObject.adminusernum; }
        }

        /// <summary>
        /// Determines if Secondary-only tasks should be considered resolved when the Primary
        /// views the associated chart.
        /// </summary>
        public bool AllowSecondaryOnlyDeficiencies
        {
            get { return FlagUtility.IsFlagSet(this.Flags2, MedSystemSettings2.SecondaryOnlyDeficiencies); }
        }

        /// <summary>
        /// Determines whether secondaries are allowed to complete a dual signer's dictation, 
        /// versus this functionality being limited to the primary signer.
        /// </summary>
        public bool AllowSecondaryToCompleteDualDictations
        {
            get
            {
                return FlagUtility.IsFlagSet(this.Flags2, MedSystemSettings2.AllowSecondaryToCompleteDualDictations);
            }
        }

        /// <summary>
        /// Determines if once a user starts doing analysis on a chart they will automatically move onto the next chart in their queue when they're done with the original chart.
        /// </summary>
        public bool AutoAssignChartForAnalysis
        {
            // Any nonzero result of the mask means the bit is set; the flag is on whatever the
            // other bits of Flags hold.
            get { return (_autoAssignChartForAnalysis & this.Flags) != 0; }
        }

        /// <summary>
        /// Determines if once a user pulls a filed chart for Coding, if the system will auto-progress the chart to the 
        /// next in the user's queue.
        /// </summary>
        public bool AutoAssignChartForCoding
        {
            get { return (_autoAssignChartForCoding & this.Flags) != 0; }
        }

        /// <summary>
        /// Determines if a surrogate analysis type should be automatically assigned to the chart before being released to the reanalyst. Uses special reanalyst accounts.
        /// </summary>
        public bool AutoAssignReanalyst
        {
            // Enum members are cast to long so they can be masked against the 64-bit Flags value.
            get { return ((long)MedSystemSettings.AutoAssignReanalyst & this.Flags) != 0; }
        }

        /// <summary>
        /// Determines if the flag to auto-confirm editable transcription deficiencies should be auto checked when an editable transcription is opened in the 
        /// Signature Dissemination tab.
        /// </summary>
        public bool AutoConfirmEditableTranscriptionDeficiency
        {
            get { return FlagUtility.IsFlagSet(this.Flags, MedSystemSettings.AutoConfirmEditableTranscriptionDeficiency); }
        }

        /// <summary>
        /// Should the legacy HL7Gender field, when editing a patient,
        /// display the abbreviated text (M/F) or its full definition as retrieved
        /// by <see cref="MPIX.GetLegacyGenderCodeDefinition"/>.
        /// </summary>
        public bool AutofillExpandsPatientGenderToCode
        {
            // Reads the private Flags3 word, the only setting here that depends on it.
            get { return FlagUtility.IsFlagSet(Flags3, MedSystemSettings3.AutofillLegacyHl7Gender);  }
        }

        /// <summary>
        /// Determines if the system should try and retrieve the first chart for analysis in the user's work queue.
        /// </summary>
        public bool AutoLoadFirstChartForAnalysis
        {
            get { return ((long)MedSystemSettings.AnalysisAutoLoadFirstChart & this.Flags) != 0; }
        }

        /// <summary>
        /// Determines if the system should try and retrieve the first chart for Coding in the user's work queue.
        /// </summary>
        public bool AutoLoadFirstChartForCoding
        {
            get { return ((long)MedSystemSettings.CodingAutoLoadFirstChart & this.Flags) != 0; }
        }

        /// <summary>
        /// Determines if the system should try and retrieve the first chart for QA in the user's queue.
        /// </summary>
        public bool AutoLoadFirstChartForQA
        {
            get { return ((long)MedSystemSettings.QAAutoLoadFirstChart & this.Flags) != 0; }
        }

        /// <summary>
        /// Determines if the system should try and retrieve the first chart for reanalysis in the user's queue.
        /// </summary>
        public bool AutoLoadFirstChartForReanalysis
        {
            get { return ((long)MedSystemSettings.ReanalysisAutoLoadFirstChart & this.Flags) != 0; }
        }

        /// <summary>
        ///  Determines whether editable transcriptions should automatically load in the UPV.
        /// </summary>
        public bool AutoOpenEditableTranscription
        {
            get { return ((long)MedSystemSettings.AutoOpenEditableTrans & this.Flags) != 0; }
        }

        /// <summary>
        /// Determines if once a user finishes analysis on a chart they will automatically move onto the next chart in the queue.
        /// </summary>
        public bool AutoProgressChartsForAnalysis
        {
            get { return ((long)MedSystemSettings.AnalysisAutoProgress & this.Flags) != 0; }
        }

        /// <summary>
        /// Determines if once a user finishes coding on a chart they will automatically move onto the next chart in the queue.
        /// </summary>
        public bool AutoProgressChartsForCoding
        {
            get { return ((long)MedSystemSettings.CodingAutoProgress & this.Flags) != 0; }
        }

        /// <summary>
        /// Determines if once a user finishes QA on a chart they will automatically move onto the next chart in the queue.
        /// </summary>
        public bool AutoProgressChartsForQA
        {
            get { return ((long)MedSystemSettings.QAAutoProgress & this.Flags) != 0; }
        }

        /// <summary>
        /// Determines if once a user finishes reanalysis on a chart they will automatically move onto the next chart in the queue.
        /// </summary>
        public bool AutoProgressChartsForReanalysis
        {
            get { return ((long)MedSystemSettings.ReanalysisAutoProgress & this.Flags) != 0; }
        }

        /// <summary>
        /// Determines if the system will clear the physician choice after performing id confirm.
        /// </summary>
        public bool ClearPhysicianChoice
        {
            get { return ((long)MedSystemSettings.ClearPhyChoice & this.Flags) != 0; }
        }

        /// <summary>
        /// The HIPPA confidentiality text.
        /// </summary>
        public string ConfidentialityNotice
        {
            get { return dataObject.confnoticetext; }
        }

        /// <summary>
        /// Determines whether correction tasks will be automatically created when adding unconfirmed deficiencies.
        /// </summary>
        public bool CreateAddDeficiencyCorrectionTasks
        {
            get { return ((long)MedSystemSettings2.CreateAddDeficiencyCorrTasks & this.Flags2) != 0; }
        }

        /// <summary>
        /// Indicates the default document view.
        /// </summary>
        public DocumentViewType DefaultDocumentView
        {
            // Only two outcomes: PatientDocument when the flag is set, otherwise Chart.
            get { return FlagUtility.IsFlagSet(this.Flags2, MedSystemSettings2.DefaultToPatientDocView) ? DocumentViewType.PatientDocument : DocumentViewType.Chart; }
        }

        /// <summary>
        /// Determines if an edit log should be appended to the text body of the transcription.
        /// </summary>
        public bool DisableAppendEditLogToTranscription
        {
            get { return FlagUtility.IsFlagSet(this.Flags2, MedSystemSettings2.DisableAppendEditLog); }
        }

        /// <summary>
        /// Returns true when CarbonCopySigPhysician is set in Flags2; the property name and the
        /// flag name read in opposite senses, so check callers before changing either.
        /// </summary>
        public bool DisableCarbonCopyPhysician
        {
            get { return FlagUtility.IsFlagSet(Flags2, MedSystemSettings2.CarbonCopySigPhysician); }
        }

        /// <summary>
        /// Determines if the system will playback dictation automatically when signing a chart with an Editable Transcription.
        /// </summary>
        public bool DisableCompletionAutoPlayback
        {
            get { return (_disableCompletionAutoPlayback & this.Flags) != 0; }
        }

        /// <summary>
        /// Determines whether or not documents are automatically attached to charts if they are found to match an open chart when a module listener is initialiated.
        /// </summary>
        [Obsolete("Deprecated. Do not use.", error: true)]
        public bool DisableDocumentListenerAttachToChart
        {
            // Marked obsolete with error set to true, so any reference to this property fails to
            // compile.
            get { return FlagUtility.IsFlagSet(this.Flags2, MedSystemSettings2.DisableDocumentListenerChartAttach); }
        }

        /// <summary>
        /// Determines whether the confidentiality notice should be displayed in the dialog on chart load.
        /// </summary>
        public bool DisplayConfidentialityNotice
        {
            // Only a stored value of exactly 1 counts as true; any other value, 2 included, reads
            // as false.
            get { return dataObject.displaynotice == 1; }
        }

        /// <summary>
        /// Indicates the current document list sort order.
        /// </summary>
        public DocumentListSortType DocumentListSortOrder
        {
            // Goes through int before the enum cast; a stored value with no matching member still
            // converts without error.
            get { return (DocumentListSortType)(int)dataObject.doclistsorttype; }
        }

        /// <summary>
        /// The amount of time, in seconds, that the system will grant access to a restricted venue user while using emergency access.
        /// </summary>
        public long EmergencyAccessTime
        {
            get { return dataObject.emergencyaccesstime; }
        }

        /// <summary>
        /// Determines if the system performs case insensitive searches on string-based chart fields.
        /// </summary>
        public bool EnableCaseInsensitiveChartFields
        {
            get { return ((long)MedSystemSettings.EnableCaseInsensitiveChartFields & this.Flags) != 0; }
        }

        /// <summary>
        /// Indicates whether the Lookup Facilities searches should be restricted by the User's Facilities.
        /// </summary>
        public bool EnableChartSearchFacilityBasedSecurity
        {
            get { return ((long)MedSystemSettings.ChartSearchFacilityBasedSecurity & Flags) != 0; }
        }

        /// <summary>
        /// Determines whether the system is configured to restrict viewing/locking charts using confidentiality code security.
        /// </summary>
        public bool EnableConfidentialityCodesSecurity
        {
            get { return ((long)MedSystemSettings2.UseConfidentialityCodes & Flags2) != 0; }
        }

        /// <summary>
        /// Indicates whether the system will create unconfirmed deficiency on residents when a chart
        /// has not been signed by the attending physician.
        /// </summary>
        public bool EnableDualSignatureResidentDeficiencies
        {
            get { return ((long)MedSystemSettings.EnableDualSignatureResidentDeficiencies & Flags) != 0; }
        }

        /// <summary>
        /// Indicates whether external deficiency types are enabled.
        /// </summary>
        public bool EnableExternalDeficiencies
        {
            get { return ((long)MedSystemSettings.EnableExternalDeficiencies & Flags) != 0; }
        }

        /// <summary>
        /// Indicates whether the Lookup Facilities and Lookup User Account searches should be restricted by the user's units.
        /// </summary>
        public bool EnableUnitBasedSecurity
        {
            get { return ((long)MedSystemSettings.UnitBasedSecurity & Flags) != 0; }
        }

        /// <summary>
        /// Indicates whether User Default Queue Filters are enabled for this system.
        /// </summary>
        public bool EnableUserDefaultFilters
        {
            get { return FlagUtility.IsFlagSet(Flags2, MedSystemSettings2.UserDefaultFilters); }
        }

        /// <summary>
        /// Indicates whether Cross-facility charts' documents are filtered via the current Facility Filter or not.
        /// </summary>
        public bool FilterChartlessDocumentsByFacility
        {
            get { return FlagUtility.IsFlagSet(Flags2, MedSystemSettings2.CrossFacilitiesFilterAssocFacility); }
        }

        /// <summary>
        /// The medical system overall flags variable.
        /// </summary>
        public long Flags
        {
            get { return dataObject.flags; }
        }

        /// <summary>
        /// The medical system overall flags2 variable.
        /// </summary>
        public long Flags2
        {
            get { return dataObject.flags2; }
        }

        /// <summary>
        /// Private because Flags3 backs only AutofillExpandsPatientGenderToCode.
        /// </summary>
        private long Flags3
        {
            get { return dataObject.flags3; }
        }

        /// <summary>
        /// Determines if the secondary clinician has to sign before the physician.
        /// </summary>
        public bool ForceSecondaryToSignBeforePhysician
        {
            get { return FlagUtility.IsFlagSet(this.Flags2, MedSystemSettings2.ClinSignBeforePhysSign); }
        }

        /// <summary>
        /// Indicates whether to hide the tab zero charts document count.
        /// </summary>
        public bool HideTabZeroDocCount
        {
            get { return FlagUtility.IsFlagSet(Flags2, MedSystemSettings2.HideTabZeroDocCount); }
        }

        /// <summary>
        /// Determines whether the SS# should not be set on the Patient when creating or updating a Patient through HL7.
        /// </summary>
        public bool HL7IgnoreSSN
        {
            get { return FlagUtility.IsFlagSet(Flags, MedSystemSettings.HL7DisableSSN); }
        }

        /// <summary>
        /// Indicates whether to include the physician number in signature deficiency texts.
        /// </summary>
        public bool IncludePhysicianNumberInSignatureDeficiencyText
        {
            // Inverted: returns true when OmitPhysName is not set in Flags2.
            get { return !FlagUtility.IsFlagSet(Flags2, MedSystemSettings2.OmitPhysName); }
        }

        /// <summary>
        /// The ID of the custom query to use for the MPI index search.
        /// </summary>
        public long MasterPatientIndexCustomQueryID
        {
            get { return dataObject.mpicqnum; }
        }

        /// <summary>
        /// The amount of time, in seconds, that a user can hold a chart before the system automatically removes the suspension.
        /// </summary>
        public long MaxChartHoldTime
        {
            get { return dataObject.maxsuspension; }
        }

        /// <summary>
        /// The maximum nunber of charts a user can receive as a result of a chart search.
        /// </summary>
        public long MaxChartSearchResultLimit
        {
            get { return dataObject.maxsearchresults; }
        }

        /// <summary>
        /// The maximum allowed failed PIN login attempts..
        /// </summary>
        public static long MaxFailedPINAttempts
        {
            get { return _maxFailedPINAttempts; }
        }

        /// <summary>
        /// The minimum number of deficiency tasks to complete a chart deficiency display prompt.
        /// </summary>
        public long MinimumAutoCompleteDeficiencyDisplay
        {
            get { return dataObject.defdisplaysec; }
        }

        /// <summary>
        /// Determines a customized document id desired by user.
        /// </summary>
        public long MisfileOverlayDocumentTypeID
        {
            get { return dataObject.misfileoverlayit; }
        }

        /// <summary>
        /// Determines the customized search value for missing data when searching Patients when HL7 name and birthdate are provided.
        /// </summary>
        public string MissingDataIdentifier
        {
            get { return dataObject.transmissingdata; }
        }

        /// <summary>
        /// Determines if the system should use parallel processing
        /// </summary>
        public bool ParallelProcessing
        {
            get { return ((long)MedSystemSettings.ParallelProcessing & this.Flags) != 0; }
        }

        /// <summary>
        /// Indicates the the maximum number of documents to return in the
        /// document list in the Universal Patient View.  <see cref="_defaultPageSize"/>
        /// </summary>
        public long PatientWindowDocumentsPerPage
        {
            get
            {
                long pageSize = dataObject.doclistpagesize;

                // A zero or negative stored size becomes 25, so callers always get a positive page
                // size. For example, 0 gives 25 and 40 stays 40.
                if (pageSize <= 0)
                {
                    pageSize = _defaultPageSize;
                }

                return pageSize;
            }
        }

        /// <summary>
        /// The amount of time, in seconds, that the user can leave their machine inactive for 
        /// before being automatically logged out of PinAtive.
        /// </summary>
        public long PINActivityTime
        {
            get { return dataObject.pininactivetime; }
            // The only setter here that changes stored data besides DocumentAttachmentMode; the
            // change is made to the in-memory data object.
            set { dataObject.pininactivetime = value; }
        }

        /// <summary>
        /// Determines whether or not the removal of carriage returns will be prevented on save of Editable Transcriptions.
        /// </summary>
        public bool PreserveLineBreaksWhenEditingTranscriptions
        {
            get { return FlagUtility.IsFlagSet(Flags2, MedSystemSettings2.PreserveLineBreaksInEditableTranscriptions); }
        }

        /// <summary>
        /// Determines whether or not the user will be required to enter a reason when gaining emergency access.
        /// </summary>
        public bool PromptForEmergencyAccessReason
        {
            // Reads the PreventFacilityAccessWithoutReason flag, whose name differs from the
            // property name.
            get { return FlagUtility.IsFlagSet(Flags2, MedSystemSettings2.PreventFacilityAccessWithoutReason); }
        }

        /// <summary>
        /// Determines if the request queue should approve the requests.
        /// </summary>
        public bool RequestsNeedApproval
        {
            // Only a stored value of exactly 1 means approval is required.
            get { return dataObject.medrecreqapprove == 1; }
        }

        /// <summary>
        /// Determines if pending deficiency tasks must be confirmed by the Primary prior to allowing them to be
        /// completed by a Secondary.  When True, deficiencies must be approved by a Primary, as Physician, prior to any
        /// actions (modifications, completion, etc.).
        /// </summary>
        public bool RequireDeficiencyConfirmation
        {
            get { return ((long)MedSystemSettings.MedReqConfirm & this.Flags) != 0; }
        }

        /// <summary>
        /// The amount of time, in days, that resident only cosigners have to complete the chart record.
        /// </summary>
        public long ResidentOnlyAccessDays
        {
            get { return dataObject.rescomplduration; }
        }

        /// <summary>
        /// The amount of time, in days, that secondary only cosigners have to complete the chart record.
        /// </summary>
        public long ScndrySignerOnlyAccessDays
        {
            get { return dataObject.dualcomplduration; }
        }

        /// <summary>
        /// Indicates if counts should be present on the queue folder.
        /// </summary>
        public bool ShowQueueCounts
        {
            get { return FlagUtility.IsFlagSet(Flags2, MedSystemSettings2.QueueCountSetting); }
        }

        /// <summary>
        /// Determines if counts should be displayed on the tabs.
        /// </summary>
        public bool ShowTabDocCount
        {
            get { return FlagUtility.IsFlagSet(Flags, MedSystemSettings.ShowTabDocCount); }
        }

        /// <summary>
        /// Determines if reanalyst has to go through normal reanalysis process on previously signed chart, or be considered write-only on such cases.
        /// </summary>
        public bool SignedChartBypassReanalysis
        {
            get { return (_signedChartBypassReanalysis & this.Flags) != 0; }
        }

        /// <summary>
        /// Indicates the string comparison mode for chart fields.
        /// </summary>
        /// <value>
        /// See <see cref="EnableCaseInsensitiveChartFields"/>
        /// </value>
        public StringComparison StringComparisonForCaseSensitiveChartFields
        {
            // Follows EnableCaseInsensitiveChartFields: OrdinalIgnoreCase when it is set, Ordinal
            // otherwise.
            get { return EnableCaseInsensitiveChartFields ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal; }
        }

        /// <summary>
        /// Indicates whether to use the patients Account Number number to search against when doing a chart search.
        /// </summary>
        public bool UseAccountNumberAsPrimary
        {
            get { return FlagUtility.IsFlagSet(Flags, MedSystemSettings.UseAccountNumAsPrimary); }
        }

        /// <summary>
        /// Use date format mm/dd/yy instead of the normal mm/dd/yyyy
        /// </summary>
        public bool UseCanadianDateLocale
        {
            get { return FlagUtility.IsFlagSet(Flags2, MedSystemSettings2.UseCanadianDateLocale); }
        }

        /// <summary>
        /// Indicates whether to use deficiency-based reanalysis.
        /// </summary>
        public bool UseDeficiencyBasedReanalysis
        {
            get { return FlagUtility.IsFlagSet(Flags2, MedSystemSettings2.UseDeficiencyReanalysis); }
        }

        /// <summary>
        /// Indicates whether or not to use an electronic signature.
        /// </summary>
        public bool UseElectronicSignature
        {
            get { return ((long)MedSystemSettings.MedElectronicSignature & this.Flags) != 0; }
        }

        /// <summary>
        /// Determines whether the affirmation statement should include a reference to the Responsible Physician rather than the Attending Physician.
        /// </summary>
        public bool UseResponsiblePhysicianNumber
        {
            get { return FlagUtility.IsFlagSet(Flags2, MedSystemSettings2.UseAndAffirmResponsiblePhysNum); }
        }

        /// <summary>
        /// Determines whether the allow chart patient mismatch process is enabled.   Enabling allows user to sign charts that have HL7 Patients that do not match the file Patients
        /// </summary>
        public bool AllowChartPatientMismatch
        {
            get { return FlagUtility.IsFlagSet(Flags2, MedSystemSettings2.AllowChartPatientMismatch); }
        }

        /// <summary>
        /// Stored as a long and cast to or from the enum on each get and set.
        /// </summary>
        public DocumentAttachmentMode DocumentAttachmentMode
        {
            get { return (DocumentAttachmentMode)dataObject.docattachmode; }
            set { dataObject.docattachmode = (long)value; }
        }

        public bool AttachDocumentAfterIndex
        {
            // True only for AttachAfterIndex; any other mode makes this and
            // AttachDocumentAfterCommit both false.
            get { return DocumentAttachmentMode == DocumentAttachmentMode.AttachAfterIndex; }
        }

        public bool AttachDocumentAfterCommit
        {
            get { return DocumentAttachmentMode == DocumentAttachmentMode.AttachAfterCommit; }
        }

        #endregion

        #region Static Actions
        /// <summary>
        /// Gets the med system settings
        /// </summary>
        /// <param name="dataSourceName"></param>
        /// <returns></returns>
        public static MedicalSystemSettings GetMedicalSystemSettings(string dataSourceName)
        {
            // Loads the settings through the data source collection helper under the
            // MedicalSystemSettings cache key, passing a loader that builds the data access for
            // each data source name.
            return CoreUtility.GetDatasourceCollection<MedicalSystemSettings>(
                dataSourceName,
                (string dsn) => new MedicalSystemSettingsDataAccess(dsn).GetMedicalSystemSettings(),
                CacheKey.HealthcareMedicalSystemSettings
                );
        }
        #endregion Static Actions
    }
}
