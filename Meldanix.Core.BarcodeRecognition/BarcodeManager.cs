/*
 * Turns the barcodes and patch codes found on scanned pages into decisions about document type,
 * keywords, document date and document separation. Settings and keyword lists are read from an
 * IBarcodeProperties, and the results are written back to it. Each page enters through one of the
 * public Process* methods, and barcode lists pass through a Process overload that filters out the
 * OBSELFCONFIG marker. From there the BarcodeData overload runs its own inline logic, while the
 * BarCode overload hands off to ProcessInternal. Both paths identify a doc type, may revert to the
 * original one, carry keywords over, run per-field scripts and feed values into CurrentKeywordSet
 * and CurrentPageMIKGValues. Per-page flags are cleared by ResetCurrentFlags, but the remembered
 * keyword set, doc type, unique set, occurrence counts and ProcessingSecondaryBatchPage carry over
 * from call to call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Meldanix.BarCodes;
using Meldanix.BarCodes.Recognition;
using Meldanix.Common;
using Meldanix.Common.Acquisition;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Scanning;
using Meldanix.Localization;
using Meldanix.Public;
using Meldanix.Types;
using Guard = Meldanix.Common.Guard;
using static Meldanix.Configuration.Repository.ExtensionMethods;

namespace Meldanix.Core.BarcodeRecognition
{
    /// <summary>
    /// The result for a page depends on what earlier calls on the same instance left behind, such
    /// as ProcessingSecondaryBatchPage, _previousKeywordSet, _previousDocTypeID and
    /// UniqueBarcodeSet. Reusing one instance across unrelated runs therefore mixes their state
    /// unless the caller resets it.
    /// </summary>
    public class BarcodeManager
    {
        /// <summary>
        /// The caller sets this. When it is true, the next processing pass treats the page as a
        /// document boundary: it decides whether the original keyword list survives and, with
        /// RevertToInitialDocumentType, restores OriginalDocTypeID before any barcode is matched.
        /// No member of this class resets it.
        /// </summary>
        public bool PageLimitReached { get; set; }
        /// <summary>
        /// Raised when a doc-type barcode or a script changes CurrentDocTypeID. It is also raised
        /// when a self-configured or matched doc type is rejected as not available, so a true value
        /// does not prove the doc type changed. While true, it blocks separator reversion and,
        /// unless keywords may come from the doc-type page, keyword loading.
        /// </summary>
        public bool DocTypeSet { get; private set; }
        /// <summary>
        /// True once a doc-type barcode is recognized, whether or not its doc type was allowed. At
        /// the end of a keyword pass it combines with a false KeywordsSet to set CurrentKeywordSet
        /// to null.
        /// </summary>
        public bool DocTypeFound { get; private set; }
        /// <summary>
        /// Between passes this holds the doc type as it stood at the start of the last pass. Early
        /// in each pass it is updated to the doc type at entry, so later comparisons with
        /// CurrentDocTypeID show whether this page changed it.
        /// </summary>
        public long PreviousDocTypeID { get { return _previousDocTypeID; } }
        /// <summary>
        /// Set when at least one keyword field matched a barcode on this page, or a self-configured
        /// keyword parsed. With keywordsAreSeparators it has the same null-out effect at the end of
        /// the pass as DocTypeFound.
        /// </summary>
        public bool KeywordFound { get; private set; }
        /// <summary>
        /// The setter is public. Inside a pass the flag turns true whenever CurrentKeywordSet is
        /// rebuilt or a key type is expanded. If it is still false at the end of a pass that found
        /// a doc type or a separator keyword, CurrentKeywordSet becomes null.
        /// </summary>
        public bool KeywordsSet { get; set; }
        /// <summary>
        /// True once any keyword whose key type is required for archival receives a non-empty
        /// value. The counts per key type are kept in RequiredKeywordIDs.
        /// </summary>
        public bool RequiredKeywordSet { get; private set; }
        /// <summary>
        /// Each barcode script run overwrites this, so when several scripted fields run on one
        /// page, the last result decides.
        /// </summary>
        public bool DeletePageByScript { get; private set; }
        /// <summary>
        /// Derived from KeywordsAddedByScript. Only the BarcodeData path adds to that list, and no
        /// member of this class empties it, so once this is true it stays true for the life of the
        /// instance.
        /// </summary>
        public bool KeywordsUpdatedByScript
        {
            get
            {
                return KeywordsAddedByScript?.Any() == true;
            }
        }

        public bool FirstPageContainsBarCode { get; set; }
        /// <summary>
        /// Set by SetUniqueDocumentSplit when a unique-identifier key type arrives with a value
        /// that differs from the one already in UniqueBarcodeSet. Only ResetCurrentFlags clears it.
        /// </summary>
        public bool SplitDocumentBasedOnUnique { get; private set; }
        /// <summary>
        /// False until the first of the four barcode entry points finishes. Each of them sets it
        /// true in a finally block, even when processing throws. It decides when the original
        /// keyword list is emptied and which list a separator script starts from.
        /// </summary>
        public bool ProcessingSecondaryBatchPage { get; set; }
        /// <summary>
        /// Set when a page-limit boundary reverts to OriginalDocTypeID, and only when that ID is
        /// positive. At the end of a pass it is folded into DocTypeSet: if a barcode also set the
        /// doc type the reversion flag is dropped, otherwise DocTypeSet becomes true.
        /// </summary>
        public bool DocTypeSetByReversion { get; private set; }
        /// <summary>
        /// Cleared at the start of each barcode entry point. It is raised when a unique keyword, or
        /// a unique keyword returned by a script, is added to UniqueBarcodeSet on this page.
        /// </summary>
        public bool UniqueBarCodesFound { get; private set; }
        /// <summary>
        /// Maps a key type ID to the number of non-empty values received for key types that are
        /// required for archival. ResetCurrentFlags replaces it with an empty dictionary.
        /// </summary>
        public Dictionary<long, int> RequiredKeywordIDs { get; private set; }
        /// <summary>
        /// Holds group instances built from barcodes and autofill, each an element with a GroupID
        /// and a keywords list. It also receives group entries that extractCommonKeywords copies
        /// in. The whole list is appended to CurrentKeywordSet at the end of a keyword pass.
        /// </summary>
        public ElementList CurrentPageMIKGValues { get; set; }
        /// <summary>
        /// This class never reads it. It is only replaced with an empty list when keywords are
        /// reverted on a separator, or when a script or folder clearing wipes the keyword set.
        /// </summary>
        public ElementList CurrentDocumentMIKGs { get; set; }
        /// <summary>
        /// Counts, per barcode field ID, how often a doc-type, date or keyword field was applied.
        /// Self-configured doc types count under -1, because no field ID exists for them. Nothing
        /// in this class clears it between pages.
        /// </summary>
        public Dictionary<long, int> CurrentPageOccurrences { get; set; }
        public Dictionary<long, int> CurrentDocumentOccurrences { get; set; }
        /// <summary>
        /// Incremented once for each barcode read, including the OBSELFCONFIG marker. This class
        /// never resets it.
        /// </summary>
        public int BarcodeCount { get; set; }
        /// <summary>
        /// Holds keyword elements from unique-identifier fields and unique keywords returned by
        /// scripts. SetUniqueDocumentSplit compares each new unique value against it, and it is
        /// passed to every barcode script. Some paths replace it with a fresh list when a split is
        /// detected.
        /// </summary>
        public ElementList UniqueBarcodeSet
        {
            get
            {
                return _uniqueBarcodeSet;
            }
            set
            {
                _uniqueBarcodeSet = value;
            }
        }
        /// <summary>
        /// Records keywords that a BarcodeData-path script returned and that matched no existing
        /// keyword by ID and Value. KeywordsUpdatedByScript reads it.
        /// </summary>
        public ElementList KeywordsAddedByScript { get; } = new ElementList();

        /// <summary>
        /// Raised only through tryProgressMessage, which catches any exception from a handler and
        /// logs it.
        /// </summary>
        public event EventHandler<BarCodeMessageEventArgs> ProgressMessage;

        /// <summary>
        /// The keyword set left at the end of the last keyword pass. When a doc type is set with
        /// LoadKeywords and a keep setting, it is filtered to the current key types and becomes the
        /// current set. ClearPreviousKeywordSet drops it.
        /// </summary>
        private ElementList _previousKeywordSet;
        /// <summary>
        /// DocumentKeywordList as it stood when _previousKeywordSet was stored.
        /// RemoveKeywordsWithDefaultValues reads default values from these entries.
        /// </summary>
        private ElementList _previousKeywordTypes;
        /// <summary>
        /// True for the current pass when an OBSELFCONFIG barcode was present. It switches doc-type
        /// and keyword reading to values encoded in the barcodes themselves, and GetKeyword also
        /// passes it to KeywordBarCodeUtility.ParseValue.
        /// </summary>
        private bool _selfConfigured;
        /// <summary>
        /// Backing field for PreviousDocTypeID. Each pass updates it at entry so that it equals the
        /// doc type in effect when the pass began.
        /// </summary>
        private long _previousDocTypeID;
        private ElementList _uniqueBarcodeSet = new ElementList();

        /// <summary>
        /// Each row pairs three integers with a display name. Several names occur in more than one
        /// row, and -1 appears in the second and third positions of many rows.
        /// </summary>
        public static readonly BarcodeMapping[] BarcodeMappings = new BarcodeMapping[]
        {
            new BarcodeMapping(1, 9, 4, "Code 39(3 of 9)"),
            new BarcodeMapping(1, 10, -1, "Code 39(3 of 9)"),
            new BarcodeMapping(2, 2, -1, "Interleaved 2 of 5"),
            new BarcodeMapping(512, 1, -1, "Linear 2 of 5"),
            new BarcodeMapping(512, 3, -1, "Linear 2 of 5"),
            new BarcodeMapping(512, 4, -1, "Linear 2 of 5"),
            new BarcodeMapping(512, 5, -1, "Linear 2 of 5"),
            new BarcodeMapping(512, 7, -1, "Linear 2 of 5"),
            new BarcodeMapping(4, 14, 8, "Code 128"),
            new BarcodeMapping(8, 15, 2, "EAN 9 and 13"),
            new BarcodeMapping(8, 16, 1, "EAN 9 and 13"),
            new BarcodeMapping(8, 21, -1, "EAN 9 and 13"),
            new BarcodeMapping(16, 17, 32, "UPC-A"),
            new BarcodeMapping(32, 18, -1, "UPC-E"),
            new BarcodeMapping(64, 11, 64, "Codabar"),
            new BarcodeMapping(128, 12, -1, "Code 93"),
            new BarcodeMapping(128, 13, -1, "Code 93"),
            new BarcodeMapping(256, 23, -1, "Postnet"),
            new BarcodeMapping(1024, 30, -1, "Aztec"),
            new BarcodeMapping(2048, 24, 128, "PDF417"),
            new BarcodeMapping(4096, 25, 512, "DataMatrix"),
            new BarcodeMapping(8192, -1, -1, "MaxiCode"),
            new BarcodeMapping(16384, 26, 256, "QR"),
            new BarcodeMapping(1048576, 27, -1, "Intelligent Mail"),
            new BarcodeMapping(1048576, -1, 16, "ITF"),
        };

        /// <summary>
        /// Only the dictionaries and keyword lists are created here; the flags start false and the
        /// IDs at zero. A fresh instance therefore treats its first page as primary, with
        /// ProcessingSecondaryBatchPage false, and treats its first doc type as new.
        /// </summary>
        public BarcodeManager()
        {
            RequiredKeywordIDs = new Dictionary<long, int>();
            CurrentPageMIKGValues = new ElementList();
            CurrentDocumentMIKGs = new ElementList();
            CurrentPageOccurrences = new Dictionary<long, int>();
            CurrentDocumentOccurrences = new Dictionary<long, int>();
        }

        /// <summary>
        /// Passes the list to Process even when it is empty; Process then logs nothing and skips
        /// ProcessInternal. The finally block marks later pages as secondary whether or not
        /// processing succeeded.
        /// </summary>
        public void ProcessKofaxBarcodes(IBarcodeProperties properties, IEnumerable<BarCode> barCodes)
        {
            // Reset for each page, so the flag reflects only unique keywords added on this page.
            UniqueBarCodesFound = false;
            try
            {
                Process(properties, barCodes);
            }
            finally
            {
                ProcessingSecondaryBatchPage = true;
            }
        }

        /// <summary>
        /// Unlike the BarCode overload, an empty list skips Process entirely, so no argument checks
        /// run and no settings are logged for this page.
        /// </summary>
        public void ProcessKofaxBarcodes(IBarcodeProperties properties, string fileName, List<BarcodeData> barCodeDataList)
        {
            UniqueBarCodesFound = false;
            try
            {
                if (barCodeDataList.Any())
                {
                    Process(properties, barCodeDataList);
                }
            }
            finally
            {
                ProcessingSecondaryBatchPage = true;
            }
        }

        /// <summary>
        /// Picks the one patch code closest to the top-left corner by the smallest X+Y, ignoring
        /// any whose parsed type is flagged in patchExclude. The return value tells the caller to
        /// separate, and storePage is cleared when discard is set. With no eligible patch it
        /// returns false and leaves storePage unchanged.
        /// </summary>
        public bool ProcessPegasusPatchCodes(IEnumerable<BarcodeData> patchCodes, ref bool storePage, PatchCodeType patchExclude,
            bool separate, bool discard, Action<string> logMessage)
        {

            var patchSeparate = false;

            BarcodeData patchCode = null;
            foreach (var patch in patchCodes)
            {
                var pegasusPatch = ParsePegasusPatchCode(patch.BarcodeValue);
                // A value that ParsePegasusPatchCode does not recognize becomes
                // PatchCodeType.Undefined and is then tested against patchExclude like any other
                // type.
                if (FlagUtility.IsFlagSet(patchExclude, pegasusPatch))
                {
                    continue;
                }

                // For example, patches at (100, 50) and (20, 200) score 150 and 220, so the first
                // one wins. Because the comparison is strict, a tie keeps the patch seen earlier.
                if (patchCode == null || patch.XPosition+patch.YPosition < patchCode.XPosition+patchCode.YPosition)
                {
                    patchCode = patch;
                }
            }

            if (patchCode != null)
            {
                // The value is parsed again because the loop kept only the BarcodeData, not its
                // parsed type.
                var scanPatchCode = ParsePegasusPatchCode(patchCode.BarcodeValue);
                logMessage($"Patch Code Found (BarcodeManager.ProcessPegasusPatchCodes): {scanPatchCode}");
                tryProgressMessage(Strings.GetString("STR_UC_PATCHCODEFOUND", scanPatchCode), logMessage);
                if (separate)
                {
                    logMessage("Separating on Patch Code (BarcodeManager.ProcessPegasusPatchCodes)...");
                    tryProgressMessage(Strings.GetString("STR_UC_SEPPATCHCODE"), logMessage);
                    patchSeparate = true;
                }

                if (discard)
                {
                    logMessage("Deleting Patch Code (BarcodeManager.ProcessPegasusPatchCodes)...");
                    tryProgressMessage(Strings.GetString("STR_UC_DELETEPATCHCODE"), logMessage);
                    storePage = false;

                }
            }

            return patchSeparate;
        }


        /// <summary>
        /// Only this overload announces the start of barcode processing through the progress event.
        /// An empty collection skips Process, yet the finally block still marks later pages as
        /// secondary.
        /// </summary>
        public void ProcessPegasusBarcodes(IBarcodeProperties properties, ICollection<BarcodeData> barCodes)
        {
            UniqueBarCodesFound = false;
            try
            {
                if (barCodes.Any())
                {
                    tryProgressMessage(Strings.GetString("STR_UC_PEG_BARCODE_START"), properties.WriteMessage);
                    Process(properties, barCodes);
                }
            }
            finally
            {
                ProcessingSecondaryBatchPage = true;
            }
        }

        /// <summary>
        /// Works like the BarcodeData overload but routes BarCode objects through Process to
        /// ProcessInternal, and sends no start message.
        /// </summary>
        public void ProcessPegasusBarcodes(IBarcodeProperties properties, IReadOnlyCollection<BarCode> barCodes)
        {
            UniqueBarCodesFound = false;
            try
            {
                if (barCodes.Any())
                {
                    Process(properties, barCodes);
                }
            }
            finally
            {
                ProcessingSecondaryBatchPage = true;
            }
        }

        /// <summary>
        /// Keeps only codes whose Type is in the list that
        /// BarCodeType.EnumeratePatchCodeTypesFromPatchExclude derives from patchExclude. It then
        /// picks the smallest X+Y location, with ties keeping the first code seen. The separate and
        /// discard handling and the returned flag work the same way as in ProcessPegasusPatchCodes.
        /// </summary>
        public bool ProcessPatchCodes(IEnumerable<BarCode> patchCodes, ref bool storePage, long patchExclude, bool separate, bool discard, Action<string> logMessage)
        {
            // Materialized once, so the Contains check made for each code does not enumerate the
            // patch types again.
            var codes = BarCodeType.EnumeratePatchCodeTypesFromPatchExclude(patchExclude).ToList();

            bool patchSeparate = false;

            BarCode thecode = null;

            foreach (var code in patchCodes.Where(code => codes.Contains(code.Type)))
            {
                if (thecode == null || code.Location.X + code.Location.Y < thecode.Location.X + thecode.Location.Y)
                {
                    thecode = code;
                }
            }

            if (thecode != null)
            {
                logMessage($"Patch Code Found (BarcodeManager.ProcessPegasusPatchCodes): {thecode.Type.Name}");
                tryProgressMessage(Strings.GetString("STR_UC_PATCHCODEFOUND", thecode.Type.Name), logMessage);
                if (separate)
                {
                    logMessage("Separating on Patch Code (BarcodeManager.ProcessPegasusPatchCodes)...");
                    tryProgressMessage(Strings.GetString("STR_UC_SEPPATCHCODE"), logMessage);
                    patchSeparate = true;
                }

                if (discard)
                {
                    logMessage("Deleting Patch Code (BarcodeManager.ProcessPegasusPatchCodes)...");
                    tryProgressMessage(Strings.GetString("STR_UC_DELETEPATCHCODE"), logMessage);
                    storePage = false;
                }
            }

            return patchSeparate;
        }

        /// <summary>
        /// Validates the inputs, counts and logs every barcode, and removes the OBSELFCONFIG marker
        /// before anything is matched; the marker's presence sets _selfConfigured for this pass. If
        /// the marker was the only barcode read, ProcessInternal is skipped and neither doc type
        /// nor keywords change.
        /// </summary>
        private void Process(IBarcodeProperties properties, IEnumerable<BarCode> barCodes)
        {
            Guard.VerifyArgumentNotNull(properties, "properties");
            Guard.VerifyArgumentNotNull(properties.BarcodeProcess, "properties.BarcodeProcess");
            Guard.VerifyArgumentNotNull(barCodes, "barCodes");

            // Reset on every call, so a marker on an earlier page does not carry into this one.
            _selfConfigured = false;

            var barCodesToProcess = new List<BarCode>();

            foreach (var barCode in barCodes)
            {
                BarcodeCount++;

                // The marker is compared exactly and case-sensitively. It is logged like any other
                // barcode but is never matched against fields.
                if (barCode.Value == "OBSELFCONFIG")
                {
                    _selfConfigured = true;
                }
                else
                {
                    barCodesToProcess.Add(barCode);
                }
                var barcodeTypeName = $"{barCode.Type.Name} = {barCode.Value}";
                // BarCode locations are logged as stored, with two decimals. The BarcodeData path
                // instead divides positions by resolution before logging.
                var barcodeLocation = $"({barCode.Location.X:0.00}, {barCode.Location.Y:0.00})";
                properties.WriteMessage($"Barcode Found (BarcodeManager.Process): {barcodeTypeName} at {barcodeLocation}");
                tryProgressMessage(Strings.GetString("STR_UC_BARCODE_FOUND", barcodeTypeName, barcodeLocation), properties.WriteMessage);
            }

            // With no barcodes left after the marker is removed, doc type, keywords and flags keep
            // the values earlier pages gave them.
            if (barCodesToProcess.Any())
            {
                ProcessInternal(properties, barCodesToProcess);
            }
        }

        /// <summary>
        /// Handles the whole page in one method. It removes the marker, prepares the keyword set,
        /// handles the page-limit boundary, identifies the doc type, reverts on separator keywords,
        /// carries keywords over, then matches keyword fields and runs their scripts. Fields are
        /// matched by zone through the GetFirst and GetAll helpers, dates are parsed with
        /// DateTime.TryParse, and script results go through ClearKeywordsForFolder. Unlike the
        /// BarCode path, it continues even when the marker was the only barcode.
        /// </summary>
        private void Process(IBarcodeProperties properties, IEnumerable<BarcodeData> barCodes)
        {
            Guard.VerifyArgumentNotNull(properties, "properties");
            Guard.VerifyArgumentNotNull(properties.BarcodeProcess, "properties.BarcodeProcess");
            Guard.VerifyArgumentNotNull(barCodes, "barCodes");

            _selfConfigured = false;

            var barCodesToProcess = new List<BarcodeData>();

            foreach (var barCode in barCodes)
            {
                BarcodeCount++;

                if (barCode.BarcodeValue == "OBSELFCONFIG")
                {
                    _selfConfigured = true;
                }
                else
                {
                    barCodesToProcess.Add(barCode);
                }
                var barcodeTypeName = $"{barCode.BarcodeTypeName} = {barCode.BarcodeValue}";
                // Position is divided by resolution before logging; for example, XPosition 600 at
                // XResolution 300 logs as 2.00.
                var barcodeLocation = $"({(barCode.XPosition / properties.XResolution):0.00}, {(barCode.YPosition / properties.YResolution):0.00})";
                properties.WriteMessage($"Barcode Found (BarcodeManager.Process): {barcodeTypeName} at {barcodeLocation}");
                tryProgressMessage(Strings.GetString("STR_UC_BARCODE_FOUND", barcodeTypeName, barcodeLocation), properties.WriteMessage);
            }

            // A null current set, such as the one left by the null-out at the end of a previous
            // pass, is rebuilt from OriginalKeywordList before anything reads it.
            if (properties.CurrentKeywordSet == null)
            {
                properties.CurrentKeywordSet = properties.OriginalKeywordList.Clone() as ElementList;
            }

            // After this block _previousDocTypeID always equals the doc type at entry: it is
            // assigned when it was 0 or different, and is already equal otherwise. Later checks
            // against CurrentDocTypeID therefore detect a change made during this pass.
            if (_previousDocTypeID == 0 || properties.CurrentDocTypeID != _previousDocTypeID)
            {
                _previousDocTypeID = properties.CurrentDocTypeID;
                _previousDocTypeID = properties.CurrentDocTypeID;
            }

            // Each option is a flag on properties.BarcodeProcess. It is read once for the pass and
            // echoed to the log below, so a trace shows which options shaped the page.
            var idDocType = properties.BarcodeProcess.HasProcessType(BarcodeProcessType.IdentifyDocType);
            var keepKeywords = properties.BarcodeProcess.HasProcessType(BarcodeProcessType.LoadKeywords);
            var keepSeparator = properties.BarcodeProcess.HasProcessType(BarcodeProcessType.KeepSeparator);
            var discardDocumentBack = properties.BarcodeProcess.HasProcessType(BarcodeProcessType.DiscardBack);
            var discardKeywordPages = properties.BarcodeProcess.HasProcessType(BarcodeProcessType.DiscardKeywords);
            var discardKeywordBack = properties.BarcodeProcess.HasProcessType(BarcodeProcessType.DiscardKeywordBack);
            var keywordsOnSamePage = properties.BarcodeProcess.HasProcessType(BarcodeProcessType.UseKeywordsFromDocTypePage);
            var docTypeNotNewDocument = properties.BarcodeProcess.HasProcessType(BarcodeProcessType.DoNotStartNewDocumentAtDocType);
            var continueAtSameDocType = properties.BarcodeProcess.HasProcessType(BarcodeProcessType.DocTypeDoesNotChangeCurrentDocType);
            var errorOnMultipleDocTypes = properties.BarcodeProcess.HasProcessType(BarcodeProcessType.ErrorOnMultipleDocTypes);
            var keywordsAreSeparators = properties.BarcodeProcess.HasProcessType(BarcodeProcessType.KeywordsAreSeparators);
            var docTypeFromScript = properties.BarcodeProcess.HasProcessType(BarcodeProcessType.DocTypeFromScript);

            properties.WriteMessage("Processing Barcodes (BarcodeManager.Process)...");
            properties.WriteMessage($"Identify Doc Types (BarcodeManager.Process): {idDocType}");
            properties.WriteMessage($"Load Keywords (BarcodeManager.Process): {keepKeywords}");
            properties.WriteMessage($"Keep Separator (BarcodeManager.Process): {keepSeparator}");
            properties.WriteMessage($"Discard Document Back (BarcodeManager.Process): {discardDocumentBack}");
            properties.WriteMessage($"Discard Keyword Pages (BarcodeManager.Process): {discardKeywordPages}");
            properties.WriteMessage($"Discard Keyword Back (BarcodeManager.Process): {discardKeywordBack}");
            properties.WriteMessage($"Doc Types and Keywords on Same Page (BarcodeManager.Process): {keywordsOnSamePage}");
            properties.WriteMessage($"Doc Type Not New Doc (BarcodeManager.Process): {docTypeNotNewDocument}");
            properties.WriteMessage($"Continue Same Doc Type (BarcodeManager.Process): {continueAtSameDocType}");
            properties.WriteMessage($"Error on Multiple Doc Type (BarcodeManager.Process): {errorOnMultipleDocTypes}");
            properties.WriteMessage($"Keywords are Separators (BarcodeManager.Process): {keywordsAreSeparators}");
            properties.WriteMessage($"Doc Type from Script (BarcodeManager.Process): {docTypeFromScript}");

            // A page past the page limit starts over. This block decides whether keywords carry
            // over, may revert to the original doc type, and rebuilds CurrentKeywordSet before any
            // barcode is matched.
            if (PageLimitReached)
            {
                // Example: with KeepKeywords true, RevertToInitialDocumentType true, a doc type of
                // 12 at entry and an original doc type of 7, preserveKeywords becomes false.
                // Reverting across doc types therefore stops plain keyword keeping.
                var preserveKeywords = properties.Settings.KeepKeywords;
                if (properties.Settings.RevertToInitialDocumentType && preserveKeywords)
                {
                    if (_previousDocTypeID != properties.OriginalDocTypeID)
                    {
                        preserveKeywords = false;
                    }
                }

                // Without either keep setting, the original list is emptied. The branches below
                // then fall through to an empty set or a folder-filtered one.
                if (!(properties.Settings.KeepCommonKeywords || preserveKeywords))
                {
                    properties.OriginalKeywordList = new ElementList("keyword");
                }

                if (properties.Settings.RevertToInitialDocumentType)
                {
                    properties.WriteMessage("Reverting to Original Document Type (BarcodeManager.Process)...");
                    tryProgressMessage(Strings.GetString("STR_UC_REVERTDOCTYPE"), properties.WriteMessage);

                    // A non-positive OriginalDocTypeID leaves the doc type and
                    // DocTypeSetByReversion unchanged, though the keyword lists are still rebuilt
                    // below.
                    if (properties.OriginalDocTypeID > 0)
                    {
                        properties.CurrentDocTypeID = properties.OriginalDocTypeID;
                        DocTypeSetByReversion = true;
                    }

                    // extractCommonKeywords keeps only values whose key type is defined in
                    // DocumentKeywordList, so this narrows the original list to those key types.
                    // ClearFolderKeywords then decides whether the current set is narrowed in
                    // place or replaced by a copy of the narrowed original.
                    if (properties.OriginalKeywordList != null && properties.OriginalKeywordList.Count > 0 &&
                        properties.DocumentKeywordList != null && properties.DocumentKeywordList.Count > 0)
                    {
                        properties.OriginalKeywordList = extractCommonKeywords(properties.OriginalKeywordList, properties.DocumentKeywordList, properties.PivotYear, properties.WriteMessage);
                        if (properties.Settings.ClearFolderKeywords)
                        {
                            properties.CurrentKeywordSet = extractCommonKeywords(properties.CurrentKeywordSet, properties.OriginalKeywordList, properties.PivotYear, properties.WriteMessage);
                        }
                        else
                        {
                            properties.CurrentKeywordSet = properties.OriginalKeywordList.Clone() as ElementList;
                        }
                    }
                    else if (properties.Settings.ClearFolderKeywords && properties.DocumentKeywordList.Count > 0)
                    {
                        properties.CurrentKeywordSet = extractCommonKeywords(properties.CurrentKeywordSet, properties.DocumentKeywordList, properties.PivotYear, properties.WriteMessage);
                    }
                    else
                    {
                        properties.CurrentKeywordSet = new ElementList("keyword");
                    }
                }
                else if (properties.OriginalKeywordList != null && properties.OriginalKeywordList.Count > 0 &&
                    properties.DocumentKeywordList != null && properties.DocumentKeywordList.Count > 0)
                {
                    if (properties.Settings.ClearFolderKeywords)
                    {
                        properties.CurrentKeywordSet = extractCommonKeywords(properties.CurrentKeywordSet, properties.DocumentKeywordList, properties.PivotYear, properties.WriteMessage);
                    }
                    else
                    {
                        properties.CurrentKeywordSet = extractCommonKeywords(properties.OriginalKeywordList, properties.DocumentKeywordList, properties.PivotYear, properties.WriteMessage);
                    }
                }
                else if (properties.Settings.ClearFolderKeywords && properties.DocumentKeywordList.Count > 0)
                {
                    properties.CurrentKeywordSet = extractCommonKeywords(properties.CurrentKeywordSet, properties.DocumentKeywordList, properties.PivotYear, properties.WriteMessage);
                }
                else
                {
                    properties.CurrentKeywordSet = new ElementList("keyword");
                }

                // On this path, group instances gathered before the boundary are discarded as soon
                // as the limit is reached, whatever the keep settings say.
                KeywordsSet = true;
                CurrentPageMIKGValues = new ElementList();
            }

            var currentDocTypeBarcodeId = -1L;
            // Doc-type identification runs when the IdentifyDocType option is on or when the page
            // carries the self-configuration marker.
            if (idDocType || _selfConfigured)
            {
                var currentKeyTypeBarcodeId = -1L;

                if (_selfConfigured)
                {
                    // A self-configured doc type comes from a barcode whose value starts with 0000
                    // followed by the decimal doc type ID; for example, 000042 yields 42. The
                    // first allowed one wins. A disallowed one is reported, reset to -1 and marks
                    // DocTypeSet, and the scan continues. An unparsable tail yields 0 and goes
                    // through the same allowed check.
                    foreach (var barCode in barCodesToProcess)
                    {
                        if (barCode.BarcodeValue.StartsWith("0000", StringComparison.CurrentCulture))
                        {
                            DocTypeFound = true;
                            long.TryParse(barCode.BarcodeValue.Remove(0, 4), out currentDocTypeBarcodeId);
                            if (properties.AvailableDocTypeIDs.Contains(currentDocTypeBarcodeId))
                            {
                                break;
                            }
                                tryProgressMessage(Strings.GetString("STR_UC_DOCTYPE_NOT_ALLOWED"), properties.WriteMessage, true);
                                properties.WriteMessage("Document Type not assigned to scan queue (BarcodeManager.Process): " + currentDocTypeBarcodeId);
                                currentDocTypeBarcodeId = -1;

                            DocTypeSet = true;
                        }
                    }
                }
                else
                {
                    // Finds the first barcode, in reading order, that lies inside a DocTypeId
                    // field's zone and equals that field's DataMatch after ConvertBarcodeResult.
                    // Only that field's doc type is considered.
                    var identifyFields = properties.BarcodeFields.Where(field => field.KeywordFlag == DocKeyBarcode.DocTypeId).ToList();
                    var matchingField = GetFirstScanBarcodeFieldFoundWithDataMatch(barCodesToProcess, identifyFields, properties.XResolution, properties.YResolution);
                    if (matchingField != null)
                    {
                        DocTypeFound = true;
                        // A doc type outside AvailableDocTypeIDs is reported as a warning and
                        // still sets DocTypeSet, which blocks separator reversion and same-page
                        // keyword loading. CurrentDocTypeID stays unchanged.
                        bool allowed = properties.AvailableDocTypeIDs.Contains(matchingField.DocumentTypeID);
                        if (allowed)
                        {
                            currentDocTypeBarcodeId = matchingField.DocumentTypeID;
                            currentKeyTypeBarcodeId = matchingField.ID;
                        }
                        else
                        {
                            tryProgressMessage(Strings.GetString("STR_UC_DOCTYPE_NOT_ALLOWED"), properties.WriteMessage, true);
                            properties.WriteMessage("Document Type not assigned to scan queue (BarcodeManager.Process): " + currentDocTypeBarcodeId);
                            DocTypeSet = true;
                        }
                    }
                }

                // With DocTypeDoesNotChangeCurrentDocType, a barcode naming the doc type already
                // in effect is only logged as found. Otherwise the doc type is applied and the
                // occurrence count for the matching field goes up.
                if (currentDocTypeBarcodeId > 0)
                {
                    if (properties.CurrentDocTypeID != currentDocTypeBarcodeId || !continueAtSameDocType)
                    {
                        if (CurrentPageOccurrences.ContainsKey(currentKeyTypeBarcodeId))
                        {
                            CurrentPageOccurrences[currentKeyTypeBarcodeId]++;
                        }
                        else
                        {
                            CurrentPageOccurrences.Add(currentKeyTypeBarcodeId, 1);
                        }

                        properties.WriteMessage("Document Type Set (BarcodeManager.Process): " + currentDocTypeBarcodeId);
                        tryProgressMessage(Strings.GetString("STR_UC_DOCTYPESET", currentDocTypeBarcodeId), properties.WriteMessage);

                        DocTypeSet = true;
                        properties.CurrentDocTypeID = currentDocTypeBarcodeId;

                        // In this branch the original list is narrowed, and the current set is
                        // either narrowed too or copied from it. When there are no original or
                        // document keywords, both fall back to empty, unless folder clearing can
                        // narrow the current set.
                        if (docTypeNotNewDocument)
                        {
                            if (properties.OriginalKeywordList != null && properties.OriginalKeywordList.Count > 0
                                && properties.DocumentKeywordList != null && properties.DocumentKeywordList.Count > 0)
                            {
                                properties.OriginalKeywordList = extractCommonKeywords(properties.OriginalKeywordList, properties.DocumentKeywordList, properties.PivotYear, properties.WriteMessage);
                                if (properties.Settings.ClearFolderKeywords)
                                {
                                    properties.CurrentKeywordSet = extractCommonKeywords(properties.CurrentKeywordSet, properties.DocumentKeywordList, properties.PivotYear, properties.WriteMessage);
                                }
                                else
                                {
                                    properties.CurrentKeywordSet = properties.OriginalKeywordList.Clone() as ElementList;
                                }
                            }
                            else
                            {
                                properties.OriginalKeywordList = new ElementList("keyword");
                                if (properties.Settings.ClearFolderKeywords && properties.DocumentKeywordList.Count > 0)
                                {
                                    properties.CurrentKeywordSet = extractCommonKeywords(properties.CurrentKeywordSet, properties.DocumentKeywordList, properties.PivotYear, properties.WriteMessage);
                                }
                                else
                                {
                                    properties.CurrentKeywordSet = new ElementList("keyword");
                                }
                            }

                            KeywordsSet = true;
                            properties.WriteMessage("Keywords Extracted and Applied (BarcodeManager.Process)...");
                        }
                        else if (properties.OriginalKeywordList != null)
                        {
                            // The original list is emptied only on a secondary page, only with
                            // KeepCommonKeywords off, and only when KeepKeywords is off or the doc
                            // type changed during this pass. The first page of a batch always
                            // keeps its original keywords here.
                            if (!properties.Settings.KeepCommonKeywords)
                            {
                                if (!properties.Settings.KeepKeywords || _previousDocTypeID != properties.CurrentDocTypeID)
                                {
                                    if (ProcessingSecondaryBatchPage)
                                    {
                                        properties.OriginalKeywordList = new ElementList("keyword");
                                    }
                                }
                            }

                            // If DocumentKeywordList is empty, the current set is emptied only
                            // when the original list is empty as well. Otherwise the current set
                            // is left as it was.
                            if (properties.DocumentKeywordList != null && properties.DocumentKeywordList.Count > 0)
                            {
                                if (properties.Settings.ClearFolderKeywords)
                                {
                                    properties.CurrentKeywordSet = extractCommonKeywords(properties.CurrentKeywordSet, properties.DocumentKeywordList, properties.PivotYear, properties.WriteMessage);
                                    KeywordsSet = true;
                                }
                                else if (properties.OriginalKeywordList.Count > 0)
                                {
                                    properties.CurrentKeywordSet = extractCommonKeywords(properties.OriginalKeywordList, properties.DocumentKeywordList, properties.PivotYear, properties.WriteMessage);
                                    KeywordsSet = true;
                                }
                                else
                                {
                                    properties.CurrentKeywordSet = new ElementList("keyword");
                                    KeywordsSet = true;
                                }
                            }
                            else
                            {
                                if (properties.OriginalKeywordList.Count == 0)
                                {
                                    properties.CurrentKeywordSet = new ElementList("keyword");
                                    KeywordsSet = true;
                                }
                            }
                        }
                    }

                    properties.WriteMessage("Document Type Found (BarcodeManager.Process): " + currentDocTypeBarcodeId);
                }
            }

            // A page with no doc type of its own can still trigger a reversion when keywords act
            // as separators. If any barcode lies inside a keyword zone of the original doc type,
            // the doc type reverts. Only position is checked, not the barcode value, and
            // DocTypeSetByReversion is not set on this path.
            if (!(DocTypeSet || DocTypeSetByReversion) && keywordsAreSeparators && properties.Settings.RevertToInitialDocumentType)
            {
                var identifyFields = new List<IBarCodeField>();
                foreach (IBarCodeField field in properties.BarcodeFields)
                {
                    if (field.KeywordFlag == DocKeyBarcode.KeywordData && field.DocumentTypeID == properties.OriginalDocTypeID)
                    {
                        identifyFields.Add(field);
                    }
                }

                var matchingField = GetFirstScanBarcodeFieldFound(barCodesToProcess, identifyFields, properties.XResolution, properties.YResolution);
                if (matchingField != null)
                {
                    properties.WriteMessage("Reverting to Original Document Type (BarcodeManager.Process)...");
                    tryProgressMessage(Strings.GetString("STR_UC_REVERTDOCTYPE"), properties.WriteMessage);

                    properties.CurrentDocTypeID = properties.OriginalDocTypeID;
                    if (properties.OriginalKeywordList != null && properties.OriginalKeywordList.Count > 0 &&
                        properties.DocumentKeywordList != null && properties.DocumentKeywordList.Count > 0)
                    {
                        properties.OriginalKeywordList = extractCommonKeywords(properties.OriginalKeywordList, properties.DocumentKeywordList, properties.PivotYear, properties.WriteMessage);
                        if (properties.Settings.ClearFolderKeywords)
                        {
                            properties.CurrentKeywordSet = extractCommonKeywords(properties.CurrentKeywordSet, properties.DocumentKeywordList, properties.PivotYear, properties.WriteMessage);
                        }
                        else
                        {
                            properties.CurrentKeywordSet = properties.OriginalKeywordList.Clone() as ElementList;
                        }
                    }
                    else
                    {
                        properties.OriginalKeywordList = new ElementList("keyword");
                        if (properties.Settings.ClearFolderKeywords && properties.DocumentKeywordList.Count > 0)
                        {
                            properties.CurrentKeywordSet = extractCommonKeywords(properties.CurrentKeywordSet, properties.DocumentKeywordList, properties.PivotYear, properties.WriteMessage);
                        }
                        else
                        {
                            properties.CurrentKeywordSet = new ElementList("keyword");
                        }
                    }

                    KeywordsSet = true;
                    // Document-level group instances are reset together with the keywords.
                    CurrentDocumentMIKGs = new ElementList();
                }

            }

            // Nothing more applies when no doc type was set this pass, scripts cannot supply one,
            // and no doc type is current. The reversion fold-in at the end is skipped as well.
            if (!DocTypeSet && !docTypeFromScript && properties.CurrentDocTypeID <= 0)
            {
                return;
            }

            // Keyword carry-over from the remembered set. KeepCommonKeywords keeps every earlier
            // value whose key type DocumentKeywordList also defines, minus values equal to their
            // key type's default. KeepKeywords keeps them only when the doc type at entry equals
            // the current one. Both need LoadKeywords and a remembered set.
            if (DocTypeSet || DocTypeSetByReversion)
            {
                if (keepKeywords && properties.Settings.KeepCommonKeywords && _previousKeywordSet != null)
                {
                    properties.CurrentKeywordSet = extractCommonKeywords(_previousKeywordSet, properties.DocumentKeywordList, properties.PivotYear, properties.WriteMessage);
                    RemoveKeywordsWithDefaultValues(properties.CurrentKeywordSet);
                    KeywordsSet = true;
                }
                else if (keepKeywords && properties.Settings.KeepKeywords && PreviousDocTypeID == properties.CurrentDocTypeID && _previousKeywordSet != null)
                {
                    properties.CurrentKeywordSet = extractCommonKeywords(_previousKeywordSet, properties.DocumentKeywordList,
                        properties.PivotYear, properties.WriteMessage);
                    KeywordsSet = true;
                }
            }

            // && binds tighter than ||, so this reads as (LoadKeywords and (no doc type set, or
            // keywords taken from the doc-type page)) or self-configured. A self-configured page
            // always loads its encoded keywords.
            if (keepKeywords && (!DocTypeSet || keywordsOnSamePage) || _selfConfigured)
            {
                var startNewMikg = true;
                List<ScanBarcodeFieldWithValue> scanBarcodeFieldFieldWithValues = null;
                if (_selfConfigured)
                {
                    if (currentDocTypeBarcodeId > 0)
                    {
                        foreach (var barcode in barCodesToProcess)
                        {
                            // Self-configured keyword barcodes put the key type ID in hex in the
                            // first four characters, with the value after it. For example,
                            // "001AJones" gives key type 26 and the value "Jones". Values shorter
                            // than four characters are skipped.
                            if (barcode.BarcodeValue.Length < 4)
                            {
                                continue;
                            }
                            var keyTypeIdHex = barcode.BarcodeValue.Substring(0, 4);
                            var barcodeValue = barcode.BarcodeValue.Substring(4);
                            var keyTypeId = -1L;
                            // The doc-type barcode also parses here, as key type 0 with its ID as
                            // the value. ExpandKeywordGroups skips key type 0, so it adds no
                            // keyword.
                            if (long.TryParse(keyTypeIdHex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out keyTypeId))
                            {
                                var scanBarcodeFieldValue = new ScanBarcodeFieldWithValue();
                                scanBarcodeFieldValue.KeyTypeID = keyTypeId;
                                scanBarcodeFieldValue.Value = barcodeValue;
                                // Self-configured values use fixed formats regardless of any field
                                // configuration: dates are year-month-day with '-' and decimals
                                // use '.'.
                                scanBarcodeFieldValue.DateSeparator = '-';
                                scanBarcodeFieldValue.DateFormat = FlagUtility.SetFlag(scanBarcodeFieldValue.DateFormat, DateFormatting.Year_Month_Day, true);
                                scanBarcodeFieldValue.DateFormat = FlagUtility.SetFlag(scanBarcodeFieldValue.DateFormat, DateFormatting.Day_Month_Year, false);
                                scanBarcodeFieldValue.DateFormat = FlagUtility.SetFlag(scanBarcodeFieldValue.DateFormat, DateFormatting.Month_Day_Year, false);
                                scanBarcodeFieldValue.DecimalSymbol = ".";

                                scanBarcodeFieldFieldWithValues = scanBarcodeFieldFieldWithValues ?? new List<ScanBarcodeFieldWithValue>();
                                scanBarcodeFieldFieldWithValues.Add(scanBarcodeFieldValue);
                            }
                        }
                    }
                }
                else
                {
                    var keywords = new List<IBarCodeField>();
                    foreach (IBarCodeField field in properties.BarcodeFields)
                    {
                        if (field.KeywordFlag == DocKeyBarcode.KeywordData && field.DocumentTypeID == properties.CurrentDocTypeID)
                        {
                            keywords.Add(field);
                        }
                    }
                    // Returns null, not an empty list, when no barcode lies in any keyword zone;
                    // the null check below relies on this.
                    scanBarcodeFieldFieldWithValues = GetAllScanBarcodeFieldsFound(barCodesToProcess, keywords, properties.XResolution, properties.YResolution);
                }

                if (scanBarcodeFieldFieldWithValues != null)
                {
                    KeywordFound = true;
                    var containsMixedMIKGKeyword = false;
                    var currentMIKGIDs = new List<long>();
                    foreach (var field in scanBarcodeFieldFieldWithValues)
                    {
                        // A first pass over unique-identifier fields decides whether this page
                        // splits the document by unique value before any keyword is applied. Once
                        // SplitDocumentBasedOnUnique is true, each later unique field in the list
                        // clears UniqueBarcodeSet again. Without keep settings the current set is
                        // emptied too.
                        if (field.BarCodeKeyType == BarCodeKeyType.UniqueIdentifier)
                        {
                            var id = field.KeyTypeID;
                            SetUniqueDocumentSplit(id.ToString(), field.Value);
                            if (SplitDocumentBasedOnUnique)
                            {
                                UniqueBarcodeSet = new ElementList();
                                if (!properties.Settings.KeepKeywords && !properties.Settings.KeepCommonKeywords)
                                {
                                    properties.CurrentKeywordSet = new ElementList("keyword");
                                }
                            }
                        }
                    }

                    // The second pass applies each field in list order: date fields, scripted
                    // fields, then plain keyword fields.
                    foreach (var field in scanBarcodeFieldFieldWithValues)
                    {
                        // Document Date
                        if (field.KeyTypeID < 0)
                        {
                            DateTime result = DateTime.MinValue;
                            // DateTime.TryParse uses the current culture. An unparsable value
                            // leaves CurrentDocumentDate unchanged, but the occurrence is still
                            // counted.
                            if (DateTime.TryParse(field.Value, out result))
                            {
                                properties.CurrentDocumentDate = result;
                            }
                            if (CurrentPageOccurrences.ContainsKey(field.ID))
                            {
                                CurrentPageOccurrences[field.ID]++;
                            }
                            else
                            {
                                CurrentPageOccurrences.Add(field.ID, 1);
                            }
                            continue;
                        }

                        // A field with a positive operation ID runs a barcode script instead of
                        // the plain keyword path, but only when the host supplied
                        // ExecuteBarcodeScriptMethod.
                        if (field.UnityOperationID > 0 && properties.ExecuteBarcodeScriptMethod != null)
                        {
                            // The script receives a copy of the current set, extended below with
                            // each DocumentKeywordList entry whose Name it lacks. That extension
                            // happens only when the current set is non-empty.
                            var keywordsForScript = properties.CurrentKeywordSet.Clone() as ElementList;
                            if (properties.CurrentKeywordSet != null && properties.CurrentKeywordSet.Count > 0)
                            {
                                foreach (Element kw in properties.CurrentKeywordSet)
                                {
                                    if (kw.ContainsProperty("Name") && kw.ContainsProperty("Value"))
                                    {
                                        properties.WriteMessage($"Script: Current Keyword Name/Value (BarcodeManager.Process): {kw["Name"]} - {kw["Value"]}");
                                    }
                                    else if (kw.ContainsProperty("keywords"))
                                    {
                                        var keywords = kw.Properties["keywords"] as ElementList;
                                        foreach (Element key in keywords ?? Enumerable.Empty<Element>())
                                        {
                                            if (key.ContainsProperty("Name") && key.ContainsProperty("Value"))
                                            {
                                                properties.WriteMessage($"Script: Current Keyword Name/Value (BarcodeManager.Process): {key["Name"]} - {key["Value"]}");
                                            }
                                        }
                                    }
                                }
                                foreach (Element kw in properties.DocumentKeywordList)
                                {
                                    if (kw.ContainsProperty("Name"))
                                    {
                                        properties.WriteMessage($"Script: Original Keyword Name (BarcodeManager.Process): {kw["Name"]}");
                                        if (keywordsForScript.FindByProperty("Name", kw["Name"].ToString()) == null)
                                        {
                                            keywordsForScript.Add(kw);
                                        }
                                        else if (kw.ContainsProperty("keywords"))
                                        {
                                            var keywords = kw.Properties["keywords"] as ElementList;
                                            foreach (Element key in keywords ?? Enumerable.Empty<Element>())
                                            {
                                                if (key.ContainsProperty("Name"))
                                                {
                                                    properties.WriteMessage($"Script: Original Keyword Name (BarcodeManager.Process): {kw["Name"]}");
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // The script gets a rebuilt BarcodeData carrying the converted value
                            // and the barcode's position and size.
                            var barcode = new BarcodeData(field.TypeName, field.Value, field.XPosition, field.YPosition, field.Height, field.Width);
                            var barcodeScriptProperties = new BarcodeScriptProperties(field.UnityOperationID,
                                properties.Settings.ScanQueueID, barcode, barCodesToProcess.Count(), startNewMikg, false,
                                properties.CurrentDocTypeID, keywordsForScript, UniqueBarcodeSet, properties.BarcodeFields);
                            try
                            {
                                BarcodeScriptResults results = properties.ExecuteBarcodeScriptMethod(barcodeScriptProperties);
                                // Only a result whose epoch value is positive replaces the
                                // document date. Any other date from the script leaves the current
                                // one in place.
                                if (Utility.DateTimeToEpoch(results.NewDocDate) > 0)
                                {
                                    properties.CurrentDocumentDate = results.NewDocDate;
                                }

                                // A doc type from a script is applied only with the
                                // DocTypeFromScript option. Without it the doc type is logged and
                                // ignored.
                                if (docTypeFromScript && results.NewDocTypeID > 0)
                                {
                                    if (CurrentPageOccurrences.ContainsKey(field.ID))
                                    {
                                        CurrentPageOccurrences[field.ID]++;
                                    }
                                    else
                                    {
                                        CurrentPageOccurrences.Add(field.ID, 1);
                                    }

                                    properties.WriteMessage("Document Type Set (BarcodeManager.Process): " + results.NewDocTypeID);
                                    tryProgressMessage(Strings.GetString("STR_UC_DOCTYPESET", results.NewDocTypeID), properties.WriteMessage);
                                    DocTypeSet = true;
                                    properties.CurrentDocTypeID = results.NewDocTypeID;
                                }
                                else if (!docTypeFromScript && results.NewDocTypeID > 0)
                                {
                                    properties.WriteMessage(
                                        $"Document Type {results.NewDocTypeID} from script could not be set (BarcodeManager.Process)");
                                }

                                // The snapshot is taken before the script's keywords are merged,
                                // so newkeywordsFromScript below holds only the ID and Value pairs
                                // the script introduced.
                                var preScriptKeywords = properties.CurrentKeywordSet.Clone() as ElementList;

                                if (results.ScriptKeywordRecords != null && results.ScriptKeywordRecords.Count > 0)
                                {
                                    // This check compares references. A script that returns the
                                    // very list it received is treated as having changed nothing,
                                    // even if it edited that list in place.
                                    if (results.ScriptKeywordRecords != keywordsForScript)
                                    {
                                        // Records that match no current keyword by ID and Value
                                        // are remembered in KeywordsAddedByScript before
                                        // ClearKeywordsForFolder replaces the current set.
                                        CollectionUtils.AddRange(KeywordsAddedByScript, results.ScriptKeywordRecords.Where(kr =>
                                            !properties.CurrentKeywordSet.Any(ckr => MatchingKeywordElement(kr, ckr))));
                                        ClearKeywordsForFolder(results, keywordsForScript, properties);
                                    }

                                    // KeywordsSet only turns true here, when some returned record
                                    // has a non-empty Value. A result whose values are all empty
                                    // does not reset it.
                                    KeywordsSet = KeywordsSet || results.ScriptKeywordRecords.Any(x => x.ContainsProperty("Value") && !string.IsNullOrEmpty(x["Value"].ToString()));
                                }

                                // Unique keywords from the script are appended without any split
                                // check, so they take part in SetUniqueDocumentSplit comparisons
                                // on later fields and pages.
                                if (results.ScriptUniqueKeywords != null && results.ScriptUniqueKeywords.Count > 0)
                                {
                                    CollectionUtils.AddRange(UniqueBarcodeSet, results.ScriptUniqueKeywords);
                                    UniqueBarCodesFound = true;
                                }

                                if (!string.IsNullOrEmpty(results.ResultMessage))
                                {
                                    properties.WriteMessage("Barcode Script Message (BarcodeManager.Process): " + results.ResultMessage);
                                    tryProgressMessage(results.ResultMessage, properties.WriteMessage);
                                }

                                DeletePageByScript = results.DeletePage;

                                // Only records whose ID and Value pair was absent before the
                                // script count as new. They drive the key types that
                                // ExpandKeywordGroups examines.
                                var newkeywordsFromScript = (results.ScriptKeywordRecords ?? new ElementList()).Where(kr =>
                                        !preScriptKeywords.Any(k => MatchingKeywordElement(k, kr)))
                                        .ToList().ToElementList();

                                // The ref locals bind by position: containsMixedMIKGKeyword feeds
                                // ExpandKeywordGroups' startNewMIKG parameter, and startNewMikg
                                // feeds firstKeyword, which that method sets false on return.
                                // After the first expansion, startNewMikg is therefore false for
                                // every later script call on this page.
                                ExpandKeywordGroups(properties, newkeywordsFromScript, ref containsMixedMIKGKeyword,
                                    ref startNewMikg, ref currentMIKGIDs, field);
                                // continue skips the occurrence count below, so a scripted field
                                // is counted only when it sets a doc type.
                                continue;
                            }
                            catch (Exception exception)
                            {
                                properties.WriteMessage("Caught exception while running barcode script (BarcodeManager.Process): " + exception.Message);
                                continue;
                            }
                        }

                        // Plain keyword field: the barcode value is applied through keyset
                        // autofill, group filling or a direct keyword element.
                        ExpandKeywordGroups(properties, null, ref containsMixedMIKGKeyword, ref startNewMikg,
                            ref currentMIKGIDs, field);
                        if (CurrentPageOccurrences.ContainsKey(field.ID))
                        {
                            CurrentPageOccurrences[field.ID]++;
                        }
                        else
                        {
                            CurrentPageOccurrences.Add(field.ID, 1);
                        }
                    }

                }

                // A page that found a doc type or a separator keyword but set no keywords ends
                // with CurrentKeywordSet null, and the next pass restarts it from the original
                // list. Otherwise this page's group instances are appended, and the result is
                // remembered for carry-over.
                if ((DocTypeFound || (KeywordFound && keywordsAreSeparators)) && !KeywordsSet && !KeywordsUpdatedByScript)
                {
                    properties.CurrentKeywordSet = null;
                }
                else
                {
                    if (CurrentPageMIKGValues.Count > 0)
                    {
                        CollectionUtils.AddRange(properties.CurrentKeywordSet, CurrentPageMIKGValues);
                    }
                    _previousKeywordSet = properties.CurrentKeywordSet;
                    _previousKeywordTypes = properties.DocumentKeywordList;

                }
            }

            // Folds the reversion into DocTypeSet. A barcode doc type on the same page wins and
            // clears the reversion flag; otherwise the reverted doc type counts as set.
            if (DocTypeSetByReversion)
            {
                if (DocTypeSet)
                {
                    DocTypeSetByReversion = false;
                }
                else
                {
                    DocTypeSet = true;
                }
            }
        }

        /// <summary>
        /// Decides what the current set becomes after a script returns keyword records. Without
        /// ClearFolderKeywords, or when no key type appears more often in the result than in the
        /// current set, the script's list replaces the current set outright. Otherwise only new
        /// values and surplus copies survive. For example, current {5:A} with script result {5:A,
        /// 5:A, 5:B} gives {5:B, 5:A}: B is new, and A appears once more than before.
        /// </summary>
        private void ClearKeywordsForFolder(BarcodeScriptResults results, ElementList scriptKeywordList, IBarcodeProperties properties)
        {
            if (!properties.Settings.ClearFolderKeywords)
            {
                properties.CurrentKeywordSet = results.ScriptKeywordRecords;
                return;
            }

            // Elements without an ID are left out of both ID lists. Convert.ToInt64 accepts string
            // and numeric IDs alike.
            var originalKeyTypeIDs = properties.CurrentKeywordSet
                .Where(e => e.ContainsProperty("ID"))
                .Select(e => Convert.ToInt64(e.GetProperty("ID")))
                .ToList();
            var newKeyTypeIDs = results.ScriptKeywordRecords
                .Where(e => e.ContainsProperty("ID"))
                .Select(e => Convert.ToInt64(e.GetProperty("ID")))
                .ToList();

            // True when some shared key type occurs more often in the script result than in the
            // current set; for example, [5] against [5, 5] counts 2 > 1.
            var hasRepeatedKeyTypes = originalKeyTypeIDs.Intersect(newKeyTypeIDs).ToList()
                .Any(kt => newKeyTypeIDs.Count(nkt => kt == nkt) > originalKeyTypeIDs.Count(okt => kt == okt));
            if (!hasRepeatedKeyTypes)
            {
                properties.CurrentKeywordSet = results.ScriptKeywordRecords;
                return;
            }

            // The surplus count uses this lambda, which compares Value as text ignoring case. The
            // filters use MatchingKeywordElement's exact equality, so values differing only in
            // case pass the filters as different but are counted together when the surplus is
            // taken.
            Func<long, string, Element, bool> matchingKeywordElement = (id, value, element) =>
                Convert.ToInt64(element.GetProperty("ID")).Equals(id) &&
                element.GetProperty("Value").ToString().Equals(value, StringComparison.InvariantCultureIgnoreCase);

            IEnumerable<Element> newKeywords = results.ScriptKeywordRecords
                .Where(kr => !properties.CurrentKeywordSet.Any(ckr => MatchingKeywordElement(kr, ckr)))
                .ToElementList();

            // Keeps the records that already exist but occur more often in the script result,
            // groups them by ID and Value, and takes only the surplus from each group. For 5:A,
            // that is two in the result minus one current, so one.
            IEnumerable<Element> repeatedKeywords = EnumerableUtils.Flatten(results.ScriptKeywordRecords
                .Where(kr => properties.CurrentKeywordSet.Any(ckr => MatchingKeywordElement(kr, ckr)))
                .Where(kr => results.ScriptKeywordRecords.Count(nkr => MatchingKeywordElement(kr, nkr)) >
                             properties.CurrentKeywordSet.Count(okr => MatchingKeywordElement(kr, okr)))
                .GroupBy(e => new { ID = Convert.ToInt64(e.GetProperty("ID")), Value = e.GetProperty("Value").ToString() })
                .Select(group => group.Take(
                    results.ScriptKeywordRecords.Count(nkr => matchingKeywordElement(group.Key.ID, group.Key.Value, nkr)) -
                    properties.CurrentKeywordSet.Count(okr => matchingKeywordElement(group.Key.ID, group.Key.Value, okr)))));

            // Union removes duplicates by Element equality. Current keywords that the script
            // neither added nor repeated are dropped from the set.
            properties.CurrentKeywordSet = newKeywords.Union(repeatedKeywords).ToElementList();
        }

        /// <summary>
        /// Runs the same stages as the BarcodeData Process overload, with different matching:
        /// fields are matched through BarCodeFieldUtility.FindMatches, self-configured keywords
        /// through CreateSelfConfiguredMatches, and dates through DateParser using each field's
        /// format. Script keywords replace the current set directly. On separator pages the set
        /// restarts from the original keywords when the first plain keyword is applied.
        /// </summary>
        private void ProcessInternal(IBarcodeProperties properties, IReadOnlyCollection<BarCode> barCodes)
        {
            if (properties.CurrentKeywordSet == null)
            {
                properties.CurrentKeywordSet = properties.OriginalKeywordList.Clone() as ElementList;
            }

            // As in the BarcodeData path, _previousDocTypeID ends up equal to the doc type at
            // entry, so later comparisons detect a change made during this pass.
            if (PreviousDocTypeID == 0 || properties.CurrentDocTypeID != PreviousDocTypeID)
            {
                _previousDocTypeID = properties.CurrentDocTypeID;
            }

            var idDocType = properties.BarcodeProcess.HasProcessType(BarcodeProcessType.IdentifyDocType);
            var keepKeywords = properties.BarcodeProcess.HasProcessType(BarcodeProcessType.LoadKeywords);
            var keepSeparator = properties.BarcodeProcess.HasProcessType(BarcodeProcessType.KeepSeparator);
            var discardDocumentBack = properties.BarcodeProcess.HasProcessType(BarcodeProcessType.DiscardBack);
            var discardKeywordPages = properties.BarcodeProcess.HasProcessType(BarcodeProcessType.DiscardKeywords);
            var discardKeywordBack = properties.BarcodeProcess.HasProcessType(BarcodeProcessType.DiscardKeywordBack);
            var keywordsOnSamePage = properties.BarcodeProcess.HasProcessType(BarcodeProcessType.UseKeywordsFromDocTypePage);
            var docTypeNotNewDocument = properties.BarcodeProcess.HasProcessType(BarcodeProcessType.DoNotStartNewDocumentAtDocType);
            var continueAtSameDocType = properties.BarcodeProcess.HasProcessType(BarcodeProcessType.DocTypeDoesNotChangeCurrentDocType);
            var errorOnMultipleDocTypes = properties.BarcodeProcess.HasProcessType(BarcodeProcessType.ErrorOnMultipleDocTypes);
            var keywordsAreSeparators = properties.BarcodeProcess.HasProcessType(BarcodeProcessType.KeywordsAreSeparators);
            var docTypeFromScript = properties.BarcodeProcess.HasProcessType(BarcodeProcessType.DocTypeFromScript);

            properties.WriteMessage("Processing Barcodes (BarcodeManager.Process)...");
            properties.WriteMessage($"Identify Doc Types (BarcodeManager.Process): {idDocType}");
            properties.WriteMessage($"Load Keywords (BarcodeManager.Process): {keepKeywords}");
            properties.WriteMessage($"Keep Separator (BarcodeManager.Process): {keepSeparator}");
            properties.WriteMessage($"Discard Document Back (BarcodeManager.Process): {discardDocumentBack}");
            properties.WriteMessage($"Discard Keyword Pages (BarcodeManager.Process): {discardKeywordPages}");
            properties.WriteMessage($"Discard Keyword Back (BarcodeManager.Process): {discardKeywordBack}");
            properties.WriteMessage($"Doc Types and Keywords on Same Page (BarcodeManager.Process): {keywordsOnSamePage}");
            properties.WriteMessage($"Doc Type Not New Doc (BarcodeManager.Process): {docTypeNotNewDocument}");
            properties.WriteMessage($"Continue Same Doc Type (BarcodeManager.Process): {continueAtSameDocType}");
            properties.WriteMessage($"Error on Multiple Doc Type (BarcodeManager.Process): {errorOnMultipleDocTypes}");
            properties.WriteMessage($"Keywords are Separators (BarcodeManager.Process): {keywordsAreSeparators}");
            properties.WriteMessage($"Doc Type from Script (BarcodeManager.Process): {docTypeFromScript}");

            if (PageLimitReached)
            {
                // KeepKeywords holds unless reverting would move away from the doc type at entry.
                // For example, KeepKeywords with reversion, a doc type of 12 at entry and an
                // original of 7 gives false.
                var preserveKeywords = properties.Settings.KeepKeywords &&
                                       (!properties.Settings.RevertToInitialDocumentType ||
                                        PreviousDocTypeID == properties.OriginalDocTypeID);

                if (!(properties.Settings.KeepCommonKeywords || preserveKeywords))
                {
                    properties.OriginalKeywordList = new ElementList("keyword");
                }

                // keywordListForExtract starts as DocumentKeywordList. It becomes the narrowed
                // original list when reverting with both lists non-empty, so the rebuild below
                // filters against the original keywords rather than the raw key types.
                ElementList keywordListForExtract = properties.DocumentKeywordList;
                if (properties.Settings.RevertToInitialDocumentType)
                {
                    properties.WriteMessage("Reverting to Original Document Type (BarcodeManager.Process)...");
                    tryProgressMessage(Strings.GetString("STR_UC_REVERTDOCTYPE"), properties.WriteMessage);

                    if (properties.OriginalDocTypeID > 0)
                    {
                        properties.CurrentDocTypeID = properties.OriginalDocTypeID;
                        DocTypeSetByReversion = true;
                    }

                    if (properties.OriginalKeywordList != null && properties.OriginalKeywordList.Count > 0 && properties.DocumentKeywordList != null && properties.DocumentKeywordList.Count > 0)
                    {
                        properties.OriginalKeywordList = extractCommonKeywords(properties.OriginalKeywordList, properties.DocumentKeywordList, properties.PivotYear, properties.WriteMessage);
                        keywordListForExtract = properties.OriginalKeywordList;
                    }
                }

                // The current set is rebuilt once. It comes from itself when keywords are
                // preserved or folder keywords cleared, and from the original list otherwise,
                // filtered through keywordListForExtract.
                var keywordListForDisplay = preserveKeywords || properties.Settings.ClearFolderKeywords
                    ? properties.CurrentKeywordSet
                    : properties.OriginalKeywordList;

                properties.CurrentKeywordSet = extractCommonKeywords(keywordListForDisplay, keywordListForExtract,
                    properties.PivotYear, properties.WriteMessage);
                KeywordsSet = true;
            }

            var currentDocTypeBarcodeId = -1L;
            if (idDocType || _selfConfigured)
            {
                var currentKeyTypeBarcodeId = -1L;

                if (_selfConfigured)
                {
                    foreach (var barCode in barCodes)
                    {
                        if (barCode.Value.StartsWith("0000", StringComparison.CurrentCulture))
                        {
                            DocTypeFound = true;
                            long.TryParse(barCode.Value.Remove(0, 4), out currentDocTypeBarcodeId);
                            if (properties.AvailableDocTypeIDs.Contains(currentDocTypeBarcodeId))
                            {
                                break;
                            }
                            tryProgressMessage(Strings.GetString("STR_UC_DOCTYPE_NOT_ALLOWED"), properties.WriteMessage, true);
                            properties.WriteMessage("Document Type not assigned to scan queue (BarcodeManager.Process): " + currentDocTypeBarcodeId);
                            currentDocTypeBarcodeId = -1;

                            DocTypeSet = true;
                        }
                    }
                }
                else
                {
                    var identifyFields = properties.BarcodeFields.Where(field => field.KeywordFlag == DocKeyBarcode.DocTypeId).ToList();
                    // Only the first match FindMatches returns is used. A disallowed doc type
                    // stops identification, with no fallback to a later match.
                    var matchingField = BarCodeFieldUtility.FindMatches(barCodes, identifyFields, true).FirstOrDefault();
                    if (matchingField != null)
                    {
                        DocTypeFound = true;
                        var allowed = properties.AvailableDocTypeIDs.Contains(matchingField.Field.DocumentTypeID);
                        if (allowed)
                        {
                            currentDocTypeBarcodeId = matchingField.Field.DocumentTypeID;
                            currentKeyTypeBarcodeId = matchingField.Field.ID;
                        }
                        else
                        {
                            tryProgressMessage(Strings.GetString("STR_UC_DOCTYPE_NOT_ALLOWED"), properties.WriteMessage, true);
                            properties.WriteMessage("Document Type not assigned to scan queue (BarcodeManager.Process): " + currentDocTypeBarcodeId);
                            DocTypeSet = true;
                        }
                    }
                }

                if (currentDocTypeBarcodeId > 0)
                {
                    if (properties.CurrentDocTypeID != currentDocTypeBarcodeId || !continueAtSameDocType)
                    {
                        if (CurrentPageOccurrences.ContainsKey(currentKeyTypeBarcodeId))
                        {
                            CurrentPageOccurrences[currentKeyTypeBarcodeId]++;
                        }
                        else
                        {
                            CurrentPageOccurrences.Add(currentKeyTypeBarcodeId, 1);
                        }

                        properties.WriteMessage("Document Type Set (BarcodeManager.Process): " + currentDocTypeBarcodeId);
                        tryProgressMessage(Strings.GetString("STR_UC_DOCTYPESET", currentDocTypeBarcodeId), properties.WriteMessage);

                        DocTypeSet = true;
                        properties.CurrentDocTypeID = currentDocTypeBarcodeId;

                        // Same narrowing as the BarcodeData path: the original list is narrowed,
                        // and the current set is narrowed or copied from it, with an empty
                        // fallback when either list is missing or empty.
                        if (docTypeNotNewDocument)
                        {
                            if (properties.OriginalKeywordList != null && properties.OriginalKeywordList.Count > 0 && properties.DocumentKeywordList != null && properties.DocumentKeywordList.Count > 0)
                            {
                                properties.OriginalKeywordList = extractCommonKeywords(properties.OriginalKeywordList, properties.DocumentKeywordList, properties.PivotYear, properties.WriteMessage);
                                if (properties.Settings.ClearFolderKeywords)
                                {
                                    properties.CurrentKeywordSet = extractCommonKeywords(properties.CurrentKeywordSet, properties.DocumentKeywordList, properties.PivotYear, properties.WriteMessage);
                                }
                                else
                                {
                                    properties.CurrentKeywordSet = properties.OriginalKeywordList.Clone() as ElementList;
                                }
                            }
                            else
                            {
                                properties.OriginalKeywordList = new ElementList("keyword");
                                if (properties.Settings.ClearFolderKeywords && properties.DocumentKeywordList.Count > 0)
                                {
                                    properties.CurrentKeywordSet = extractCommonKeywords(properties.CurrentKeywordSet, properties.DocumentKeywordList, properties.PivotYear, properties.WriteMessage);
                                }
                                else
                                {
                                    properties.CurrentKeywordSet = new ElementList("keyword");
                                }
                            }

                            KeywordsSet = true;
                            properties.WriteMessage("Keywords Extracted and Applied (BarcodeManager.Process)...");
                        }
                        else if (properties.OriginalKeywordList != null)
                        {
                            // Here the original list is emptied whenever the doc type changed
                            // during this pass, or on a secondary page without KeepKeywords. In
                            // both cases this happens only when KeepCommonKeywords is off.
                            if (!properties.Settings.KeepCommonKeywords)
                            {
                                if (PreviousDocTypeID != properties.CurrentDocTypeID ||
                                    (!properties.Settings.KeepKeywords && ProcessingSecondaryBatchPage))
                                {
                                    properties.OriginalKeywordList = new ElementList("keyword");
                                }
                            }

                            if (properties.DocumentKeywordList != null && properties.DocumentKeywordList.Count > 0)
                            {
                                // ClearFolderKeywords narrows the current set. Otherwise the
                                // current set is rebuilt from the original list, which may just
                                // have been emptied.
                                var keywordListToCompare = properties.Settings.ClearFolderKeywords
                                    ? properties.CurrentKeywordSet
                                    : properties.OriginalKeywordList;
                                properties.CurrentKeywordSet = extractCommonKeywords(keywordListToCompare,
                                    properties.DocumentKeywordList, properties.PivotYear, properties.WriteMessage);
                                KeywordsSet = true;
                            }
                            else
                            {
                                if (properties.OriginalKeywordList.Count == 0)
                                {
                                    properties.CurrentKeywordSet = new ElementList("keyword");
                                    KeywordsSet = true;
                                }
                            }
                        }
                    }

                    properties.WriteMessage("Document Type Found (BarcodeManager.Process): " + currentDocTypeBarcodeId);
                }
            }

            // Separator reversion runs only when no doc type was set or reverted on this page,
            // keywords act as separators, and reverting is configured.
            if (!(DocTypeSet || DocTypeSetByReversion) && keywordsAreSeparators && properties.Settings.RevertToInitialDocumentType)
            {
                var identifyFields = properties.BarcodeFields
                    .Where(field => field.KeywordFlag == DocKeyBarcode.KeywordData && field.DocumentTypeID == properties.OriginalDocTypeID)
                    .ToList();
                // Any keyword field of the original doc type that FindMatches pairs with a barcode
                // triggers the reversion. DocTypeSetByReversion is not set on this path.
                var matchingField = BarCodeFieldUtility.FindMatches(barCodes, identifyFields, false).FirstOrDefault();
                if (matchingField != null)
                {
                    properties.WriteMessage("Reverting to Original Document Type (BarcodeManager.Process)...");
                    tryProgressMessage(Strings.GetString("STR_UC_REVERTDOCTYPE"), properties.WriteMessage);

                    properties.CurrentDocTypeID = properties.OriginalDocTypeID;
                    if (properties.OriginalKeywordList != null && properties.OriginalKeywordList.Count > 0 && properties.DocumentKeywordList != null && properties.DocumentKeywordList.Count > 0)
                    {
                        properties.OriginalKeywordList = extractCommonKeywords(properties.OriginalKeywordList, properties.DocumentKeywordList, properties.PivotYear, properties.WriteMessage);
                        if (properties.Settings.ClearFolderKeywords)
                        {
                            properties.CurrentKeywordSet = extractCommonKeywords(properties.CurrentKeywordSet, properties.DocumentKeywordList, properties.PivotYear, properties.WriteMessage);
                        }
                        else
                        {
                            properties.CurrentKeywordSet = properties.OriginalKeywordList.Clone() as ElementList;
                        }
                    }
                    else
                    {
                        properties.OriginalKeywordList = new ElementList("keyword");
                        if (properties.Settings.ClearFolderKeywords && properties.DocumentKeywordList.Count > 0)
                        {
                            properties.CurrentKeywordSet = extractCommonKeywords(properties.CurrentKeywordSet, properties.DocumentKeywordList, properties.PivotYear, properties.WriteMessage);
                        }
                        else
                        {
                            properties.CurrentKeywordSet = new ElementList("keyword");
                        }
                    }

                    KeywordsSet = true;
                    CurrentDocumentMIKGs = new ElementList();
                }

            }

            // Page group values gathered before a boundary are discarded only when common keywords
            // are not kept, and either the doc type changed during this pass or a secondary page
            // does not keep keywords.
            if (PageLimitReached && !properties.Settings.KeepCommonKeywords)
            {
                if (PreviousDocTypeID != properties.CurrentDocTypeID || (!properties.Settings.KeepKeywords && ProcessingSecondaryBatchPage))
                {
                    CurrentPageMIKGValues = new ElementList();
                }
            }

            // Nothing more applies when no doc type was set this pass, scripts cannot supply one,
            // and no doc type is current.
            if (!DocTypeSet && !docTypeFromScript && properties.CurrentDocTypeID <= 0)
            {
                return;
            }

            // Carry-over from the remembered set follows the same two rules as the BarcodeData
            // path: common keywords minus defaults, or all kept keywords when the doc type is
            // unchanged.
            if (DocTypeSet || DocTypeSetByReversion)
            {
                if (keepKeywords && properties.Settings.KeepCommonKeywords && _previousKeywordSet != null)
                {
                    properties.CurrentKeywordSet = extractCommonKeywords(_previousKeywordSet, properties.DocumentKeywordList, properties.PivotYear, properties.WriteMessage);
                    RemoveKeywordsWithDefaultValues(properties.CurrentKeywordSet);
                    KeywordsSet = true;
                }
                else if (keepKeywords && properties.Settings.KeepKeywords && PreviousDocTypeID == properties.CurrentDocTypeID && _previousKeywordSet != null)
                {
                    properties.CurrentKeywordSet = extractCommonKeywords(_previousKeywordSet, properties.DocumentKeywordList,
                        properties.PivotYear, properties.WriteMessage);
                    KeywordsSet = true;
                }
            }

            // Parsed as (LoadKeywords and (no doc type set, or keywords from the doc-type page))
            // or self-configured, because && binds tighter than ||.
            if (keepKeywords && (!DocTypeSet || keywordsOnSamePage) || _selfConfigured)
            {
                var startNewMikg = true;

                // Self-configured pages take their keyword matches from the barcodes themselves,
                // but only after a doc-type barcode was accepted. Other pages match keyword fields
                // of the current doc type, which this pass may just have changed.
                var barCodeMatches = _selfConfigured
                    ? currentDocTypeBarcodeId > 0
                        ? BarCodeFieldUtility.CreateSelfConfiguredMatches(barCodes).ToList()
                        : new List<BarCodeFieldMatch>()
                    : BarCodeFieldUtility.FindMatches(barCodes,
                        properties.BarcodeFields.Where(field =>
                            (field.KeywordFlag == DocKeyBarcode.KeywordData) &&
                            field.DocumentTypeID == properties.CurrentDocTypeID).ToList(), false).ToList();

                if (barCodeMatches.Any())
                {
                    KeywordFound = true;
                    var containsMixedMIKGKeyword = false;
                    var currentMIKGIDs = new List<long>();
                    foreach (var barCodeMatch in barCodeMatches)
                    {
                        // Unique fields are checked for a split before any keyword is applied.
                        // After a split, each later unique field clears UniqueBarcodeSet again,
                        // and without keep settings it also empties the current set.
                        if (barCodeMatch.Field.IsUnique)
                        {
                            var id = barCodeMatch.Field.KeyTypeID;
                            SetUniqueDocumentSplit(id.ToString(), barCodeMatch.BarCode.Value);
                            if (SplitDocumentBasedOnUnique)
                            {
                                UniqueBarcodeSet = new ElementList();
                                if (!properties.Settings.KeepKeywords && !properties.Settings.KeepCommonKeywords)
                                {
                                    properties.CurrentKeywordSet = new ElementList("keyword");
                                }
                            }
                        }
                    }

                    // Records whether a plain, non-script keyword has been applied on this page.
                    // After that, separator scripts receive a copy of the current set instead of
                    // the original list.
                    var keywordFoundAfterScript=false;
                    foreach (var barCodeMatch in barCodeMatches)
                    {
                        if (barCodeMatch.Field.KeyTypeID < 0)
                        {
                            // The nullable char compares as a number, so a separator of '\0' falls
                            // back to '/'. A missing date format becomes DateFormatting.None.
                            var dateFormat = barCodeMatch.Field?.DateFormat ?? DateFormatting.None;
                            var numFromBarcode = barCodeMatch.Field?.DateSeparator;
                            var docDateSeparator = numFromBarcode > 0 ? barCodeMatch.Field.DateSeparator : '/';
                            try
                            {
                                // A parse failure is logged with its stack trace and leaves the
                                // document date unchanged; the occurrence is still counted.
                                DateTime foundDate = DateParser.Parse(barCodeMatch.BarCode.Value, dateFormat, docDateSeparator, properties.PivotYear);
                                properties.CurrentDocumentDate = foundDate;

                            }
                            catch (Exception e)
                            {
                                properties.WriteMessage($"Caught exception while parsing document date (BarcodeManager.Process): {e.Message}{Environment.NewLine}{e.StackTrace}");
                            }

                            if (CurrentPageOccurrences.ContainsKey(barCodeMatch.Field.ID))
                            {
                                CurrentPageOccurrences[barCodeMatch.Field.ID]++;
                            }
                            else
                            {
                                CurrentPageOccurrences.Add(barCodeMatch.Field.ID, 1);
                            }
                            continue;
                        }

                        if (barCodeMatch.Field.UnityOperationID > 0 && properties.ExecuteBarcodeScriptMethod != null)
                        {
                            var keywordsForScript = new ElementList();

                            // On separator pages the script's starting list depends on the page.
                            // Before any plain keyword, and while startNewMikg is still true, a
                            // first page gets the original keywords. A secondary page gets the
                            // current set only with a keep setting, and otherwise starts from an
                            // empty list. In every other case the script gets a copy of the
                            // current set.
                            if (keywordsAreSeparators && startNewMikg && !keywordFoundAfterScript)
                            {
                                if (!ProcessingSecondaryBatchPage)
                                {
                                    keywordsForScript = properties.OriginalKeywordList.Clone() as ElementList;
                                }
                                else if (properties.Settings.KeepKeywords || properties.Settings.KeepCommonKeywords)
                                {
                                    keywordsForScript = properties.CurrentKeywordSet.Clone() as ElementList;
                                }
                            }
                            else
                            {
                                keywordsForScript = properties.CurrentKeywordSet.Clone() as ElementList;
                            }

                            // Document keyword types are merged into the script's list only when
                            // the current set is non-empty, even if the list itself came from the
                            // original keywords.
                            if (properties.CurrentKeywordSet != null && properties.CurrentKeywordSet.Count > 0)
                            {
                                foreach (Element kw in properties.CurrentKeywordSet)
                                {
                                    if (kw.ContainsProperty("Name") && kw.ContainsProperty("Value"))
                                    {
                                        properties.WriteMessage($"Script: Current Keyword Name/Value (BarcodeManager.Process): {kw["Name"]} - {kw["Value"]}");
                                    }
                                    else if (kw.ContainsProperty("keywords"))
                                    {
                                        var keywords = kw.Properties["keywords"] as ElementList;
                                        foreach (Element key in keywords ?? Enumerable.Empty<Element>())
                                        {
                                            if (key.ContainsProperty("Name") && key.ContainsProperty("Value"))
                                            {
                                                properties.WriteMessage($"Script: Current Keyword Name/Value (BarcodeManager.Process): {key["Name"]} - {key["Value"]}");
                                            }
                                        }
                                    }
                                }
                                foreach (Element kw in properties.DocumentKeywordList)
                                {
                                    if (kw.ContainsProperty("Name"))
                                    {
                                        properties.WriteMessage($"Script: Original Keyword Name (BarcodeManager.Process): {kw["Name"]}");
                                        if (keywordsForScript.FindByProperty("Name", kw["Name"].ToString()) == null)
                                        {
                                            keywordsForScript.Add(kw);
                                        }
                                        else if (kw.ContainsProperty("keywords"))
                                        {
                                            var keywords = kw.Properties["keywords"] as ElementList;
                                            foreach (Element key in keywords ?? Enumerable.Empty<Element>())
                                            {
                                                if (key.ContainsProperty("Name"))
                                                {
                                                    properties.WriteMessage($"Script: Original Keyword Name (BarcodeManager.Process): {kw["Name"]}");
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            var barcodeScriptProperties = new BarcodeScriptProperties(barCodeMatch.Field.UnityOperationID,
                                properties.Settings.ScanQueueID, barCodeMatch.BarCode, barCodes.Count, startNewMikg, false,
                                properties.CurrentDocTypeID, keywordsForScript, UniqueBarcodeSet, properties.BarcodeFields);
                            try
                            {
                                BarcodeScriptResults results = properties.ExecuteBarcodeScriptMethod(barcodeScriptProperties);
                                // Reported after the script returns and before its results are
                                // applied, so the message appears even when the results change
                                // nothing.
                                tryProgressMessage(Strings.GetString("STR_UC_BARCODEPROCESSINGSCRIPTRUN"), properties.WriteMessage);
                                if (Utility.DateTimeToEpoch(results.NewDocDate) > 0)
                                {
                                    properties.CurrentDocumentDate = results.NewDocDate;
                                }

                                // As in the BarcodeData path, a doc type from a script is applied
                                // only with DocTypeFromScript; applying it also counts an
                                // occurrence for the field.
                                if (docTypeFromScript && results.NewDocTypeID > 0)
                                {
                                    if (CurrentPageOccurrences.ContainsKey(barCodeMatch.Field.ID))
                                    {
                                        CurrentPageOccurrences[barCodeMatch.Field.ID]++;
                                    }
                                    else
                                    {
                                        CurrentPageOccurrences.Add(barCodeMatch.Field.ID, 1);
                                    }

                                    properties.WriteMessage("Document Type Set (BarcodeManager.Process): " + results.NewDocTypeID);
                                    tryProgressMessage(Strings.GetString("STR_UC_DOCTYPESET", results.NewDocTypeID), properties.WriteMessage);
                                    DocTypeSet = true;
                                    properties.CurrentDocTypeID = results.NewDocTypeID;
                                }
                                else if (!docTypeFromScript && results.NewDocTypeID > 0)
                                {
                                    properties.WriteMessage(
                                        $"Document Type {results.NewDocTypeID} from script could not be set (BarcodeManager.Process)");

                                }

                                var preScriptKeywords = properties.CurrentKeywordSet.Clone() as ElementList;

                                var keywordFoundByBarcodeScript = false;
                                if (results.ScriptKeywordRecords != null && results.ScriptKeywordRecords.Count > 0)
                                {
                                    // When the records come back as a different list instance,
                                    // they replace the current set. keywordFoundByBarcodeScript
                                    // then makes ExpandKeywordGroups take values from the script
                                    // rather than from the barcode.
                                    if (results.ScriptKeywordRecords != keywordsForScript)
                                    {
                                        properties.CurrentKeywordSet = results.ScriptKeywordRecords.ToElementList();
                                        keywordFoundByBarcodeScript = true;
                                    }

                                    KeywordsSet = KeywordsSet || results.ScriptKeywordRecords.Any(x => x.ContainsProperty("Value") && !string.IsNullOrEmpty(x["Value"].ToString()));
                                }

                                // Unique keywords from the script join UniqueBarcodeSet directly,
                                // without any split check.
                                if (results.ScriptUniqueKeywords != null && results.ScriptUniqueKeywords.Count > 0)
                                {
                                    CollectionUtils.AddRange(UniqueBarcodeSet, results.ScriptUniqueKeywords);
                                    UniqueBarCodesFound = true;
                                }

                                if (!string.IsNullOrEmpty(results.ResultMessage))
                                {
                                    properties.WriteMessage("Barcode Script Message (BarcodeManager.Process): " + results.ResultMessage);
                                    tryProgressMessage(results.ResultMessage, properties.WriteMessage);
                                }

                                // The last script run on the page decides whether the page is
                                // deleted.
                                DeletePageByScript = results.DeletePage;

                                // New keywords are the records whose ID and Value pair was absent
                                // from the snapshot taken before the script ran.
                                var newkeywordsFromScript = (results.ScriptKeywordRecords ?? new ElementList()).Where(kr =>
                                        !preScriptKeywords.Any(k => MatchingKeywordElement(k, kr)))
                                        .ToList().ToElementList();

                                // Same positional ref binding as the BarcodeData path: after this
                                // call startNewMikg is false, so later scripted fields no longer
                                // get the separator starting list.
                                ExpandKeywordGroups(properties, newkeywordsFromScript, ref containsMixedMIKGKeyword,
                                    ref startNewMikg, ref currentMIKGIDs, barCodeMatch.Field, barCodeMatch.BarCode.Value, barCodeMatch.Field.IsUnique, preScriptKeywords,
                                    keywordFoundByBarcodeScript);
                                // continue skips the occurrence count, and an exception below
                                // skips the expansion too.
                                continue;
                            }
                            catch (Exception exception)
                            {
                                properties.WriteMessage("Caught exception while running barcode script (BarcodeManager.Process): " + exception.Message);
                                continue;
                            }
                        }
                        // On separator pages without keep settings, the first plain keyword, while
                        // startNewMikg is still true, restarts the current set from the original
                        // keywords. Values from before this page are dropped.
                        if (keywordsAreSeparators && startNewMikg &&
                            !properties.Settings.KeepKeywords &&
                            !properties.Settings.KeepCommonKeywords)
                        {
                            properties.CurrentKeywordSet = properties.OriginalKeywordList.Clone() as ElementList;
                        }

                        keywordFoundAfterScript = true;
                        ExpandKeywordGroups(properties, null, ref containsMixedMIKGKeyword, ref startNewMikg,
                            ref currentMIKGIDs, barCodeMatch.Field, barCodeMatch.BarCode.Value, barCodeMatch.Field.IsUnique);
                        if (CurrentPageOccurrences.ContainsKey(barCodeMatch.Field.ID))
                        {
                            CurrentPageOccurrences[barCodeMatch.Field.ID]++;
                        }
                        else
                        {
                            CurrentPageOccurrences.Add(barCodeMatch.Field.ID, 1);
                        }
                    }
                }

                // A page that found a doc type or a separator keyword but set no keywords ends
                // with CurrentKeywordSet null. Otherwise page group instances are appended, and
                // the set and key types are remembered.
                if ((DocTypeFound || (KeywordFound && keywordsAreSeparators)) && !KeywordsSet && !KeywordsUpdatedByScript)
                {
                    properties.CurrentKeywordSet = null;
                }
                else
                {
                    if (CurrentPageMIKGValues.Count > 0)
                    {
                        CollectionUtils.AddRange(properties.CurrentKeywordSet, CurrentPageMIKGValues);
                    }
                    _previousKeywordSet = properties.CurrentKeywordSet;
                    _previousKeywordTypes = properties.DocumentKeywordList;
                }
            }

            // A barcode doc type on the same page clears the reversion flag; otherwise the
            // reverted doc type counts as set.
            if (DocTypeSetByReversion)
            {
                if (DocTypeSet)
                {
                    DocTypeSetByReversion = false;
                }
                else
                {
                    DocTypeSet = true;
                }
            }
        }

        /// <summary>
        /// Returns the script records that carry a Keywords property, in a new list; null input
        /// gives an empty list. ExpandKeywordGroups uses the result as the new
        /// CurrentPageMIKGValues when a script's keywords take over the current set.
        /// </summary>
        private ElementList ExtractMIKGsFromBarcodeScript(ElementList newKeywordsFromScript)
        {
            var MIKGsFromScript = new ElementList();
            if (newKeywordsFromScript == null)
            {
                return MIKGsFromScript;
            }

            foreach (Element keyword in newKeywordsFromScript)
            {
                if (keyword.ContainsProperty("Keywords"))
                {
                    MIKGsFromScript.Add(keyword);
                }
            }
            return MIKGsFromScript;
        }

        /// <summary>
        /// Two keywords match when their IDs convert to the same long and their Values are equal by
        /// object Equals. So ID "5" matches 5, but Value "5" does not match 5. The first element
        /// must have a non-null Value, and both must have an ID that converts.
        /// </summary>
        private bool MatchingKeywordElement(Element first, Element second)
        {
            return
                Convert.ToInt64(first.GetProperty("ID"))
                    .Equals(Convert.ToInt64(second.GetProperty("ID"))) &&
                first.GetProperty("Value").Equals(second.GetProperty("Value"));
        }

        /// <summary>
        /// Looks for keyTypeID at the top level and one level down inside group elements' keywords
        /// lists; a null list returns false. A group element's own ID is never compared.
        /// </summary>
        private bool DoesKeywordListContainSpecifiedKeyType(ElementList preScriptKeywords, long keyTypeID)
        {
            if (preScriptKeywords != null)
            {
                foreach (Element keyword in preScriptKeywords)
                {
                    if (keyword.ContainsProperty("keywords"))
                    {
                        foreach (Element mikgKeyword in (ElementList)keyword["keywords"])
                        {
                            if (Convert.ToInt64(mikgKeyword["ID"]) == keyTypeID)
                            {
                                return true;
                            }
                        }
                    }
                    else if (Convert.ToInt64(keyword["ID"]) == keyTypeID)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Adapts a ScanBarcodeFieldWithValue for the main overload. The value comes from the
        /// field, and the field counts as unique when its BarCodeKeyType is UniqueIdentifier.
        /// preScriptKeywords stays null and barcodeScriptValueUsed stays false.
        /// </summary>
        private void ExpandKeywordGroups(IBarcodeProperties properties, ElementList newKeywordsFromScript,
            ref bool startNewMIKG, ref bool firstKeyword, ref List<long> currentMIKGIDs, ScanBarcodeFieldWithValue field)
        {
            ExpandKeywordGroups(properties, newKeywordsFromScript, ref startNewMIKG, ref firstKeyword, ref currentMIKGIDs,
                field, field?.Value, field != null && field.BarCodeKeyType == BarCodeKeyType.UniqueIdentifier);
        }

        /// <summary>
        /// Applies one field's outcome for each key type involved: first the key types of script
        /// records that have a value, then the field's own key type unless it is 0. For each one it
        /// finds the definition, possibly inside a group, may reset kept values, runs keyset
        /// autofill, and finally adds the barcode value unless autofill or a script already
        /// supplied it. startNewMIKG and currentMIKGIDs control when a new group instance opens.
        /// </summary>
        private void ExpandKeywordGroups(IBarcodeProperties properties, ElementList newKeywordsFromScript,
            ref bool startNewMIKG, ref bool firstKeyword, ref List<long> currentMIKGIDs,
            IBarCodeField field, string value, bool isUnique, ElementList preScriptKeywords = null, bool barcodeScriptValueUsed = false)
        {
            var foundKeyword = false;
            // Only script records with a non-empty Value contribute key types.
            var keywordElementsFromScript = newKeywordsFromScript != null
                ? newKeywordsFromScript.Where(k => !string.IsNullOrEmpty(k.GetProperty("Value")?.ToString())).ToList().ToElementList()
                : new ElementList();

            var keyTypesFromScript = keywordElementsFromScript.Any() ? keywordElementsFromScript.Select(k => Convert.ToInt64(k.GetProperty("ID"))) : new List<long>();
            var keyTypesFromBarcode = field != null ? EnumerableUtils.AsEnumerable(field.KeyTypeID).Where(kt => kt != 0) : new long[0];

            // Script key types are checked before the barcode's own key type, so script-driven
            // resets and autofill run first.
            var keyTypesToCheck = keyTypesFromScript.Concat(keyTypesFromBarcode);

            foreach (var keyTypeID in keyTypesToCheck)
            {
                long primaryKeywordKeyTypeID = 0;
                long groupID = 0;
                long containingMIKGKeyword = 0;
                var additionalAutofillKeywordValues = new Dictionary<Tuple<long, long>, string>();

                // The key type is looked up first among plain keyword types by ID. If it is
                // absent, each group's keywords list is searched, and groupID records the
                // containing group, which later routes the value into FillKeywordGroup.
                var elements = properties.DocumentKeywordList.FindByProperty("ID", keyTypeID.ToString()) as ElementList;
                if (elements == null || elements.Count == 0)
                {
                    // Any exception during the group search is logged and ends the search. If no
                    // match was stored by then, the key type is skipped.
                    try
                    {
                        foreach (Element mikgKeywordClass in properties.DocumentKeywordList)
                        {
                            var classKeywords = mikgKeywordClass.Properties["keywords"] as ElementList;
                            if (classKeywords != null && classKeywords.FindByProperty("ID", keyTypeID.ToString()) != null && ((ICollection)classKeywords.FindByProperty("ID", keyTypeID.ToString())).Count > 0)
                            {
                                groupID = Convert.ToInt64(mikgKeywordClass.Properties["GroupID"].ToString());
                                elements = classKeywords.FindByProperty("ID", keyTypeID.ToString()) as ElementList;
                                break;
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        properties.WriteMessage("Barcode MIKG Error (BarcodeManager.Process): " + exception.Message + Environment.NewLine + exception.StackTrace);
                    }
                }

                if (elements != null && elements.Count > 0)
                {
                    // When the script introduced new keywords, two cases apply. If the key type
                    // was already in the pre-script set, a keep setting and ClearFolderKeywords
                    // are on, and it is not a group member, the new keywords become the whole
                    // current set and group state restarts from the script's groups. Otherwise, on
                    // a separator page with a keep setting and no doc type set or reverted, the
                    // current set is narrowed to the document's key types.
                    if (newKeywordsFromScript != null && newKeywordsFromScript.Any())
                    {
                        if (DoesKeywordListContainSpecifiedKeyType(preScriptKeywords, keyTypeID) &&
                            (properties.Settings.KeepKeywords || properties.Settings.KeepCommonKeywords) &&
                            properties.Settings.ClearFolderKeywords && groupID == 0)
                        {
                            properties.CurrentKeywordSet = newKeywordsFromScript;
                            CurrentDocumentMIKGs = new ElementList();
                            CurrentPageMIKGValues = ExtractMIKGsFromBarcodeScript(newKeywordsFromScript);
                        }
                        else if ((properties.BarcodeProcess.HasProcessType(BarcodeProcessType.KeywordsAreSeparators))
                            && !DocTypeSetByReversion && (properties.Settings.KeepCommonKeywords || properties.Settings.KeepKeywords)
                            && properties.CurrentKeywordSet != null && !DocTypeSet)
                        {
                            properties.CurrentKeywordSet = extractCommonKeywords(properties.CurrentKeywordSet, properties.DocumentKeywordList, properties.PivotYear, properties.WriteMessage);
                            if (properties.Settings.KeepCommonKeywords)
                            {
                                RemoveKeywordsWithDefaultValues(properties.CurrentKeywordSet);
                            }
                        }
                    }
                    else if (properties.Settings.KeepKeywords || properties.Settings.KeepCommonKeywords)
                    {
                        if (properties.Settings.ClearFolderKeywords && properties.CurrentKeywordSet != null && groupID == 0 && properties.CurrentKeywordSet.Any(kwElement => kwElement.GetProperty("ID").Equals(elements[0].Properties["ID"])))
                        {
                            properties.CurrentKeywordSet = new ElementList("keyword");
                            CurrentDocumentMIKGs = new ElementList();
                            CurrentPageMIKGValues = new ElementList();
                        }
                    }

                    // The keyset key type itself maps to properties.KeySetID and queues nothing
                    // here; the fallback below handles it with (KeySetID, 0). A key type with its
                    // own positive KeysetID queues an autofill keyed by (KeysetID, key type). The
                    // queued value is the script's value when scripts supplied it, and the barcode
                    // value otherwise.
                    if (elements[0].Properties["ID"].Equals(properties.KeySetKeyTypeID.ToString()) || elements[0].Properties["ID"].Equals(properties.KeySetKeyTypeID))
                    {
                        primaryKeywordKeyTypeID = properties.KeySetID;
                    }
                    else if (elements[0].Properties["KeysetID"] != null && !string.IsNullOrEmpty(elements[0].Properties["KeysetID"].ToString()) && Convert.ToInt64(elements[0].Properties["KeysetID"].ToString()) > 0)
                    {
                        primaryKeywordKeyTypeID = Convert.ToInt64(elements[0].Properties["KeysetID"].ToString());
                        // do not include the key set keyword here since it
                        // will cause it to be processed twice when running autofill

                        if (barcodeScriptValueUsed)
                        {
                            // Only the first matching script record with this key type is used.
                            // The break after one Add also keeps the dictionary free of duplicate
                            // keys.
                            var matches = keywordElementsFromScript.Where(currentKW =>
                                Convert.ToInt64(currentKW.GetProperty("ID")) == keyTypeID &&
                                currentKW.ContainsProperty("Value"));
                            foreach (Element match in matches)
                            {
                                additionalAutofillKeywordValues.Add(new Tuple<long, long>(primaryKeywordKeyTypeID, keyTypeID), match.GetProperty("Value").ToString());
                                break;
                            }
                        }
                        else
                        {
                            additionalAutofillKeywordValues.Add(new Tuple<long, long>(primaryKeywordKeyTypeID, keyTypeID), value);
                        }
                    }
                }

                // When nothing was queued, the keyset key type itself queues (KeySetID, 0), using
                // the same choice of value source. A KeySetID of 0 or less skips this.
                if (!additionalAutofillKeywordValues.Any() && properties.KeySetID > 0 && properties.KeySetKeyTypeID == keyTypeID)
                {
                    if (barcodeScriptValueUsed)
                    {
                        var matches = keywordElementsFromScript.Where(currentKW =>
                            Convert.ToInt64(currentKW.GetProperty("ID")) == keyTypeID &&
                            currentKW.ContainsProperty("Value"));
                        foreach (Element match in matches)
                        {

                            additionalAutofillKeywordValues.Add(new Tuple<long, long>(properties.KeySetID, 0), match.GetProperty("Value").ToString());
                            break;
                        }
                    }
                    else
                    {
                        additionalAutofillKeywordValues.Add(new Tuple<long, long>(properties.KeySetID, 0), value);
                    }
                }

                var autofillKeywordsToAdd = new ElementList();
                // Each queued value goes through GetAutoFillInformation for its keyset, unless
                // autofill at scan time is prevented or the keyset ID is not positive.
                foreach (KeyValuePair<Tuple<long, long>, string> additionalAutofillKeywordValue in additionalAutofillKeywordValues)
                {
                    if (additionalAutofillKeywordValue.Key.Item1 > 0 && !properties.Settings.PreventAutofillsAtScanTime)
                    {
                        foreach (Element item in properties.GetAutoFillInformation(additionalAutofillKeywordValue.Key.Item1, additionalAutofillKeywordValue.Value))
                        {
                            var keywordCollection = item.GetProperty("KeywordElementCollection") as ElementList;
                            // The first returned item whose PrimaryKeyTypeID differs from the key
                            // type being expanded stops processing of every item after it, not
                            // just that one.
                            if (Convert.ToInt64(item.GetProperty("PrimaryKeyTypeID")) != keyTypeID)
                            {
                                break;
                            }

                            if (keywordCollection != null)
                            {
                                var addedIDMIKGIDs = new List<long>();
                                foreach (Element keyword in keywordCollection)
                                {
                                    ElementList foundKeywordElements = null;
                                    // getElementByID always leaves foundKeywordElements non-null.
                                    // It returns the containing group's ID when the autofilled key
                                    // type sits inside a group.
                                    containingMIKGKeyword = getElementByID(properties.DocumentKeywordList, ref foundKeywordElements, keyword["ID"].ToString());

                                    if (foundKeywordElements.Count > 0)
                                    {
                                        try
                                        {
                                            Element keywordElement = null;
                                            // For group members, the first keyword of each
                                            // distinct group in this autofill item opens a new
                                            // instance. Later ones from the same group join it,
                                            // because startNewMIKG is cleared after each fill. The
                                            // required flag is read from elements[0], the key type
                                            // being expanded, not from the autofilled one.
                                            if (containingMIKGKeyword > 0)
                                            {
                                                keywordElement = GetKeyword(foundKeywordElements[0] as Element, keyword["Value"].ToString(), field, properties.PivotYear, properties.WriteMessage);
                                                if (!addedIDMIKGIDs.Contains(containingMIKGKeyword))
                                                {
                                                    addedIDMIKGIDs.Add(containingMIKGKeyword);
                                                    startNewMIKG = true;
                                                }

                                                var ktRequiredForArchival = bool.Parse(((elements[0] as Element).Properties["requiredForArchival"]).ToString());
                                                FillKeywordGroup(properties, containingMIKGKeyword, keywordElement, startNewMIKG, ktRequiredForArchival);
                                                startNewMIKG = false;
                                            }
                                            else
                                            {
                                                // Plain autofilled keywords are added only when no
                                                // keyword with the same ID and Value is already
                                                // present, so repeated autofills do not duplicate
                                                // values.
                                                keywordElement = GetKeywordElementForCurrentSet(field, keyword, foundKeywordElements[0] as Element, properties.PivotYear, properties.WriteMessage);
                                                if (!properties.CurrentKeywordSet.Any(e => MatchingKeywordElement(keywordElement, e)))
                                                {
                                                    properties.CurrentKeywordSet.Add(keywordElement);
                                                    if (!additionalAutofillKeywordValue.Key.Item2.Equals(Convert.ToInt64(keywordElement.GetProperty("ID"))))
                                                    {
                                                        autofillKeywordsToAdd.Add(keywordElement);
                                                    }
                                                }

                                                if (keyword["Value"] != null)
                                                {
                                                    properties.WriteMessage("Autofill Keyword Added (BarcodeManager.Process): " + keyword["Value"]);
                                                    tryProgressMessage(Strings.GetString("STR_UC_BARCODE_AUTOFILL_KEYWORDADDED", keyword["Value"]), properties.WriteMessage);
                                                }
                                            }

                                            // foundKeyword records that autofill already produced
                                            // this key type, which suppresses the barcode-value
                                            // fallback below.
                                            foundKeyword = foundKeyword || keyTypeID.ToString().Equals(keyword.GetProperty("ID").ToString());
                                            // For a unique field, only the autofilled keyword of
                                            // the field's own key type joins UniqueBarcodeSet.
                                            if (isUnique && Convert.ToInt64(keyword["ID"]) == field.KeyTypeID)
                                            {
                                                UniqueBarcodeSet.Add(keywordElement);
                                                UniqueBarCodesFound = true;
                                            }
                                        }
                                        catch (Exception exception)
                                        {
                                            properties.WriteMessage("Autofill Error (BarcodeManager.Process): " + exception.Message + Environment.NewLine + exception.StackTrace);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Fallback: the barcode value itself is applied when autofill did not produce the
                // key type, the definition was found, a field exists, and the value did not come
                // from a script.
                if (!foundKeyword && elements != null && elements.Any() && field != null && !barcodeScriptValueUsed)
                {
                    var keywordElement = GetKeyword(elements[0] as Element, value, field, properties.PivotYear, properties.WriteMessage);
                    // For group members, when a doc type is set or reverted or keywords act as
                    // separators, the first appearance of a group opens a new instance.
                    // currentMIKGIDs belongs to the caller's loop, so that check spans every field
                    // on the page.
                    if (groupID > 0)
                    {
                        if (DocTypeSet || DocTypeSetByReversion || properties.BarcodeProcess.HasProcessType(BarcodeProcessType.KeywordsAreSeparators))
                        {
                            if (!currentMIKGIDs.Contains(groupID))
                            {
                                currentMIKGIDs.Add(groupID);
                                startNewMIKG = true;
                            }
                        }
                        // bool.Parse accepts only True or False text, ignoring case, and an
                        // exception here is not caught in this method.
                        var ktRequiredForArchival = bool.Parse(((elements[0] as Element).Properties["requiredForArchival"]).ToString());
                        FillKeywordGroup(properties, groupID, keywordElement, startNewMIKG, ktRequiredForArchival);
                        startNewMIKG = false;
                    }
                    else
                    {
                        try
                        {
                            // keywordValue is captured before the name-type overwrite, so the log
                            // check below uses the formatted value. Name types store the value as
                            // it was passed in, before GetKeyword trimmed and formatted it.
                            var keywordValue = keywordElement["Value"];
                            var keyTypeClass = (KeywordDataType)Convert.ToInt64(((elements[0] as Element)["DataType"]).ToString());
                            if (keyTypeClass == KeywordDataType.AlphaNameUppercase || keyTypeClass == KeywordDataType.AlphaNameMixedCase)
                            {
                                keywordElement["Value"] = value;
                            }

                            // GetKeywordElementForCurrentSet re-parses name types and label
                            // matches from the definition and updates the required counts. Unlike
                            // the autofill path, there is no duplicate check, so the same value
                            // read twice is added twice.
                            properties.CurrentKeywordSet.Add(GetKeywordElementForCurrentSet(field, keywordElement, elements[0] as Element, properties.PivotYear, properties.WriteMessage));
                            if (keywordValue != null && !string.IsNullOrEmpty(keywordValue.ToString()))
                            {
                                properties.WriteMessage("Keyword Type Set (BarcodeManager.Process): " + keywordElement["Value"]);
                                if (keywordElement != null)
                                {
                                    var keywordName = keywordElement["Name"].ToString();
                                    tryProgressMessage(Strings.GetString("STR_UC_BARCODE_KEYWORD_SET", keywordName, value), properties.WriteMessage);
                                }
                            }
                        }
                        catch (Exception exception)
                        {
                            properties.WriteMessage("Keyword Error (BarcodeManager.Process): " + exception.Message + Environment.NewLine + exception.StackTrace);
                        }
                    }

                    // The unique set receives the element for group members too, even when
                    // GetKeyword emptied the value.
                    if (isUnique)
                    {
                        UniqueBarcodeSet.Add(keywordElement);
                        UniqueBarCodesFound = true;
                    }
                }

                // KeywordsSet is raised for every key type examined, even when nothing was added.
                KeywordsSet = true;
            }

            // Always cleared on a normal return. Callers pass their startNewMikg here, so it is
            // true only until the first expansion.
            firstKeyword = false;
        }

        /// <summary>
        /// Compares a unique value with those already collected. A different value for the same ID
        /// string sets the split flag and returns; the same value, or a new ID, changes nothing.
        /// For example, with 7=A100 stored, 7=A200 splits and 8=A200 does not. The comparison is
        /// ordinal and case-sensitive, and the flag is never cleared here.
        /// </summary>
        private void SetUniqueDocumentSplit(string id, string value)
        {
            if (UniqueBarcodeSet.Count > 0)
            {
                foreach (Element keyword in UniqueBarcodeSet)
                {
                    if (id.Equals(keyword["ID"].ToString()))
                    {
                        if (!value.Equals(keyword["Value"].ToString()))
                        {
                            SplitDocumentBasedOnUnique = true;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Chooses between the element already built and one rebuilt from the key type definition.
        /// Whichever element is returned, its value also updates the required-for-archival count.
        /// </summary>
        private Element GetKeywordElementForCurrentSet(IBarCodeField field, Element foundKeywordElement, Element keyTypeElement, long pivotYear, Action<string> writeLogMessage)
        {
            var keyTypeClass = (KeywordDataType)Convert.ToInt64(((keyTypeElement as Element)["DataType"]).ToString());
            // && binds tighter than ||, so when a field exists, a label equal to its DataMatch
            // triggers a rebuild through GetKeyword, and so does either alpha-name key type.
            if (field != null && (foundKeywordElement.ContainsProperty("label")
                && foundKeywordElement["label"].ToString() == field.DataMatch || keyTypeClass == KeywordDataType.AlphaNameMixedCase || keyTypeClass == KeywordDataType.AlphaNameUppercase))
            {
                var element = GetKeyword(keyTypeElement, foundKeywordElement["Value"].ToString(), field, pivotYear, writeLogMessage);
                if (element != null && element["Value"] != null)
                {
                    UpdateRequiredKeywordCounts(keyTypeElement, element["Value"].ToString());
                }

                return element;
            }

            UpdateRequiredKeywordCounts(keyTypeElement, foundKeywordElement["Value"].ToString());
            return foundKeywordElement;
        }

        /// <summary>
        /// Reads requiredForArchival and ID from the definition as text. Both must parse, or this
        /// throws.
        /// </summary>
        private void UpdateRequiredKeywordCounts(Element keyTypeElement, string keywordValue)
        {
            UpdateRequiredKeywordCounts(bool.Parse(((keyTypeElement as Element).Properties["requiredForArchival"]).ToString()), long.Parse(((keyTypeElement as Element).Properties["ID"]).ToString()), keywordValue);
        }

        /// <summary>
        /// Example: two non-empty values for required key type 9 leave RequiredKeywordIDs[9] at 2.
        /// Empty values and key types that are not required are ignored.
        /// </summary>
        private void UpdateRequiredKeywordCounts(bool ktRequiredForArchival, long ktID, string keywordValue)
        {
            if (ktRequiredForArchival && !string.IsNullOrEmpty(keywordValue))
            {
                RequiredKeywordSet = true;
                if (RequiredKeywordIDs.ContainsKey(ktID))
                {
                    RequiredKeywordIDs[ktID]++;
                }
                else
                {
                    RequiredKeywordIDs.Add(ktID, 1);
                }
            }
        }

        /// <summary>
        /// Places a grouped keyword into the page's group instances after counting it as a required
        /// keyword. With no instance of the group yet, it opens one; otherwise only the latest
        /// instance is considered. For example, if group 3's latest instance holds key type 10,
        /// another 10 opens a new instance while 11 joins the existing one.
        /// </summary>
        private void FillKeywordGroup(IBarcodeProperties properties, long groupID, Element completeElement,
            bool startNewMikg, bool ktRequiredForArchival)
        {
            UpdateRequiredKeywordCounts(ktRequiredForArchival, long.Parse(completeElement["ID"].ToString()), completeElement["Value"].ToString());
            var keywordsForMikg = CurrentPageMIKGValues.FindByProperty("GroupID", groupID.ToString()) as ElementList;
            // FindByProperty may return null as well as an empty list. Either one opens a new
            // instance.
            if (keywordsForMikg == null || keywordsForMikg.Count == 0)
            {
                AddMIKGGroup(groupID, completeElement, properties.WriteMessage);
                return;
            }

            // The last instance in the found list is the one being filled, so earlier instances of
            // the same group stay closed. If that instance has no keywords list, the keyword is
            // dropped and no new instance opens.
            var keywordList = ((keywordsForMikg as ElementList)[((keywordsForMikg as ElementList).Count) - 1] as Element)["keywords"] as ElementList;
            if (keywordList != null)
            {
                var keywordForInMikgAlready = false;
                foreach (Element mikgKeyword in keywordList)
                {
                    if (mikgKeyword["ID"].ToString() == completeElement["ID"].ToString())
                    {
                        keywordForInMikgAlready = true;
                        break;
                    }
                }

                // The keyword joins the latest instance only when its key type is not already
                // there and no new instance was requested. Otherwise a new instance opens.
                if (!keywordForInMikgAlready && !startNewMikg)
                {
                    keywordList.Add(completeElement);
                    if (completeElement.ContainsProperty("Value") && completeElement["Value"] != null)
                    {
                        properties.WriteMessage("Adding Keyword to MIKG (BarcodeManager.Process): " + completeElement["Value"]);
                        tryProgressMessage(Strings.GetString("STR_UC_ADDMIKGKEYWORD", completeElement["Value"]), properties.WriteMessage);
                    }

                    return;
                }

                AddMIKGGroup(groupID, completeElement, properties.WriteMessage);
            }
        }

        /// <summary>
        /// Opens a group instance holding just this keyword and appends it to
        /// CurrentPageMIKGValues. Appending keeps instances in order, which FillKeywordGroup relies
        /// on when it fills the last one.
        /// </summary>
        private void AddMIKGGroup(long groupID, Element completeElement, Action<string> writeLogMessage)
        {
            writeLogMessage("Starting MIKG Group with Barcode Value (BarcodeManager.AddMIKGGroup): " + completeElement["Value"]);
            tryProgressMessage(Strings.GetString("STR_UC_BARCODE_MIKG_START", completeElement["Value"]), writeLogMessage);

            var keywords = new ElementList("keyword");
            keywords.Add(completeElement);

            var element = new Element();
            element.Properties.Add("Connector", 0);
            element.Properties.Add("ID", 0);
            element.Properties.Add("GroupID", groupID);
            element.Properties.Add("keywords", keywords);

            CurrentPageMIKGValues.Add(element);
        }


        /// <summary>
        /// Searches docList for a key type ID, descending into group elements' keywords lists, and
        /// stores a one-element list in elements on a match. It returns the GroupID of the group
        /// containing the match, or 0 for a top-level match. With no match, elements ends empty and
        /// the result is the GroupID of the last group visited, or 0, so callers must check
        /// elements first.
        /// </summary>
        private long getElementByID(ElementList docList, ref ElementList elements, string id)
        {
            long containingMIKGKeyword = 0;
            foreach (Element doc in docList)
            {
                if (doc.ContainsProperty("GroupID"))
                {
                    long.TryParse(doc.GetProperty("GroupID").ToString(), out containingMIKGKeyword);

                    // The recursive call's return value is ignored; only its effect on elements is
                    // used.
                    getElementByID(doc.GetProperty("keywords") as ElementList, ref elements, id);
                    if (elements != null && elements.Count > 0)
                    {
                        break;
                    }
                }
                else if (doc.ContainsProperty("ID") && doc.GetProperty("ID").ToString() == id)
                {
                    elements = new ElementList();
                    elements.Add(doc as Element);
                    containingMIKGKeyword = 0;
                    break;
                }
            }

            if (elements == null)
            {
                elements = new ElementList();
            }

            return containingMIKGKeyword;
        }

        /// <summary>
        /// Keeps the values in elementList whose key type ID also appears in docKeywordList,
        /// rebuilding each through GetKeyword from the doc-list definition without formatting. A
        /// null elementList gives an empty list. For example, {4:Smith, 8:X} against a list that
        /// defines only 4 gives {4:Smith}. As a side effect, group entries are copied into
        /// CurrentPageMIKGValues.
        /// </summary>
        private ElementList extractCommonKeywords(ElementList elementList, ElementList docKeywordList, long pivotYear,
            Action<string> writeLogMessage)
        {
            // The same instance on both sides skips both the filter and the GetKeyword rebuild.
            if (elementList != null && elementList == docKeywordList)
            {
                return elementList.Clone() as ElementList;
            }

            writeLogMessage("Extracting Common Keywords (BarcodeManager.extractCommonKeywords)...");
            var foundkeywords = new ElementList("keyword");
            foreach (Element kw1 in elementList ?? Enumerable.Empty<Element>())
            {
                var kwID1 = 0L;
                if (kw1.ContainsProperty("ID") && long.TryParse(kw1.GetProperty("ID").ToString(), out kwID1))
                {
                    foreach (Element kw2 in docKeywordList ?? Enumerable.Empty<Element>())
                    {
                        var kwID2 = 0L;
                        // A kw1 without a Value is never matched by ID, so it is dropped. kw1
                        // values are trimmed and parsed again by GetKeyword.
                        if (kw2.ContainsProperty("ID") && long.TryParse(kw2.GetProperty("ID").ToString(), out kwID2) && (kwID1 == kwID2)
                            && kw1.GetProperty("Value") != null)
                        {
                            foundkeywords.Add(GetKeyword(kw2, kw1.GetProperty("Value").ToString(),
                                null, pivotYear, writeLogMessage, false));
                            break;
                        }

                        // A kw1 group entry is appended once for each doc-list entry with the same
                        // GroupID met before an ID match ends the inner loop, so it can be
                        // appended more than once.
                        if (kw2.ContainsProperty("GroupID") && kw1.ContainsProperty("GroupID") && Convert.ToInt64(kw2.GetProperty("GroupID")) == Convert.ToInt64(kw1.GetProperty("GroupID")))
                        {
                            CurrentPageMIKGValues.Add(kw1);
                        }
                    }
                }
            }
            return foundkeywords;
        }

        /// <summary>
        /// Raises ProgressMessage and logs, rather than rethrows, any exception from a handler, so
        /// a failing progress display does not stop barcode processing. isWarning is passed through
        /// to the event args.
        /// </summary>
        private void tryProgressMessage(string message, Action<string> writeLogMessage, bool isWarning = false)
        {
            try
            {
                ProgressMessage?.Invoke(this, new BarCodeMessageEventArgs(message, isWarning));
            }
            catch (Exception exception)
            {
                writeLogMessage("Could not update progress window (BarcodeManager.tryLogMessage): " + exception.Message + Environment.NewLine + exception.StackTrace);
            }
        }

        /// <summary>
        /// Clears only the per-page outcome flags and the required counts. BarcodeCount,
        /// PageLimitReached, ProcessingSecondaryBatchPage, UniqueBarcodeSet, the occurrence counts,
        /// the page group values and the remembered keyword set all keep their values.
        /// </summary>
        public void ResetCurrentFlags()
        {
            DocTypeSet = false;
            KeywordsSet = false;
            KeywordFound = false;
            DocTypeFound = false;
            DeletePageByScript = false;
            RequiredKeywordSet = false;
            SplitDocumentBasedOnUnique = false;
            RequiredKeywordIDs = new Dictionary<long, int>();
            DocTypeSetByReversion = false;
        }

        /// <summary>
        /// Forgets the remembered keyword set, so a later doc type change cannot carry keywords
        /// over until another keyword pass stores a new one.
        /// </summary>
        public void ClearPreviousKeywordSet()
        {
            _previousKeywordSet = null;
        }

        /// <summary>
        /// Builds a fresh keyword element from a key type definition and a raw value. It copies
        /// Name, ID and requiredForArchival, checks the value against the mask when the key type is
        /// masked, then formats it by data type. Any rejection leaves an empty Value and raises a
        /// warning naming the original text. The definition must carry FullFieldRequired, plus
        /// Masked and DataLength whenever it has a DataType and the value is non-empty.
        /// </summary>
        private Element GetKeyword(Element element, string value, IBarCodeField field,
            long pivotYear, Action<string> writeLogMessage, bool format = true)
        {
            var keyword = new Element("keyword");
            keyword["Name"] = element.GetProperty("Name");
            keyword["ID"] = Convert.ToInt64(element.GetProperty("ID"));
            keyword["requiredForArchival"] = element.GetProperty("requiredForArchival");

            // Trimmed once here. originalBarcodeValue holds this trimmed text and is used both by
            // ParseValue and in the warning.
            value = value.Trim();
            var originalBarcodeValue = value;
            var fullLength = bool.Parse(element["FullFieldRequired"].ToString());
            var maskedString = new MaskedString();

            if (element.ContainsProperty("DataType"))
            {
                if (StringUtils.IsNotNullOrEmpty(value))
                {
                    var keyDataType = (KeywordDataType)Convert.ToInt64(element["DataType"]);
                    // A masked value is tried first in formatted form, then in stripped form;
                    // either success yields the formatted string. A value matching neither form is
                    // cleared without a mask warning and then goes through ParseValue like any
                    // other value.
                    if (bool.Parse(element["Masked"].ToString()))
                    {
                        maskedString.TrySetMask(element["Mask"].ToString(), element["Static"].ToString());
                        maskedString.FullFieldEntry = fullLength;
                        if (maskedString.ValidateString(value, MaskedString.Format.Formatted))
                        {
                            if (!maskedString.TrySetValue(value, MaskedString.Format.Formatted))
                            {
                                tryProgressMessage(Strings.GetString("STR_UC_BC_MASK_INVALID", element["Name"]), writeLogMessage);
                                value = string.Empty;
                            }
                            else
                            {
                                value = maskedString.GetString(MaskedString.Format.Formatted);
                            }
                        }
                        else if (maskedString.ValidateString(value, MaskedString.Format.Stripped))
                        {
                            if (!maskedString.TrySetValue(value, MaskedString.Format.Stripped))
                            {
                                tryProgressMessage(Strings.GetString("STR_UC_BC_MASK_INVALID", element["Name"]), writeLogMessage);
                                value = string.Empty;
                            }
                            else
                            {
                                value = maskedString.GetString(MaskedString.Format.Formatted);
                            }
                        }
                        else
                        {
                            value = string.Empty;
                        }
                    }

                    try
                    {
                        var dataLength = Convert.ToInt32(element["DataLength"]);
                        // Formatting depends on the key type's data type, the field, the data
                        // length, the pivot year, self-configuration and whether formatting was
                        // requested. extractCommonKeywords passes false for the last.
                        value = KeywordBarCodeUtility.ParseValue(value, originalBarcodeValue, keyDataType, field, dataLength, pivotYear, _selfConfigured, format);

                        if (!string.IsNullOrEmpty(maskedString.Mask))
                        {
                            // With FullFieldRequired, a formatted value whose length differs from
                            // the mask's is rejected. For example, a 10-character mask and the
                            // value 12345 give an empty Value.
                            if (fullLength && !string.IsNullOrEmpty(value) && maskedString.Mask.Length != value.Length)
                            {
                                value = string.Empty;
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        value = string.Empty;
                        writeLogMessage("Format Error: " + string.Format("{0}{1}{2}", exception.Message, Environment.NewLine, exception.StackTrace));
                    }

                    // The warning fires only when a non-empty input ended up empty, whether from
                    // the mask, the length rule or a formatting exception.
                    if (string.IsNullOrEmpty(value) && !string.IsNullOrEmpty(originalBarcodeValue))
                    {
                        tryProgressMessage(Strings.GetString("STR_UC_VALUE_NOT_APPLIED", keyword["Name"], originalBarcodeValue), writeLogMessage, true);
                    }
                }

                // Value is set only when the definition has a DataType, and an empty input stays
                // empty without parsing. Callers that index Value depend on DataType being
                // present.
                keyword["Value"] = value ?? string.Empty;
            }

            keyword["CurrencyFormat"] = element.GetProperty("CurrencyFormatID");
            keyword["Operator"] = Convert.ToInt64(0);
            keyword["Connector"] = Convert.ToInt64(0);
            return keyword;
        }

        /// <summary>
        /// Returns true when each character parses on its own as a long, so a sign or a space fails
        /// because it holds no digit. An empty string passes.
        /// </summary>
        private static bool ValidateNumeric(string input)
        {
            var chars = input.ToCharArray();

            foreach (var t in chars)
            {
                long id = -1;
                if (!long.TryParse(t.ToString(), out id))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Rewrites two-character escape pairs in a decoded value, scanning left to right; a lone
        /// final character ends the scan. Each rewrite replaces the pair with one character and
        /// steps past it. An unrecognized pair steps forward one, so its second character is
        /// examined as a possible escape start.
        /// </summary>
        private static string ConvertBarcodeResult(string result)
        {
            if (result.Length == 0)
            {
                return result;
            }

            var i = 0;
            while (i < result.Length)
            {
                var c1 = result[i];
                // A trailing escape character with nothing after it is returned unchanged.
                if (i + 1 == result.Length)
                {
                    return result;
                }

                var c2 = result[i + 1];
                switch (c1)
                {
                    case '$':
                        {
                            // $H or $h collapses to a plain H. Any other pair after $ is kept as
                            // it is.
                            if (c2 == 'H' || c2 == 'h')
                            {
                                result = result.Substring(0, i) + "H" + result.Substring(i + 2);
                                i++;
                            }
                            else
                            {
                                i++;
                            }
                            break;
                        }
                    case '%':
                        {
                            char? c = null;
                            switch (c2)
                            {
                                case 'F':
                                case 'G':
                                case 'H':
                                case 'I':
                                case 'J':
                                    // Offsets are applied to the letter's code: %F (70) becomes
                                    // 59, ';'; %K (75) becomes 91, '['; %P (80) becomes 123, '{'.
                                    // %V and %W map directly to @ and `. Pairs such as %A or %T
                                    // stay as they are.
                                    c = (char)(c2 - 11);
                                    break;
                                case 'K':
                                case 'L':
                                case 'M':
                                case 'N':
                                case 'O':
                                    c = (char)(c2 + 16);
                                    break;
                                case 'P':
                                case 'Q':
                                case 'R':
                                case 'S':
                                    c = (char)(c2 + 43);
                                    break;
                                case 'V':
                                    c = '@';
                                    break;
                                case 'W':
                                    c = '`';
                                    break;
                            }

                            if (c != null)
                            {
                                result = result.Substring(0, i) + c.ToString() + result.Substring(i + 2);
                            }
                            i++;
                            break;
                        }
                    case '/':
                        {
                            switch (c2)
                            {
                                case 'A':
                                case 'B':
                                case 'C':
                                case 'D':
                                case 'E':
                                case 'F':
                                case 'G':
                                case 'H':
                                case 'I':
                                case 'J':
                                case 'K':
                                case 'L':
                                case 'O':
                                case 'Z':
                                    // Subtracting 32 maps /A (65) to 33, '!', and /Z (90) to 58,
                                    // ':'. The letters M, N and P to Y are left as pairs.
                                    result = result.Substring(0, i) + ((char)(c2 - 32)).ToString() + result.Substring(i + 2);
                                    i++;
                                    break;
                                default:
                                    i++;
                                    break;
                            }
                            break;
                        }
                    case '+':
                        {
                            // + followed by an uppercase A to Z becomes that letter in lower case;
                            // for example, +A becomes a. The range test compares character codes.
                            var charConversion = OnBaseUtility.ConvertToInt32(c2);
                            if (charConversion >= OnBaseUtility.ConvertToInt32('A') &&
                                charConversion <= OnBaseUtility.ConvertToInt32('Z'))
                            {
                                var resultCharList = new List<char>();
                                foreach (var chr in result.ToCharArray())
                                {
                                    resultCharList.Add(chr);
                                }
                                resultCharList.RemoveAt(i + 1);
                                resultCharList.RemoveAt(i);
                                resultCharList.Insert(i, c2.ToString().ToLower()[0]);
                                result = new string(resultCharList.ToArray());
                            }
                            i++;
                            break;
                        }
                    default:
                        {
                            i++;
                            break;
                        }
                }
            }

            return result;
        }

        /// <summary>
        /// Each PatchCodeType accepts a four-character form and a single-digit form. Matching is
        /// exact, so any other text, including the same text with surrounding spaces, gives
        /// Undefined.
        /// </summary>
        private static PatchCodeType ParsePegasusPatchCode(string value)
        {
            switch (value)
            {
                case "1100":
                case "1":
                    return PatchCodeType.F;

                case "1001":
                case "2":
                    return PatchCodeType.D;

                case "1010":
                case "3":
                    return PatchCodeType.E;

                case "0110":
                case "4":
                    return PatchCodeType.P;

                case "0011":
                case "5":
                    return PatchCodeType.Q;

                case "0101":
                case "6":
                    return PatchCodeType.R;
            }

            return PatchCodeType.Undefined;
        }

        /// <summary>
        /// Removes from the list, in place, every keyword whose Value text equals the non-empty
        /// DefaultValue of its key type in _previousKeywordTypes. With no remembered types, nothing
        /// is removed. Each ID must appear only once in _previousKeywordTypes, because a repeated
        /// ID makes the dictionary Add throw.
        /// </summary>
        private void RemoveKeywordsWithDefaultValues(ElementList tempKeywordList)
        {
            var idToDefaultValues = new Dictionary<long, string>();
            foreach (Element possibleSet in _previousKeywordTypes ?? Enumerable.Empty<Element>())
            {
                if (possibleSet.ContainsProperty("DefaultValue") && !string.IsNullOrEmpty(possibleSet.GetProperty("DefaultValue").ToString()))
                {
                    var currentId = -1L;
                    if (long.TryParse(possibleSet.GetProperty("ID").ToString(), out currentId))
                    {
                        idToDefaultValues.Add(currentId, possibleSet.GetProperty("DefaultValue").ToString());
                    }
                }
            }

            if (idToDefaultValues.Count > 0)
            {
                var forRemoval = new List<int>();
                // Indices are gathered from the end, so forRemoval is in descending order and each
                // RemoveAt leaves the lower indices still pending valid; for example, [5, 2]
                // removes 5 and then 2.
                for (int i = tempKeywordList.Count - 1; i >= 0; i--)
                {
                    var idParsedSuccessfully = -1L;
                    if (long.TryParse(tempKeywordList[i].Properties["ID"].ToString(), out idParsedSuccessfully) &&
                        idToDefaultValues.ContainsKey(idParsedSuccessfully) && idToDefaultValues[idParsedSuccessfully] == tempKeywordList[i].Properties["Value"].ToString())
                    {
                        forRemoval.Add(i);
                    }
                }

                foreach (var indexToRemove in forRemoval)
                {
                    tempKeywordList.RemoveAt(indexToRemove);
                }
            }

        }

        /// <summary>
        /// Returns the first field, taking barcodes in order and then fields in order for each
        /// barcode, whose zone contains the barcode and whose DataMatch equals the converted value,
        /// ignoring case and surrounding spaces. Returns null when none does.
        /// </summary>
        private static IScanBarcodeField GetFirstScanBarcodeFieldFoundWithDataMatch(IEnumerable<BarcodeData> barcodeData,
            List<IBarCodeField> barcodeFields, float xRes, float yRes)
        {
            foreach (var barcodeDataResult in barcodeData)
            {
                var id1 = barcodeDataResult.BarcodeValue;
                var resultString = ConvertBarcodeResult(id1);
                foreach (IScanBarcodeField field in barcodeFields)
                {
                    var surePositionConversionValue = 100.0f;
                    var surePositionTopX = field.TopX;
                    var surePositionTopY = field.TopY;
                    var surePositionWidth = field.DeltaX;
                    var surePositionHeight = field.DeltaY;

                    // Zone values are divided by 100 and scaled by the resolution argument. TopX
                    // 50, DeltaX 10 and xRes 300 give a center of 150 and an open window from 120
                    // to 180, because the full width is applied on each side. Y works the same way
                    // with TopY, DeltaY and yRes.
                    var xPositionPercent = surePositionTopX / surePositionConversionValue;
                    var imageBarcodeLocationX = xRes * xPositionPercent;
                    var xPositionMinPixels = imageBarcodeLocationX - (surePositionWidth / surePositionConversionValue) * xRes;
                    var xPositionMaxPixels = imageBarcodeLocationX + (surePositionWidth / surePositionConversionValue) * xRes;

                    var yPositionPercent = surePositionTopY / surePositionConversionValue;
                    var imageBarcodeLocationY = yRes * yPositionPercent;
                    var yPositionMinPixels = imageBarcodeLocationY - (surePositionHeight / surePositionConversionValue) * yRes;
                    var yPositionMaxPixels = imageBarcodeLocationY + (surePositionHeight / surePositionConversionValue) * yRes;

                    // The bounds are strict, so a barcode exactly on an edge, such as X = 120 in
                    // the example above, is outside the zone.
                    if (barcodeDataResult.XPosition > xPositionMinPixels &&
                        barcodeDataResult.XPosition < xPositionMaxPixels &&
                        barcodeDataResult.YPosition > yPositionMinPixels &&
                        barcodeDataResult.YPosition < yPositionMaxPixels &&
                        string.Equals(field.DataMatch.Trim(), resultString.Trim(), StringComparison.InvariantCultureIgnoreCase))
                    {
                        return field;
                    }
                }
            }

            return null;
        }
        /// <summary>
        /// Uses the same zone test as the DataMatch variant but does not compare values, so the
        /// first barcode lying in any listed zone selects that field.
        /// </summary>
        private static IScanBarcodeField GetFirstScanBarcodeFieldFound(IEnumerable<BarcodeData> barcodeData,
            List<IBarCodeField> barcodeFields, float xRes, float yRes)
        {
            foreach (var barcodeDataResult in barcodeData)
            {
                var id1 = barcodeDataResult.BarcodeValue;
                ConvertBarcodeResult(id1);
                foreach (IScanBarcodeField field in barcodeFields)
                {
                    var surePositionConversionValue = 100.0f;
                    var surePositionTopX = field.TopX;
                    var surePositionTopY = field.TopY;
                    var surePositionWidth = field.DeltaX;
                    var surePositionHeight = field.DeltaY;

                    var xPositionPercent = surePositionTopX / surePositionConversionValue;
                    var imageBarcodeLocationX = xRes * xPositionPercent;
                    var xPositionMinPixels = imageBarcodeLocationX - (surePositionWidth / surePositionConversionValue) * xRes;
                    var xPositionMaxPixels = imageBarcodeLocationX + (surePositionWidth / surePositionConversionValue) * xRes;

                    var yPositionPercent = surePositionTopY / surePositionConversionValue;
                    var imageBarcodeLocationY = yRes * yPositionPercent;
                    var yPositionMinPixels = imageBarcodeLocationY - (surePositionHeight / surePositionConversionValue) * yRes;
                    var yPositionMaxPixels = imageBarcodeLocationY + (surePositionHeight / surePositionConversionValue) * yRes;

                    if (barcodeDataResult.XPosition > xPositionMinPixels &&
                        barcodeDataResult.XPosition < xPositionMaxPixels &&
                        barcodeDataResult.YPosition > yPositionMinPixels &&
                        barcodeDataResult.YPosition < yPositionMaxPixels)
                    {
                        return field;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Collects every barcode and field pair whose zone contains the barcode, so one barcode
        /// can yield several fields and one field several values. Each entry carries the converted
        /// value, type name, position and size.
        /// </summary>
        private static List<ScanBarcodeFieldWithValue> GetAllScanBarcodeFieldsFound(IEnumerable<BarcodeData> barcodeData,
            List<IBarCodeField> barcodeFields, float xRes, float yRes)
        {
            var result = new List<ScanBarcodeFieldWithValue>();

            foreach (var barcodeDataResult in barcodeData)
            {
                var id1 = barcodeDataResult.BarcodeValue;
                var resultString = ConvertBarcodeResult(id1);
                foreach (IScanBarcodeField field in barcodeFields)
                {
                    var surePositionConversionValue = 100.0f;
                    var surePositionTopX = field.TopX;
                    var surePositionTopY = field.TopY;
                    var surePositionWidth = field.DeltaX;
                    var surePositionHeight = field.DeltaY;

                    var xPositionPercent = surePositionTopX / surePositionConversionValue;
                    var imageBarcodeLocationX = xRes * xPositionPercent;
                    var xPositionMinPixels = imageBarcodeLocationX - (surePositionWidth / surePositionConversionValue) * xRes;
                    var xPositionMaxPixels = imageBarcodeLocationX + (surePositionWidth / surePositionConversionValue) * xRes;

                    var yPositionPercent = surePositionTopY / surePositionConversionValue;
                    var imageBarcodeLocationY = yRes * yPositionPercent;
                    var yPositionMinPixels = imageBarcodeLocationY - (surePositionHeight / surePositionConversionValue) * yRes;
                    var yPositionMaxPixels = imageBarcodeLocationY + (surePositionHeight / surePositionConversionValue) * yRes;

                    if (barcodeDataResult.XPosition > xPositionMinPixels &&
                        barcodeDataResult.XPosition < xPositionMaxPixels &&
                        barcodeDataResult.YPosition > yPositionMinPixels &&
                        barcodeDataResult.YPosition < yPositionMaxPixels)
                    {
                        var fieldWithValue = new ScanBarcodeFieldWithValue(field, resultString, barcodeDataResult.BarcodeTypeName, barcodeDataResult.XPosition, barcodeDataResult.YPosition, barcodeDataResult.Height, barcodeDataResult.Width);
                        result.Add(fieldWithValue);
                    }
                }
            }

            // An empty result is returned as null; the BarcodeData Process overload tests for
            // null, not for an empty list.
            if (result.Count > 0)
            {
                return result;
            }

            return null;
        }
    }
}
