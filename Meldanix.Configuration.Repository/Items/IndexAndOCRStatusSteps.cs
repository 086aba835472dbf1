/*
 * Exposes the configuration of an indexing status step, and of an OCR status step, as boolean
 * properties that a settings screen can bind to. Each property stands for one StatusActions code:
 * the getter reports whether that code is in Settings.ActionSettings, and the setter hands the
 * current value, the requested value, an action that adds or removes the code through
 * StatusStep.SetSetting, and the property's name to SetDataObjectProperty. Some setters also
 * cascade. Clearing a parent option clears its dependent options, and turning on double-blind or
 * reindex forces a required stop and clears forced document-type selection. A few read-only
 * properties are derived from other flags, from the scan process or from product licensing rather
 * than from ActionSettings. Both classes wrap an existing StatusStep and register themselves on it
 * as its SpecificStep.
 */
using System;
using System.Linq;
using Meldanix.Configuration.Properties;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Types;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Index-specific view of a status step. All its flags live in the Settings.ActionSettings
    /// collection it inherits, so several wrappers over the same settings see each other's changes.
    /// The only value kept elsewhere is the pre-index document type, which goes to
    /// Settings.MiscSettings.
    /// </summary>
    internal class IndexStatusStep : StatusStep
    {

        /// <summary>
        /// The base constructor receives the wrapped step first, and only then does the wrapped
        /// step get a back-reference to this object. Code holding only the generic StatusStep can
        /// reach the index-specific properties through SpecificStep.
        /// </summary>
        public IndexStatusStep(StatusStep baseStep)
            : base(baseStep)
        {
            // Assigning this inside the constructor replaces any SpecificStep the wrapped step
            // already had, so the newest wrapper built over a step is the one it points to.
            baseStep.SpecificStep = this;
        }

        #region Required Stop

        /// <summary>
        /// Adds to the base rule: the required-stop option is offered only when neither
        /// double-blind nor reindex is set. For example, with the base returning true and reindex
        /// on, the result is false. The reindex and double-blind setters also force
        /// IsRequiredStopSet to true, so in that case the stop is both on and locked.
        /// </summary>
        public override bool IsRequiredStopEnabled
        {
            get
            {
                return base.IsRequiredStopEnabled &&
                      (!IsDoubleBlindSet &&
                       !IsReindexSet);
            }
        }

        #endregion

        #region Integrated Keyword Settings

        /// <summary>
        /// Typical flag property. Reading it is a membership test of the code, cast to long, in
        /// ActionSettings. Writing passes the old and new values and a lambda that toggles that
        /// code. The string argument is the property name used for change notification, so it has
        /// to match the property's name exactly.
        /// </summary>
        public bool IsKeepKeywordsSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.KeepKeywords);
            set => SetDataObjectProperty(IsKeepKeywordsSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.KeepKeywords),
                "IsKeepKeywordsSet");
        }

        public bool IsKeepKeywordsOnDocTypeChangeSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.KeepKeywordsOnDocTypeChange);
            set => SetDataObjectProperty(IsKeepKeywordsOnDocTypeChangeSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.KeepKeywordsOnDocTypeChange),
                "IsKeepKeywordsOnDocTypeChangeSet");
        }

        /// <summary>
        /// First link of a three-level chain: keep common keywords, then keep them pre-index, then
        /// replace them pre-index. Turning a level off also turns off the level below it.
        /// </summary>
        public bool IsKeepCommonKeywordsSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.KeepCommonKeywords);
            set => SetDataObjectProperty(IsKeepCommonKeywordsSet,
                value,
                v =>
                {
                    // The code is updated first, and only then are the dependants cleared, so the
                    // parent flag is already off when the child setters run.
                    StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.KeepCommonKeywords);
                    if (!v)
                    {
                        // Going through the property setter, rather than SetSetting directly, runs
                        // the child's own cascade as well. For example, clearing keep common
                        // keywords clears pre-index, and that in turn clears replace, leaving all
                        // three codes out of ActionSettings.
                        IsKeepCommonKeywordsPreIndexSet = false;
                    }
                },
                "IsKeepCommonKeywordsSet");
        }

        /// <summary>
        /// Middle level of the common-keyword chain. Setting it to true does not turn on its
        /// parent, so this code can be present while keep common keywords is absent.
        /// </summary>
        public bool IsKeepCommonKeywordsPreIndexSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.KeepCommonKeywordsPreIndex);
            set => SetDataObjectProperty(IsKeepCommonKeywordsPreIndexSet,
                value,
                v =>
                {
                    StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.KeepCommonKeywordsPreIndex);
                    if (!v)
                    {
                        // Clearing pre-index keep also clears the replace option that depends on
                        // it.
                        IsReplaceCommonKeywordsPreIndexSet = false;
                    }
                },
                "IsKeepCommonKeywordsPreIndexSet");
        }

        /// <summary>
        /// Bottom of the common-keyword chain. It has no dependants and does not check that the two
        /// options above it are set.
        /// </summary>
        public bool IsReplaceCommonKeywordsPreIndexSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.ReplaceCommonKeywordsPreIndex);
            set => SetDataObjectProperty(IsReplaceCommonKeywordsPreIndexSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.ReplaceCommonKeywordsPreIndex),
                "IsReplaceCommonKeywordsPreIndexSet");
        }

        #endregion

        #region App Enabler Keyword Settings

        /// <summary>
        /// The App Enabler group is made of independent flags. None of these setters touches
        /// another property, and none of their getters checks licensing.
        /// </summary>
        public bool IsAEClearKeywordsSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.AEClearKeywords);
            set => SetDataObjectProperty(IsAEClearKeywordsSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.AEClearKeywords),
                "IsAEClearKeywordsSet");
        }

        public bool IsAEReplaceKeywordsSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.AEReplaceKeywords);
            set => SetDataObjectProperty(IsAEReplaceKeywordsSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.AEReplaceKeywords),
                "IsAEReplaceKeywordsSet");
        }

        public bool IsAEAutoIndexSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.AEAutoIndex);
            set => SetDataObjectProperty(IsAEAutoIndexSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.AEAutoIndex),
                "IsAEAutoIndexSet");
        }

        public bool IsAEResolveDocumentTypeSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.AEResolveDocumentType);
            set => SetDataObjectProperty(IsAEResolveDocumentTypeSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.AEResolveDocumentType),
                "IsAEResolveDocumentTypeSet");
        }

        /// <summary>
        /// The property name does not follow the code it tests: the code is AENoAutofill. Any
        /// rename has to keep the notification string in step with the property name.
        /// </summary>
        public bool IsAppEnablerNoAutofillSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.AENoAutofill);
            set => SetDataObjectProperty(IsAppEnablerNoAutofillSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.AENoAutofill),
                "IsAppEnablerNoAutofillSet");
        }

        #endregion

        #region Force Prompt Settings

        /// <summary>
        /// Force-prompt options are two independent flags with no cascade.
        /// </summary>
        public bool IsCheckPreviousRevisionSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.CheckPreviousRevision);
            set => SetDataObjectProperty(IsCheckPreviousRevisionSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.CheckPreviousRevision),
                "IsCheckPreviousRevisionSet");
        }

        public bool IsForcePromptSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.ForcePrompt);
            set => SetDataObjectProperty(IsForcePromptSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.ForcePrompt),
                "IsForcePromptSet");
        }

        #endregion

        #region Focus / Click Settings

        /// <summary>
        /// The focus and click options are each backed by their own code. Only the two "no action"
        /// properties further down in this group are derived rather than stored.
        /// </summary>
        public bool IsDisableAddPageSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.DisableAddPage);
            set => SetDataObjectProperty(IsDisableAddPageSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.DisableAddPage),
                "IsDisableAddPageSet");
        }
        
        /// <summary>
        /// Stands alone: it has no link to the keyword-clearing options in the App Enabler group.
        /// </summary>
        public bool IsDisableClearKeywordsSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.DisableClearKeywords);
            set => SetDataObjectProperty(IsDisableClearKeywordsSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.DisableClearKeywords),
                "IsDisableClearKeywordsSet");
        }

        public bool IsSetKeywordsReadOnlySet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.SetKeywordsReadOnly);
            set => SetDataObjectProperty(IsSetKeywordsReadOnlySet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.SetKeywordsReadOnly),
                "IsSetKeywordsReadOnlySet");
        }

        public bool IsHideKeywordLocksSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.HideKeywordLocks);
            set => SetDataObjectProperty(IsHideKeywordLocksSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.HideKeywordLocks),
                "IsHideKeywordLocksSet");
        }

        /// <summary>
        /// The property name and its code differ (FocusLocked), so lookups by name and lookups by
        /// code will not match.
        /// </summary>
        public bool IsFocusKeywordLockedSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.FocusLocked);
            set => SetDataObjectProperty(IsFocusKeywordLockedSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.FocusLocked),
                "IsFocusKeywordLockedSet");
        }

        /// <summary>
        /// The three default-focus options (keyword, document date, document type) are separate
        /// codes. Nothing here keeps them mutually exclusive, so more than one can be present at
        /// once.
        /// </summary>
        public bool IsDefaultIndexFocusKeywordSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.DefaultIndexFocusKeyword);
            set => SetDataObjectProperty(IsDefaultIndexFocusKeywordSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.DefaultIndexFocusKeyword),
                "IsDefaultIndexFocusKeywordSet");
        }

        public bool IsDefaultIndexFocusDocDateSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.DefaultIndexFocusDocDate);
            set => SetDataObjectProperty(IsDefaultIndexFocusDocDateSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.DefaultIndexFocusDocDate),
                "IsDefaultIndexFocusDocDateSet");
        }

        public bool IsDefaultIndexFocusDocTypeSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.DefaultIndexFocusDocType);
            set => SetDataObjectProperty(IsDefaultIndexFocusDocTypeSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.DefaultIndexFocusDocType),
                "IsDefaultIndexFocusDocTypeSet");
        }

        public bool IsTabCycleSuspectKeysSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.TabCycleSuspectKeys);
            set => SetDataObjectProperty(IsTabCycleSuspectKeysSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.TabCycleSuspectKeys),
                "IsTabCycleSuspectKeysSet");
        }

        /// <summary>
        /// Derived option that has no code of its own. It reads true when neither enter-index nor
        /// enter-tab is set for normal keys. The setter passes the negation of the requested value
        /// as the old value instead of reading the getter.
        /// </summary>
        public bool IsNormalNoActionSet
        {
            get => !(IsNormalEnterIndexSet || IsNormalEnterTabSet);
            set => SetDataObjectProperty(!value,
                value,
                v =>
                {
                    // Only a true request does anything: it clears both enter options, after which
                    // the getter reads true. A false request runs no change in the lambda, so the
                    // enter options stay as they were until one of them is set directly.
                    if (v)
                    {
                        IsNormalEnterIndexSet = false;
                        IsNormalEnterTabSet = false;
                    }
                },
                "IsNormalNoActionSet");
        }

        /// <summary>
        /// Independent of enter-tab. Setting one does not clear the other, so both codes can be
        /// present, and in that case the no-action getter reads false.
        /// </summary>
        public bool IsNormalEnterIndexSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.NormalEnterIndex);
            set => SetDataObjectProperty(IsNormalEnterIndexSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.NormalEnterIndex),
                "IsNormalEnterIndexSet");
        }

        public bool IsNormalEnterTabSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.NormalEnterTab);
            set => SetDataObjectProperty(IsNormalEnterTabSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.NormalEnterTab),
                "IsNormalEnterTabSet");
        }

        /// <summary>
        /// Same derived scheme as the normal-key no-action option, applied to the numeric
        /// enter-index and enter-tab codes.
        /// </summary>
        public bool IsNumericNoActionSet
        {
            get => !(IsNumericEnterIndexSet || IsNumericEnterTabSet);
            set => SetDataObjectProperty(!value,
                value,
                v =>
                {
                    // Clears both numeric enter options when no action is requested. The order of
                    // the two assignments does not matter, because neither setter cascades.
                    if (v)
                    {
                        IsNumericEnterTabSet = false;
                        IsNumericEnterIndexSet = false;
                    }
                },
                "IsNumericNoActionSet");
        }

        /// <summary>
        /// Numeric counterpart of the normal enter-index option. Nothing here links it to the
        /// normal-key setting.
        /// </summary>
        public bool IsNumericEnterIndexSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.NumericEnterIndex);
            set => SetDataObjectProperty(IsNumericEnterIndexSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.NumericEnterIndex),
                "IsNumericEnterIndexSet");
        }

        public bool IsNumericEnterTabSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.NumericEnterTab);
            set => SetDataObjectProperty(IsNumericEnterTabSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.NumericEnterTab),
                "IsNumericEnterTabSet");
        }

        #endregion

        #region ICA Settings

        /// <summary>
        /// Read-only visibility taken from the scan process, not from this step's settings. The
        /// verification flag below is stored whatever this property returns.
        /// </summary>
        public bool IsICAPVisible
        {
            get => ScanProcess.HasICAP;
        }

        /// <summary>
        /// Verification flag shown beside the visibility property above. Its setter does not check
        /// that property.
        /// </summary>
        public bool IsICAPVerificationSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.ICAPVerification);
            set => SetDataObjectProperty(IsICAPVerificationSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.ICAPVerification),
                "IsICAPVerificationSet");
        }

        /// <summary>
        /// Visibility taken from ScanProcess.HasICEOB. Like the other visibility property, it does
        /// not gate the stored flag.
        /// </summary>
        public bool IsICEOBVisible
        {
            get => ScanProcess.HasICEOB;
        }

        public bool IsICEOBVerificationSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.ICEOBVerification);
            set => SetDataObjectProperty(IsICEOBVerificationSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.ICEOBVerification),
                "IsICEOBVerificationSet");
        }

        #endregion

        #region IDC Settings

        /// <summary>
        /// Visibility comes from a product licence check on the repository, so it can change
        /// without any change to this step's settings.
        /// </summary>
        public bool IsIDCVisible
        {
            get => Repository.IsProductLicensed(ProductType.IDC);
        }

        /// <summary>
        /// Parent option of the IDC group. Turning it off clears four dependent IDC options.
        /// Turning it on leaves them as they were.
        /// </summary>
        public bool IsInteractiveDataCaptureQueueSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.InteractiveDataCaptureQueue);
            set => SetDataObjectProperty(IsInteractiveDataCaptureQueueSet,
                value,
                v =>
                {
                    StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.InteractiveDataCaptureQueue);
                    if (!v)
                    {
                        // Each dependant is cleared through its own setter, so each gets its own
                        // change notification. None of those setters cascades any further.
                        IsIdcOcrIndexedDocsSet = false;
                        IsIdcDisableOcrTextPopupSet = false;
                        IsIdcEnableDoubleBlindIndexingSet = false;
                        IsIdcRenderPdfAsImageSet = false;
                    }
                },
                "IsInteractiveDataCaptureQueueSet");
        }

        /// <summary>
        /// Dependent IDC option. Setting it to true does not turn on the queue option, so it can be
        /// stored without its parent.
        /// </summary>
        public bool IsIdcOcrIndexedDocsSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.IdcOcrIndexedDocs);
            set => SetDataObjectProperty(IsIdcOcrIndexedDocsSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.IdcOcrIndexedDocs),
                "IsIdcOcrIndexedDocsSet");
        }

        public bool IsIdcDisableOcrTextPopupSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.IdcDisableOcrTextPopup);
            set => SetDataObjectProperty(IsIdcDisableOcrTextPopupSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.IdcDisableOcrTextPopup),
                "IsIdcDisableOcrTextPopupSet");
        }

        /// <summary>
        /// Separate from the step-level double-blind option: setting it does not force a required
        /// stop and does not change forced document-type selection.
        /// </summary>
        public bool IsIdcEnableDoubleBlindIndexingSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.IdcEnableDoubleBlindIndexing);
            set => SetDataObjectProperty(IsIdcEnableDoubleBlindIndexingSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.IdcEnableDoubleBlindIndexing),
                "IsIdcEnableDoubleBlindIndexingSet");
        }

        /// <summary>
        /// Last of the four IDC dependants cleared when the queue option is turned off.
        /// </summary>
        public bool IsIdcRenderPdfAsImageSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.IdcRenderPdfAsImage);
            set => SetDataObjectProperty(IsIdcRenderPdfAsImageSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.IdcRenderPdfAsImage),
                "IsIdcRenderPdfAsImageSet");
        }

        #endregion

        #region Append to Match Settings

        /// <summary>
        /// Parent of the append-to-match group. Turning it off clears the unique-only,
        /// verify-target, append-to-beginning and bring-target-to-batch options.
        /// </summary>
        public bool IsAppendMatchingDocumentsSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.AppendMatchingDocuments);
            set => SetDataObjectProperty(IsAppendMatchingDocumentsSet,
                value,
                v =>
                {
                    StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.AppendMatchingDocuments);
                    if (!v)
                    {
                        // The dependants are cleared one at a time through their own setters. Each
                        // of them only toggles its own code.
                        IsAppendMatchingUniqueOnlySet = false;
                        IsVerifyAppendTargetSet = false;
                        IsAppendToBeginningSet = false;
                        IsBringAppendTargetToBatchSet = false;
                    }
                },
                "IsAppendMatchingDocumentsSet");
        }

        /// <summary>
        /// Dependent append option. It does not turn on the parent, so a maintainer adding options
        /// to this group must also add a line to the parent's clearing block.
        /// </summary>
        public bool IsAppendMatchingUniqueOnlySet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.AppendMatchingUniqueOnly);
            set => SetDataObjectProperty(IsAppendMatchingUniqueOnlySet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.AppendMatchingUniqueOnly),
                "IsAppendMatchingUniqueOnlySet");
        }

        public bool IsVerifyAppendTargetSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.VerifyAppendTarget);
            set => SetDataObjectProperty(IsVerifyAppendTargetSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.VerifyAppendTarget),
                "IsVerifyAppendTargetSet");
        }

        public bool IsAppendToBeginningSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.AppendToBeginning);
            set => SetDataObjectProperty(IsAppendToBeginningSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.AppendToBeginning),
                "IsAppendToBeginningSet");
        }

        public bool IsBringAppendTargetToBatchSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.BringAppendTargetToBatch);
            set => SetDataObjectProperty(IsBringAppendTargetToBatchSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.BringAppendTargetToBatch),
                "IsBringAppendTargetToBatchSet");
        }

        #endregion

        #region Centricity Settings

        /// <summary>
        /// Licence checks for three connector products. Each call goes to the repository at read
        /// time, and none of them changes a setting.
        /// </summary>
        public bool IsCentricityLicensed
        {
            get => Repository.IsProductLicensed(ProductType.Centricity);
        }

        public bool IsEpicLicensed
        {
            get => Repository.IsProductLicensed(ProductType.EpicConnector);
        }

        public bool IsMeditechLicensed
        {
            get => Repository.IsProductLicensed(ProductType.MeditechConnector);
        }

        /// <summary>
        /// The confirmation and selection flags below are stored whatever the licence checks above
        /// return. The setters do not consult licensing.
        /// </summary>
        public bool IsRequireCentricityConfirmSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.RequireCentricityConfirm);
            set => SetDataObjectProperty(IsRequireCentricityConfirmSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.RequireCentricityConfirm),
                "IsRequireCentricityConfirmSet");
        }

        public bool IsRequireCentricityDateConfirmSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.RequireCentricityDateConfirm);
            set => SetDataObjectProperty(IsRequireCentricityDateConfirmSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.RequireCentricityDateConfirm),
                "IsRequireCentricityDateConfirmSet");
        }

        public bool IsRequirePhysicianSelectionSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.RequirePhysicianSelection);
            set => SetDataObjectProperty(IsRequirePhysicianSelectionSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.RequirePhysicianSelection),
                "IsRequirePhysicianSelectionSet");
        }

        /// <summary>
        /// Tied by name to one connector licence check, but the setter stores the code
        /// unconditionally.
        /// </summary>
        public bool IsMeditechPatientVerifySet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.MeditechPatientVerify);
            set => SetDataObjectProperty(IsMeditechPatientVerifySet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.MeditechPatientVerify),
                "IsMeditechPatientVerifySet");
        }

        public bool IsEpicPhysicianAcknowledgementSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.EpicPhysicianAcknowledgement);
            set => SetDataObjectProperty(IsEpicPhysicianAcknowledgementSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.EpicPhysicianAcknowledgement),
                "IsEpicPhysicianAcknowledgementSet");
        }

        #endregion

        #region Miscellaneous Settings

        /// <summary>
        /// The miscellaneous options are mostly independent single-code flags. The exceptions are
        /// forced document-type selection, autofill, double-blind and reindex, which interact with
        /// each other.
        /// </summary>
        public bool IsKeepIndexDateSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.KeepIndexDate);
            set => SetDataObjectProperty(IsKeepIndexDateSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.KeepIndexDate),
                "IsKeepIndexDateSet");
        }

        public bool IsUseDocumentDateSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.UseDocumentDate);
            set => SetDataObjectProperty(IsUseDocumentDateSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.UseDocumentDate),
                "IsUseDocumentDateSet");
        }

        public bool IsConfirmArchiveSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.ConfirmArchive);
            set => SetDataObjectProperty(IsConfirmArchiveSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.ConfirmArchive),
                "IsConfirmArchiveSet");
        }

        public bool IsConfirmAppendSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.ConfirmAppend);
            set => SetDataObjectProperty(IsConfirmAppendSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.ConfirmAppend),
                "IsConfirmAppendSet");
        }

        public bool IsPreventKeywordAppendSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.PreventKeywordAppend);
            set => SetDataObjectProperty(IsPreventKeywordAppendSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.PreventKeywordAppend),
                "IsPreventKeywordAppendSet");
        }

        /// <summary>
        /// Single-code flag with no cascade and no dependency on the keyword options above.
        /// </summary>
        public bool IsAllowDuplicateKeysSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.AllowDuplicateKeys);
            set => SetDataObjectProperty(IsAllowDuplicateKeysSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.AllowDuplicateKeys),
                "IsAllowDuplicateKeysSet");
        }

        public bool IsNoFloatingIndexSnippetSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.NoFloatingIndexSnippet);
            set => SetDataObjectProperty(IsNoFloatingIndexSnippetSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.NoFloatingIndexSnippet),
                "IsNoFloatingIndexSnippetSet");
        }

        public bool IsNoAutoZoomAutoIndexFieldsSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.NoAutoZoomAutoIndexFields);
            set => SetDataObjectProperty(IsNoAutoZoomAutoIndexFieldsSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.NoAutoZoomAutoIndexFields),
                "IsNoAutoZoomAutoIndexFieldsSet");
        }

        public bool IsKeepZoomRegionSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.KeepZoomRegion);
            set => SetDataObjectProperty(IsKeepZoomRegionSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.KeepZoomRegion),
                "IsKeepZoomRegionSet");
        }

        public bool IsImageControlKeyStrokesSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.ImageControlKeyStrokes);
            set => SetDataObjectProperty(IsImageControlKeyStrokesSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.ImageControlKeyStrokes),
                "IsImageControlKeyStrokesSet");
        }

        public bool IsStoreKeysetDataSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.StoreKeysetData);
            set => SetDataObjectProperty(IsStoreKeysetDataSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.StoreKeysetData),
                "IsStoreKeysetDataSet");
        }

        /// <summary>
        /// Derived from two stored flags: forced document-type selection is offered only when
        /// neither reindex nor double-blind is set. Neither setter can notify this property by name
        /// through its own call, so both raise its change notification explicitly.
        /// </summary>
        public bool IsForceDocTypeSelEnabled
        {
            get => !(IsReindexSet || IsDoubleBlindSet);
        }

        /// <summary>
        /// The setter does not consult IsForceDocTypeSelEnabled. The rule is kept because the
        /// reindex and double-blind setters clear this code whenever either of them is turned on.
        /// </summary>
        public bool IsForceDocTypeSelSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.ForceDocTypeSel);
            set => SetDataObjectProperty(IsForceDocTypeSelSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.ForceDocTypeSel),
                "IsForceDocTypeSelSet");
        }

        public bool IsPreventDefaultDocTypeSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.PreventDefaultDocType);
            set => SetDataObjectProperty(IsPreventDefaultDocTypeSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.PreventDefaultDocType),
                "IsPreventDefaultDocTypeSet");
        }

        /// <summary>
        /// Cleared automatically whenever reindex is turned off, so it keeps a value only while
        /// reindex is on.
        /// </summary>
        public bool IsDisableAutofillSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.DisableAutofill);
            set => SetDataObjectProperty(IsDisableAutofillSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.DisableAutofill),
                "IsDisableAutofillSet");
        }

        public bool IsEobSeparatorSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.EOBSeparator);
            set => SetDataObjectProperty(IsEobSeparatorSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.EOBSeparator),
                "IsEobSeparatorSet");
        }

        public bool IsPreventQAReindexDeleteSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.PreventQAReindexDelete);
            set => SetDataObjectProperty(IsPreventQAReindexDeleteSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.PreventQAReindexDelete),
                "IsPreventQAReindexDeleteSet");
        }

        public bool IsROIRemittanceSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.ROIRemittance);
            set => SetDataObjectProperty(IsROIRemittanceSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.ROIRemittance),
                "IsROIRemittanceSet");
        }

        public bool IsROIIndexingSupportSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.ROIIndexingSupport);
            set => SetDataObjectProperty(IsROIIndexingSupportSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.ROIIndexingSupport),
                "IsROIIndexingSupportSet");
        }

        /// <summary>
        /// Turning double-blind on also switches the required stop on and forced document-type
        /// selection off. Turning it off changes only its own code.
        /// </summary>
        public bool IsDoubleBlindSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.DoubleBlind);
            set => SetDataObjectProperty(IsDoubleBlindSet,
                value,
                v =>
                {
                    // The code is written before the cascade and before the notifications, so
                    // anything reacting to them reads the new double-blind state. For example,
                    // IsRequiredStopEnabled then evaluates to false.
                    StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.DoubleBlind);
                    if (v)
                    {
                        // Forcing the stop on pairs with IsRequiredStopEnabled going false, which
                        // leaves the stop set and not editable while double-blind stays on.
                        IsRequiredStopSet = true;
                        IsForceDocTypeSelSet = false;
                    }
                    // Raised on both true and false, so a bound view re-reads both derived
                    // enablement properties whichever way the flag moved.
                    OnPropertyChanged("IsForceDocTypeSelEnabled");
                    OnPropertyChanged("IsRequiredStopEnabled");
                },
                "IsDoubleBlindSet");
        }

        /// <summary>
        /// Same cascade as double-blind when turned on. When turned off it also clears the
        /// disable-autofill option.
        /// </summary>
        public bool IsReindexSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.Reindex);
            set => SetDataObjectProperty(IsReindexSet,
                value,
                v =>
                {
                    // Updated first so that the derived properties reflect the new reindex state
                    // when the notifications below are raised.
                    StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.Reindex);
                    if (v)
                    {
                        IsRequiredStopSet = true;
                        IsForceDocTypeSelSet = false;
                    }
                    else 
                    {
                        // Only the off branch clears disable-autofill. Turning reindex on does not
                        // set it, so that option has to be chosen separately each time reindex is
                        // on.
                        IsDisableAutofillSet = false;
                    }
                    // Both enablement properties depend on reindex, so both are refreshed on every
                    // change, matching the double-blind setter.
                    OnPropertyChanged("IsForceDocTypeSelEnabled");
                    OnPropertyChanged("IsRequiredStopEnabled");
                },
                "IsReindexSet");
        }

        /// <summary>
        /// Single-code flag. It is stored whether reindex is set or not.
        /// </summary>
        public bool IsConfirmBatchExitFromReIndexSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.ConfirmBatchExitFromReIndex);
            set => SetDataObjectProperty(IsConfirmBatchExitFromReIndexSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.ConfirmBatchExitFromReIndex),
                "IsConfirmBatchExitFromReIndexSet");
        }
        /// <summary>
        /// Single-code flag with no cascade.
        /// </summary>
        public bool IsPreventIndexUndoSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.PreventIndexUndo);
            set => SetDataObjectProperty(IsPreventIndexUndoSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.PreventIndexUndo),
                "IsPreventIndexUndoSet");
        }

        /// <summary>
        /// Single-code flag with no cascade.
        /// </summary>
        public bool IsTrainClassificationSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.TrainClassification);
            set => SetDataObjectProperty(IsTrainClassificationSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.TrainClassification),
                "IsTrainClassificationSet");
        }

        /// <summary>
        /// Getter and setter use different stores. Reading returns the scan process's selected
        /// document type, while writing records only the type's DatabaseID under
        /// "PreIndexDocumentTypeID" in MiscSettings, so a value written here is not what a later
        /// read returns.
        /// </summary>
        public DocumentType DefaultDocumentType
        {
            get => ScanProcess.SelectedDocumentType;
            // The old value is taken as 0 when the key is absent, and a null document type is
            // written as 0. For example, clearing the selection on a step that has no stored ID
            // passes 0 and 0.
            set => SetDataObjectProperty(Settings.MiscSettings.ContainsKey("PreIndexDocumentTypeID") ? (long)Settings.MiscSettings["PreIndexDocumentTypeID"] : 0,
                (value != null) ? value.DatabaseID : 0,
                v => Settings.MiscSettings["PreIndexDocumentTypeID"] = v,
                "DefaultDocumentType");
        }
        #endregion

    }

    /// <summary>
    /// OCR-specific view of a status step. It carries a single flag, which is backed by the wrapped
    /// step's ActionSettings like the index flags.
    /// </summary>
    internal class OCRStatusStep : StatusStep
    {

        /// <summary>
        /// Same wrapping order as the index step: the base constructor runs first, and then this
        /// object is registered as the wrapped step's SpecificStep, replacing any earlier
        /// registration.
        /// </summary>
        public OCRStatusStep(StatusStep baseStep)
            : base(baseStep)
        {
            baseStep.SpecificStep = this;
        }

        /// <summary>
        /// The property name drops "Max" from the code it tests, FullPageOCRRespectMaxLinesPerPage.
        /// Getter and setter both use that code, and the notification string follows the property
        /// name.
        /// </summary>
        public bool IsFullPageOCRRespectLinesPerPageSet
        {
            get => Settings.ActionSettings.Contains((long)StatusActions.FullPageOCRRespectMaxLinesPerPage);
            set => SetDataObjectProperty(IsFullPageOCRRespectLinesPerPageSet,
                value,
                v => StatusStep.SetSetting(v, Settings.ActionSettings, (long)StatusActions.FullPageOCRRespectMaxLinesPerPage),
                "IsFullPageOCRRespectLinesPerPageSet");
        }

    }
}
