/*
 * Presents a step's bar code options as typed properties that read and write the
 * BatchDocumentStepSettings given to the constructor. Each boolean option is on exactly when its
 * numeric code is in ActionSettings: getters test membership, and setters add or remove the code.
 * The excluded patch type and the blank page threshold are kept in the MiscSettings dictionary
 * under fixed keys. Getters fall back to off, Undefined or 0 when a collection or entry is
 * missing, but setters need ActionSettings and MiscSettings to exist. BarcodeProcess and
 * ScanQueueID are fixed at construction, and StatusStepID is a plain value that nothing here
 * reads.
 */
using System;
using System.Linq;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Scanning;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// The bar code processing settings of a batch document step, read from and written to the
    /// step's settings: the options as codes in the action settings, the patch types to exclude,
    /// the blank page threshold and the bar code process in the misc settings (the keys the
    /// configuration's bar code step writes).
    /// </summary>
    public class BarCodeStepSettings : IBarcodeProcessorSettings
    {
        /// <summary>
        /// Keys into MiscSettings. A missing key reads as the default rather than failing, so steps
        /// saved without these entries still load.
        /// </summary>
        private const string ExcludePatchTypesKey = "ExcludePatchTypes";
        private const string BlankPageThresholdKey = "BlankPageThreshold";

        /// <summary>
        /// Every option property goes through this object, so two wrappers over the same settings
        /// see each other's changes.
        /// </summary>
        private readonly BatchDocumentStepSettings _settings;

        public BarCodeStepSettings(BatchDocumentStepSettings settings, IScanBarCodeProcess barcodeProcess, long scanQueueID)
        {
            _settings = settings;
            BarcodeProcess = barcodeProcess;
            ScanQueueID = scanQueueID;
        }

        public IScanBarCodeProcess BarcodeProcess { get; private set; }

        public long ScanQueueID { get; private set; }

        public long StatusStepID { get; set; }

        public bool ClearFolderKeywords
        {
            get { return isSet((long)BatchDocumentAction.BarCodeClearKeywordsForFolders); }
            set { set((long)BatchDocumentAction.BarCodeClearKeywordsForFolders, value); }
        }

        public bool KeepCommonKeywords
        {
            get { return isSet((long)BatchDocumentAction.BarCodeRetainCommonKeywords); }
            set { set((long)BatchDocumentAction.BarCodeRetainCommonKeywords, value); }
        }

        public bool KeepCommonPreIndex
        {
            // Codes cast from BatchDocumentAction and from BatchDocumentActionSettingsFlagOption
            // go into the same ActionSettings list as plain longs.
            get { return isSet((long)BatchDocumentActionSettingsFlagOption.KeepCommonPreIndex); }
            set { set((long)BatchDocumentActionSettingsFlagOption.KeepCommonPreIndex, value); }
        }

        public bool KeepKeywords
        {
            get { return isSet((long)BatchDocumentAction.BarCodeKeepAllKeywords); }
            set { set((long)BatchDocumentAction.BarCodeKeepAllKeywords, value); }
        }

        public bool PreventAutofillsAtScanTime
        {
            get { return isSet((long)BatchDocumentAction.PreventKeywordAutofills); }
            set { set((long)BatchDocumentAction.PreventKeywordAutofills, value); }
        }

        public bool RevertToInitialDocumentType
        {
            get { return isSet((long)BatchDocumentAction.BarCodeRevertInitialFormat); }
            set { set((long)BatchDocumentAction.BarCodeRevertInitialFormat, value); }
        }

        public bool DiscardBlankPage
        {
            get { return isSet((long)BatchDocumentAction.DiscardBlankPage); }
            set { set((long)BatchDocumentAction.DiscardBlankPage, value); }
        }

        public bool DiscardPatchPage
        {
            get { return isSet((long)BatchDocumentAction.DiscardPatchPage); }
            set { set((long)BatchDocumentAction.DiscardPatchPage, value); }
        }

        public bool DiscardPatchPageBack
        {
            get { return isSet((long)BatchDocumentAction.DiscardPatchBack); }
            set { set((long)BatchDocumentAction.DiscardPatchBack, value); }
        }

        public bool MaintainBlankPages
        {
            get { return isSet((long)BatchDocumentAction.MaintainBlankPageCount); }
            set { set((long)BatchDocumentAction.MaintainBlankPageCount, value); }
        }

        public bool SeparateOnBlankPage
        {
            get { return isSet((long)BatchDocumentAction.SeparateOnBlank); }
            set { set((long)BatchDocumentAction.SeparateOnBlank, value); }
        }

        public bool SeparateOnPatchPage
        {
            get { return isSet((long)BatchDocumentAction.SeparateOnPatch); }
            set { set((long)BatchDocumentAction.SeparateOnPatch, value); }
        }

        public bool BarcodeAppendMatches
        {
            get { return isSet((long)BatchDocumentActionSettingsFlagOption.BarcodeAppendMatches); }
            set { set((long)BatchDocumentActionSettingsFlagOption.BarcodeAppendMatches, value); }
        }

        public bool BarcodeAppendEntireDocument
        {
            get { return isSet((long)BatchDocumentActionSettingsFlagOption.BarcodeAppendEntireDocument); }
            set { set((long)BatchDocumentActionSettingsFlagOption.BarcodeAppendEntireDocument, value); }
        }

        public bool BarcodeAppendSameBatch
        {
            get { return isSet((long)BatchDocumentActionSettingsFlagOption.BarcodeAppendSameBatch); }
            set { set((long)BatchDocumentActionSettingsFlagOption.BarcodeAppendSameBatch, value); }
        }

        public bool BarcodeAppendToBeginning
        {
            get { return isSet((long)BatchDocumentActionSettingsFlagOption.BarcodeAppendToBeginning); }
            set { set((long)BatchDocumentActionSettingsFlagOption.BarcodeAppendToBeginning, value); }
        }

        public bool BarcodeQueueNoRename
        {
            get { return isSet((long)BatchDocumentAction.BarCodeQueueNoRename); }
            set { set((long)BatchDocumentAction.BarCodeQueueNoRename, value); }
        }

        public bool AudibleFeedback
        {
            get { return isSet((long)BatchDocumentAction.BarcodeAudibleFeedback); }
            set { set((long)BatchDocumentAction.BarcodeAudibleFeedback, value); }
        }

        /// <summary>
        /// The patch type excluded from processing (the first one the step lists), or Undefined.
        /// </summary>
        public PatchCodeType PatchExclude
        {
            get
            {
                object value;
                PatchCodeType patchType;
                // Only the first comma-separated entry counts. A stored "A,B" gives A, while an
                // empty string, or a first entry that does not parse as a PatchCodeType name or
                // number, gives Undefined.
                if (_settings.MiscSettings != null && _settings.MiscSettings.TryGetValue(ExcludePatchTypesKey, out value) && value != null
                    && Enum.TryParse(value.ToString().Split(',').FirstOrDefault(), out patchType))
                {
                    return patchType;
                }
                return PatchCodeType.Undefined;
            }
            // Writes a single name, so any further types listed in the stored text are lost.
            // Undefined is stored as an empty string, which reads back as Undefined.
            set { _settings.MiscSettings[ExcludePatchTypesKey] = PatchTypeToExcludeString(value); }
        }

        public long Threshold
        {
            get
            {
                object value;
                // Convert.ToInt64 accepts a boxed number or a numeric string. A stored 250 or
                // "250" both read as 250, and a missing or null entry reads as 0.
                return _settings.MiscSettings != null && _settings.MiscSettings.TryGetValue(BlankPageThresholdKey, out value) && value != null
                    ? Convert.ToInt64(value)
                    : 0L;
            }
            // Stores the boxed long itself, not text. The getter's conversion reads it back
            // unchanged.
            set { _settings.MiscSettings[BlankPageThresholdKey] = value; }
        }

        /// <summary>
        /// The text the step keeps for the excluded patch type: empty when none is excluded.
        /// </summary>
        public static string PatchTypeToExcludeString(PatchCodeType patchType)
        {
            return patchType == PatchCodeType.Undefined ? string.Empty : patchType.ToString();
        }

        private bool isSet(long setting)
        {
            // A null ActionSettings reads as every option being off.
            return _settings.ActionSettings != null && _settings.ActionSettings.Contains(setting);
        }

        private void set(long setting, bool value)
        {
            // The Contains check keeps a code from being added twice when an option is set to true
            // repeatedly.
            if (value && !_settings.ActionSettings.Contains(setting))
            {
                _settings.ActionSettings.Add(setting);
            }
            else if (!value)
            {
                _settings.ActionSettings.Remove(setting);
            }
        }
    }
}
