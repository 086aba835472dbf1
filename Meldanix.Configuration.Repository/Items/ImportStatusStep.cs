/*
 * Exposes an import status step's settings as bindable properties for a status pane, a pre-index
 * page and an import options page. Most booleans report whether one BatchDocumentAction code is in
 * Settings.ActionSettings and write by handing the current value, the requested value and an apply
 * delegate that calls SetSetting to SetDataObjectProperty. A few flags read from the shared
 * ScanProcess, and paths, numbers, IDs and the patch exclusion list sit under named keys in
 * Settings.MiscSettings. Many setters cascade: turning a parent option off clears its sub-options
 * through their own setters, and some pairs of options exclude each other. Some properties in
 * different regions map to the same action code, and IsBarCodesEnabled's getter can clear the
 * bar-code process selection when it is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Meldanix.Common.Core;
using Meldanix.Types;
using System.Windows.Input;
using Meldanix.Localization;
using Meldanix.Workflow;

namespace Meldanix.Configuration.Repository.Items
{
    /// <summary>
    /// Wraps an existing StatusStep with import-specific properties; the properties shown keep
    /// their values in the inherited Settings collections or in ScanProcess rather than in members
    /// of this class.
    /// </summary>
    internal class ImportStatusStep : StatusStep
    {
        /// <summary>
        /// Passes the generic step to the base constructor, then registers this object on it.
        /// </summary>
        public ImportStatusStep(StatusStep baseStep) : base(baseStep)
        {
            // Links the generic step back to this wrapper through SpecificStep, so code that holds
            // only the base step can reach these import properties.
            baseStep.SpecificStep = this;
        }
        #region Status Pane Properties
        /// <summary>
        /// True when the ImportDefault code is in ActionSettings; the setter also affects other
        /// import steps in the same scan process.
        /// </summary>
        public bool IsImportDefaultSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.ImportDefault)); }
            set
            {
                // SetDataObjectProperty receives the getter's current value, the requested value
                // and an apply delegate; the delegate records the code through SetSetting and
                // carries every side effect of the change.
                this.SetDataObjectProperty(IsImportDefaultSet, value, delegate(bool v)
                    {
                        SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.ImportDefault);
                        // Only turning the default on reaches other steps; turning it off touches
                        // this step alone.
                        if (v)
                        {
                            // Walks every ImportStatusStep of the owning scan process, which
                            // includes this one.
                            foreach (var statusStep in ScanProcess.StatusSteps.OfType<ImportStatusStep>())
                            {
                                // Skips this step by ID, so the loop never clears the flag it has
                                // just set.
                                if (statusStep.ID == this.ID)
                                    continue;
                                // Other steps are selected by their Action, not by their
                                // IsImportWorkflowSet flag, so a step with the ImportWorkflow code
                                // set but a different Action is left alone.
                                if (statusStep.Action == BatchDocumentAction.ImportWorkflow)
                                {
                                    // Goes through the other step's own setter, so its
                                    // SetDataObjectProperty call and its IsBarCodesEnabled notice
                                    // run as well.
                                    statusStep.IsImportDefaultSet = false;
                                }
                            }
                        }
                        // IsBarCodesEnabled is computed from this flag and IsImportScanSet, so
                        // bound views are told to re-read it; the notice is raised whether the
                        // flag went on or off.
                        OnPropertyChanged("IsBarCodesEnabled");
                    });
            }
        }
        /// <summary>
        /// The second of the two import sources that can enable bar-code options; see
        /// IsBarCodesEnabled.
        /// </summary>
        public bool IsImportScanSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.ImportScan)); }
            set
            {
                this.SetDataObjectProperty(IsImportScanSet, value, delegate(bool v)
                    {
                        SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.ImportScan);
                         // Same notice as in IsImportDefaultSet, since bar-code availability also
                         // depends on this flag.
                         OnPropertyChanged("IsBarCodesEnabled");
                    });
            }
        }
        /// <summary>
        /// Parent flag of the sweep options; turning it off resets them, and turning it on sets
        /// none of them.
        /// </summary>
        public bool IsImportSweepSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.ImportSweep)); }
            set
            {
                this.SetDataObjectProperty(IsImportSweepSet, value, delegate(bool v)
                    {
                        SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.ImportSweep);
                        // The six sub-options are cleared through their own setters, which cascade
                        // again: clearing IsRecurseSubdirectoriesSet already clears the
                        // folder-per-document and batch-per-folder flags, and clearing
                        // IsDeleteSweptFilesSet already clears IsDeleteSweptFoldersSet, before the
                        // lines below clear them directly.
                        if (!v)
                        {
                            IsRecurseSubdirectoriesSet = false;
                            IsSweepImagesOnlySet = false;
                            IsOneDocPerSubFolderSet = false;
                            IsBatchPerSecondLevelFolderSet = false;
                            IsDeleteSweptFilesSet = false;
                            IsDeleteSweptFoldersSet = false;
                        }
                    });
            }
        }
        /// <summary>
        /// Plain flag with no cascade; IsImportDefaultSet on another step checks that step's Action
        /// rather than this flag when choosing which steps to clear.
        /// </summary>
        public bool IsImportWorkflowSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.ImportWorkflow)); }
            set
            {
                this.SetDataObjectProperty(IsImportWorkflowSet, value, delegate(bool v)
                    {
                        SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.ImportWorkflow);
                    });
            }
        }
        /// <summary>
        /// Each import source flag from here to IsImportMailboxSet follows the plain pattern: the
        /// presence of one action code in ActionSettings, with no cascade and no change notice for
        /// other properties.
        /// </summary>
        public bool IsImportDIPSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.ImportDip)); }
            set
            {
                this.SetDataObjectProperty(IsImportDIPSet, value, delegate(bool v)
                    {
                        SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.ImportDip);
                    });
            }
        }
        /// <summary>
        /// Maps to the ImportAPI action code.
        /// </summary>
        public bool IsImportAPISet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.ImportAPI)); }
            set
            {
                this.SetDataObjectProperty(IsImportAPISet, value, delegate(bool v)
                    {
                        SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.ImportAPI);
                    });
            }
        }
        /// <summary>
        /// Maps to the ImportRightFax action code.
        /// </summary>
        public bool IsImportRightFaxSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.ImportRightFax)); }
            set
            {
                this.SetDataObjectProperty(IsImportRightFaxSet, value, delegate(bool v)
                    {
                        SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.ImportRightFax);
                    });
            }
        }
        /// <summary>
        /// Maps to the ImportShareBase action code.
        /// </summary>
        public bool IsImportShareBaseSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.ImportShareBase)); }
            set
            {
                this.SetDataObjectProperty(IsImportShareBaseSet, value, delegate(bool v)
                    {
                        SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.ImportShareBase);
                    });
            }
        }
        /// <summary>
        /// Maps to the ImportOutlook action code.
        /// </summary>
        public bool IsImportOutlookSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.ImportOutlook)); }
            set
            {
                this.SetDataObjectProperty(IsImportOutlookSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.ImportOutlook);
                });
            }
        }
        /// <summary>
        /// Maps to the ImportMailbox action code.
        /// </summary>
        public bool IsImportMailboxSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.ImportMailbox)); }
            set
            {
                this.SetDataObjectProperty(IsImportMailboxSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.ImportMailbox);
                });
            }
        }

        /// <summary>
        /// Sweep option that is also cleared when IsImportSweepSet is turned off.
        /// </summary>
        public bool IsDeleteSweptFilesSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.DeleteSweptFiles)); }
            set
            {
                this.SetDataObjectProperty(IsDeleteSweptFilesSet, value, delegate(bool v)
                    {
                        SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.DeleteSweptFiles);
                        // Switching file deletion off also switches folder deletion off; switching
                        // it on leaves folder deletion as it was.
                        if (!v)
                        {
                            IsDeleteSweptFoldersSet = false;
                        }
                    });
            }
        }
        /// <summary>
        /// Maps to the AutoNameBatch code; the property name spells it differently.
        /// </summary>
        public bool IsAutonameBatchesSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.AutoNameBatch)); }
            set
            {
                this.SetDataObjectProperty(IsAutonameBatchesSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.AutoNameBatch);
                });
            }
        }
        /// <summary>
        /// The value read comes from ScanProcess, while the setter writes the DefaultPreindex code
        /// into this step's ActionSettings, so the current value handed to SetDataObjectProperty is
        /// the process-level one.
        /// </summary>
        public bool IsDefaultPreindexSet
        {
            get { return (ScanProcess.IsDefaultPreindexSet); }
            set
            {
                this.SetDataObjectProperty(IsDefaultPreindexSet, value, delegate(bool v)
                    {
                        SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.DefaultPreindex);
                    });
            }
        }
        /// <summary>
        /// Read from ScanProcess, written as the DefaultNoIndex code into this step's
        /// ActionSettings, like IsDefaultPreindexSet.
        /// </summary>
        public bool IsDefaultNoIndexSet
        {
            get { return ScanProcess.IsDefaultNoIndexSet; }
            set
            {
                this.SetDataObjectProperty(IsDefaultNoIndexSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.DefaultNoIndex);
                });
            }
        }
        /// <summary>
        /// Read from ScanProcess, written as the DefaultFullIndex code into this step's
        /// ActionSettings.
        /// </summary>
        public bool IsDefaultFullIndexSet
        {
            get { return ScanProcess.IsDefaultFullIndexSet; }
            set
            {
                this.SetDataObjectProperty(IsDefaultFullIndexSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.DefaultFullIndex);
                });
            }
        }
        /// <summary>
        /// Passes straight through to ScanProcess in both directions, with no SetDataObjectProperty
        /// call, unlike the flags around it.
        /// </summary>
        public long DefaultIndexScanMode
        {
            get { return ScanProcess.DefaultIndexScanMode; }
            set { ScanProcess.DefaultIndexScanMode = value; }
        }
        /// <summary>
        /// Read from ScanProcess, written as the PreventNoIndex code into this step's
        /// ActionSettings.
        /// </summary>
        public bool PreventNoIndexScanMode
        {
            get { return ScanProcess.PreventNoIndexScanMode; }
            set
            {
                this.SetDataObjectProperty(PreventNoIndexScanMode, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.PreventNoIndex);
                });
            }
        }
        /// <summary>
        /// Read from ScanProcess, written as the PreventPreIndex code into this step's
        /// ActionSettings.
        /// </summary>
        public bool PreventPreIndexScanMode
        {
            get { return ScanProcess.PreventPreIndexScanMode; }
            set
            {
                this.SetDataObjectProperty(PreventPreIndexScanMode, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.PreventPreIndex);
                });
            }
        }
        /// <summary>
        /// Read from ScanProcess, written as the PreventFullIndex code into this step's
        /// ActionSettings.
        /// </summary>
        public bool PreventFullIndexScanMode
        {
            get { return ScanProcess.PreventFullIndexScanMode; }
            set
            {
                this.SetDataObjectProperty(PreventFullIndexScanMode, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.PreventFullIndex);
                });
            }
        }

        /// <summary>
        /// Sweep option that is cleared when IsImportSweepSet is turned off; it is itself the
        /// parent of the two per-folder options.
        /// </summary>
        public bool IsRecurseSubdirectoriesSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.RecurseSubdirectories)); }
            set
            {
                this.SetDataObjectProperty(IsRecurseSubdirectoriesSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.RecurseSubdirectories);
                    // Without recursion the per-subfolder options are cleared; turning recursion
                    // on does not restore them.
                    if (!v)
                    {
                        IsOneDocPerSubFolderSet = false;
                        IsBatchPerSecondLevelFolderSet = false;
                    }
                });
            }
        }
        /// <summary>
        /// Plain flag for the SweepFullIndex code, not reset by any sweep cascade in this class.
        /// </summary>
        public bool IsSweepFullIndexSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.SweepFullIndex)); }
            set
            {
                this.SetDataObjectProperty(IsSweepFullIndexSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.SweepFullIndex);
                });
            }
        }
        /// <summary>
        /// Cleared when IsImportSweepSet is turned off.
        /// </summary>
        public bool IsSweepImagesOnlySet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.SweepImagesOnly)); }
            set
            {
                this.SetDataObjectProperty(IsSweepImagesOnlySet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.SweepImagesOnly);
                });
            }
        }
        /// <summary>
        /// Cleared both by IsRecurseSubdirectoriesSet and by IsImportSweepSet when either is turned
        /// off.
        /// </summary>
        public bool IsOneDocPerSubFolderSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.OneDocPerSubFolder)); }
            set
            {
                this.SetDataObjectProperty(IsOneDocPerSubFolderSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.OneDocPerSubFolder);
                });
            }
        }
        /// <summary>
        /// Maps to the BatchEach2ndFolder code and is cleared by the same two parents as
        /// IsOneDocPerSubFolderSet.
        /// </summary>
        public bool IsBatchPerSecondLevelFolderSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.BatchEach2ndFolder)); }
            set
            {
                this.SetDataObjectProperty(IsBatchPerSecondLevelFolderSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.BatchEach2ndFolder);
                });
            }
        }
        /// <summary>
        /// Maps to the RevertInitialFormat code; the bar-code variant uses the separate
        /// BarCodeRevertInitialFormat code.
        /// </summary>
        public bool IsRevertToInitialFormatSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.RevertInitialFormat)); }
            set
            {
                this.SetDataObjectProperty(IsRevertToInitialFormatSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.RevertInitialFormat);
                });
            }
        }
        /// <summary>
        /// Maps to the FileFormatFromDocType code.
        /// </summary>
        public bool IsFileFormatFromDoctypeSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.FileFormatFromDocType)); }
            set
            {
                this.SetDataObjectProperty(IsFileFormatFromDoctypeSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.FileFormatFromDocType);
                });
            }
        }
        /// <summary>
        /// Maps to the ExcludeOnBaseDisconnectedScan code; the property name drops part of the
        /// code's name.
        /// </summary>
        public bool IsExcludeDisconnectedScanSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.ExcludeOnBaseDisconnectedScan)); }
            set
            {
                this.SetDataObjectProperty(IsExcludeDisconnectedScanSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.ExcludeOnBaseDisconnectedScan);
                });
            }
        }
        /// <summary>
        /// Cleared when IsDeleteSweptFilesSet or IsImportSweepSet is turned off; it has no cascade
        /// of its own.
        /// </summary>
        public bool IsDeleteSweptFoldersSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.DeleteSweptFolders)); }
            set
            {
                this.SetDataObjectProperty(IsDeleteSweptFoldersSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.DeleteSweptFolders);
                });
            }
        }
        /// <summary>
        /// Maps to the LogDocumentCreateAction code.
        /// </summary>
        public bool IsLogDocumentCreateActionSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.LogDocumentCreateAction)); }
            set
            {
                this.SetDataObjectProperty(IsLogDocumentCreateActionSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.LogDocumentCreateAction);
                });
            }
        }
        /// <summary>
        /// Maps to the RestrictDocumentsToDSUser code.
        /// </summary>
        public bool IsRestrictDSUserBatchesSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.RestrictDocumentsToDSUser)); }
            set
            {
                this.SetDataObjectProperty(IsRestrictDSUserBatchesSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.RestrictDocumentsToDSUser);
                });
            }
        }
        /// <summary>
        /// Maps to the RequireDocIndexPriorToUpload code.
        /// </summary>
        public bool IsRequireDSIndexPriorUploadSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.RequireDocIndexPriorToUpload)); }
            set
            {
                this.SetDataObjectProperty(IsRequireDSIndexPriorUploadSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.RequireDocIndexPriorToUpload);
                });
            }
        }
        /// <summary>
        /// Maps to the PreventKeywordAutofills code.
        /// </summary>
        public bool IsPreventAutofillsScanSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.PreventKeywordAutofills)); }
            set
            {
                this.SetDataObjectProperty(IsPreventAutofillsScanSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.PreventKeywordAutofills);
                });
            }
        }
        /// <summary>
        /// Maps to the IgnoreFullIndexRequirement code; the property name does not match the code
        /// name, so search by the code when tracing its use.
        /// </summary>
        public bool IsNoDsIndexRestrictionSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.IgnoreFullIndexRequirement)); }
            set
            {
                this.SetDataObjectProperty(IsNoDsIndexRestrictionSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.IgnoreFullIndexRequirement);
                });
            }
        }
        /// <summary>
        /// Maps to the AdminOnlyEditsScanFormats code.
        /// </summary>
        public bool IsOnlyAdminEditsScanFormatsSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.AdminOnlyEditsScanFormats)); }
            set
            {
                this.SetDataObjectProperty(IsOnlyAdminEditsScanFormatsSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.AdminOnlyEditsScanFormats);
                });
            }
        }
        /// <summary>
        /// Maps to the ForceRequiredKeywordsOnScan code.
        /// </summary>
        public bool IsForceRequiredKeywordsOnScanSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.ForceRequiredKeywordsOnScan)); }
            set
            {
                this.SetDataObjectProperty(IsForceRequiredKeywordsOnScanSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.ForceRequiredKeywordsOnScan);
                });
            }
        }
        /// <summary>
        /// Maps to the SeparateBlankPages code, which is distinct from the SeparateOnBlank code
        /// used by the bar-code page.
        /// </summary>
        public bool IsSeparateBlankPagesSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.SeparateBlankPages)); }
            set
            {
                this.SetDataObjectProperty(IsSeparateBlankPagesSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.SeparateBlankPages);
                });
            }
        }
        /// <summary>
        /// Shares the DiscardBlankPage code with IsBarCodeDiscardBlankPageSet, so both properties
        /// always read the same value and a write through either changes both.
        /// </summary>
        public bool IsDiscardBlankPageSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.DiscardBlankPage)); }
            set
            {
                this.SetDataObjectProperty(IsDiscardBlankPageSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.DiscardBlankPage);
                    // Keeping a blank page count follows discarding blank pages, so it is cleared
                    // when discarding is switched off.
                    if (!v)
                    {
                        IsMaintainBlankPagesSet = false;
                    }
                });
            }
        }
        /// <summary>
        /// Shares the MaintainBlankPageCount code with IsBarCodeMaintainBlankPagesSet.
        /// </summary>
        public bool IsMaintainBlankPagesSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.MaintainBlankPageCount)); }
            set
            {
                this.SetDataObjectProperty(IsMaintainBlankPagesSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.MaintainBlankPageCount);
                });
            }
        }
        /// <summary>
        /// Maps to the DiscardSuppressedPages code.
        /// </summary>
        public bool IsDiscardSuppressedPagesSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.DiscardSuppressedPages)); }
            set
            {
                this.SetDataObjectProperty(IsDiscardSuppressedPagesSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.DiscardSuppressedPages);
                });
            }
        }

        /// <summary>
        /// Stored as a string under the DefaultSweepPath key of MiscSettings; a missing key reads
        /// as an empty string.
        /// </summary>
        public string DefaultSweepPath
        {
            get
            {
                if (Settings.MiscSettings.ContainsKey("DefaultSweepPath"))
                {
                    // The stored object is cast to string, so a value of another type under this
                    // key throws InvalidCastException here.
                    return ((string)Settings.MiscSettings["DefaultSweepPath"]);
                }
                return (String.Empty);
            }
            set
            {
                // The current value is worked out the same way as in the getter, and
                // InvariantCultureIgnoreCase is passed as the comparison for the old and new path;
                // the indexer assignment in the delegate adds the key when it is missing.
                this.SetDataObjectProperty(Settings.MiscSettings.ContainsKey("DefaultSweepPath") ? ((string)Settings.MiscSettings["DefaultSweepPath"]) : String.Empty, value, StringComparison.InvariantCultureIgnoreCase, delegate(string v)
                    {
                        Settings.MiscSettings["DefaultSweepPath"] = v;
                    });
            }
        }
        /// <summary>
        /// Returns a new command bound to this step on every read, so a binding that reads it twice
        /// gets two instances.
        /// </summary>
        public ICommand BrowseSweepPathCommand
        {
            get { return new BrowseSweepPathCommand(this); }
        }
        /// <summary>
        /// Stored under the BlankPageThreshold key of MiscSettings; a missing key reads as 0.
        /// </summary>
        public long BlankPageThreshold
        {
            get
            {
                if (Settings.MiscSettings.ContainsKey("BlankPageThreshold"))
                {
                    // Unboxing to long needs a boxed long under this key; a boxed int, for
                    // example, throws InvalidCastException.
                    return ((long)Settings.MiscSettings["BlankPageThreshold"]);
                }
                return (0);
            }
            set
            {
                // The current value mirrors the getter, including the 0 default for a missing key.
                this.SetDataObjectProperty(Settings.MiscSettings.ContainsKey("BlankPageThreshold") ? ((long)Settings.MiscSettings["BlankPageThreshold"]) : 0, value, delegate(long v)
                    {
                        // Out-of-range values are dropped without an error: 250000 is stored,
                        // while 250001 or -1 leaves the previous value or the missing key as it
                        // was.
                        if (v >= 0 && v <= 250000)
                        {
                            Settings.MiscSettings["BlankPageThreshold"] = v;
                        }
                    });
            }
        }
        /// <summary>
        /// Parent of the three append refinements below; turning it on sets none of them.
        /// </summary>
        public bool IsAppendMatchingDocumentsSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.AppendMatchDocuments)); }
            set
            {
                this.SetDataObjectProperty(IsAppendMatchingDocumentsSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.AppendMatchDocuments);
                    // Turning matching-document append off clears unique-only, append-to-beginning
                    // and bring-target-to-batch through their own setters.
                    if (!v)
                    {
                        IsAppendMatchingUniqueOnlySet = false;
                        IsAppendToBeginningSet = false;
                        IsBringAppendTargetToBatchSet = false;
                    }
                });
            }
        }
        /// <summary>
        /// Maps to the HaveAppendMatchUnique code and is cleared when IsAppendMatchingDocumentsSet
        /// is turned off.
        /// </summary>
        public bool IsAppendMatchingUniqueOnlySet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.HaveAppendMatchUnique)); }
            set
            {
                this.SetDataObjectProperty(IsAppendMatchingUniqueOnlySet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.HaveAppendMatchUnique);
                });
            }
        }
        /// <summary>
        /// Maps to the AppendMatchToBeginning code and is cleared with its parent.
        /// </summary>
        public bool IsAppendToBeginningSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.AppendMatchToBeginning)); }
            set
            {
                this.SetDataObjectProperty(IsAppendToBeginningSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.AppendMatchToBeginning);
                });
            }
        }
        /// <summary>
        /// Maps to the BringAppendDocToBatch code and is cleared with its parent.
        /// </summary>
        public bool IsBringAppendTargetToBatchSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.BringAppendDocToBatch)); }
            set
            {
                this.SetDataObjectProperty(IsBringAppendTargetToBatchSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.BringAppendDocToBatch);
                });
            }
        }
        /// <summary>
        /// Maps to the HavePrevRevisionExist code.
        /// </summary>
        public bool IsCheckPreviousRevisionSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.HavePrevRevisionExist)); }
            set
            {
                this.SetDataObjectProperty(IsCheckPreviousRevisionSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.HavePrevRevisionExist);
                });
            }
        }
        /// <summary>
        /// Maps to the HavePrevRevisionPrompt code; it is not linked to IsCheckPreviousRevisionSet
        /// by any cascade here.
        /// </summary>
        public bool IsForcePromptSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.HavePrevRevisionPrompt)); }
            set
            {
                this.SetDataObjectProperty(IsForcePromptSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.HavePrevRevisionPrompt);
                });
            }
        }
        #endregion

        #region Pre Index Page properties
        /// <summary>
        /// Reads the document type from ScanProcess but writes only its database ID under the
        /// PreIndexDocumentTypeID key of MiscSettings.
        /// </summary>
        public DocumentType SelectedDocumentType
        {
            get { return (ScanProcess.SelectedDocumentType); }
            set
            {
                // A null selection is stored as ID 0; RemoveDocumentTypeFromStep relies on this to
                // clear the choice.
                var dbId = value != null ? value.DatabaseID : 0;
                this.SetDataObjectProperty(
                    Settings.MiscSettings.ContainsKey("PreIndexDocumentTypeID") ? (long)Settings.MiscSettings["PreIndexDocumentTypeID"] : 0, dbId, delegate(long v)
                    {
                        Settings.MiscSettings["PreIndexDocumentTypeID"] = v;
                    });
            }
        }
        #endregion

        #region Import Options Page Properties
        /// <summary>
        /// Computed, not stored: bar-code options need the scan or default import source and at
        /// least one of five licensed products.
        /// </summary>
        public bool IsBarCodesEnabled
        {
            get
            {
                // For example, with IsImportScanSet true and only UnityScan licensed this is true;
                // with both import flags false it is false whatever the licences are.
                bool enabled = (this.IsImportScanSet || this.IsImportDefaultSet) &&
                    (this.Repository.IsProductLicensed(ProductType.UnityInput) ||
                    this.Repository.IsProductLicensed(ProductType.UnityApplicationServer) ||
                    this.Repository.IsProductLicensed(ProductType.UnityScan) ||
                    this.Repository.IsProductLicensed(ProductType.OnBaseScaleClient) ||
                    this.Repository.IsProductLicensed(ProductType.OnBaseForPhysicalFilesScan));
                // Reading this property has a side effect: when bar codes are unavailable it
                // resets the selected process, which in turn resets three bar-code options.
                if (!enabled)
                {
                    this.SelectedBarCodeProcess = null;
                }
                return (enabled);
            }
        }
        /// <summary>
        /// Resolved by database ID against BarCodeProcesses, with the ID kept under the
        /// BarCodeProcessID key of MiscSettings.
        /// </summary>
        public BarCodeProcess SelectedBarCodeProcess
        {
            get
            {
                if (Settings.MiscSettings.ContainsKey("BarCodeProcessID"))
                {
                    // FirstOrDefault yields null when no process carries the stored ID, which
                    // includes the 0 written when the selection is cleared.
                    return (BarCodeProcesses.FirstOrDefault(match => match.DatabaseID == (long)Settings.MiscSettings["BarCodeProcessID"]));
                }
                return (null);
            }
            set
            {
                // A null process is stored as ID 0, matching the default used for a missing key.
                var dbId = value != null ? value.DatabaseID : 0;
                SetDataObjectProperty(Settings.MiscSettings.ContainsKey("BarCodeProcessID") ? (long)Settings.MiscSettings["BarCodeProcessID"] : 0, dbId, v =>
                    {
                        Settings.MiscSettings["BarCodeProcessID"] = v;
                        // An ID of 0 or below means no process; keyword clearing for folders and
                        // reverting to the initial document type are switched off, and NoAppend is
                        // switched on, which itself clears the append modes.
                        if (v <= 0)
                        {
                            IsBarCodeClearKeywordsForFoldersSet = false;
                            IsBarCodeNoAppendSet = true;
                            IsBarCodeRevertToInitialDocTypeSet = false;
                        }
                    });
            }
        }
        /// <summary>
        /// Joins two localized strings with a line break and a dash, so the tooltip shows the
        /// bar-code requirement as a bullet under the main text.
        /// </summary>
        public string ClearKeywordsTooltip
        {
            get { return (Strings.GetString("STR_OS_INDEX_CLEAR_KEYS_FOLDER") + "\n- " + Strings.GetString("STR_OS_BARCODE_REQUIRED")); }
        }
        /// <summary>
        /// Maps to the SeparatePatchCodes code and is the parent of the patch-page and exclusion
        /// options on the status pane.
        /// </summary>
        public bool IsSeparatePatchCodesSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.SeparatePatchCodes)); }
            set
            {
                this.SetDataObjectProperty(IsSeparatePatchCodesSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.SeparatePatchCodes);
                    // Without patch separation, both patch discard options and all six excluded
                    // patch types are cleared; the exclusion list in MiscSettings is shared with
                    // the bar-code page.
                    if (!v)
                    {
                        IsDiscardPatchPageSet = false;
                        IsDiscardPatchBackSet = false;
                        PatchCodeExcludeTypeI = false;
                        PatchCodeExcludeTypeII = false;
                        PatchCodeExcludeTypeIII = false;
                        PatchCodeExcludeTypeIV = false;
                        PatchCodeExcludeTypeVI = false;
                        PatchCodeExcludeTypeT = false;
                    }
                });
            }
        }
        /// <summary>
        /// Shares the DiscardPatchPage code with IsBarCodeDiscardPatchPageSet.
        /// </summary>
        public bool IsDiscardPatchPageSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.DiscardPatchPage)); }
            set
            {
                this.SetDataObjectProperty(IsDiscardPatchPageSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.DiscardPatchPage);
                });
            }
        }
        /// <summary>
        /// Shares the DiscardPatchBack code with IsBarCodeDiscardPatchBackSet.
        /// </summary>
        public bool IsDiscardPatchBackSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.DiscardPatchBack)); }
            set
            {
                this.SetDataObjectProperty(IsDiscardPatchBackSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.DiscardPatchBack);
                });
            }
        }
        /// <summary>
        /// Maps to the BarCodeKeepAllKeywords code; no cascade ties it to
        /// IsBarCodeKeepCommonKeywordsSet.
        /// </summary>
        public bool IsBarCodeKeepKeywordsSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.BarCodeKeepAllKeywords)); }
            set
            {
                this.SetDataObjectProperty(IsBarCodeKeepKeywordsSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.BarCodeKeepAllKeywords);
                });
            }
        }
        /// <summary>
        /// Maps to the BarCodeRetainCommonKeywords code.
        /// </summary>
        public bool IsBarCodeKeepCommonKeywordsSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.BarCodeRetainCommonKeywords)); }
            set
            {
                this.SetDataObjectProperty(IsBarCodeKeepCommonKeywordsSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.BarCodeRetainCommonKeywords);
                });
            }
        }
        /// <summary>
        /// Maps to the BarCodeClearKeywordsForFolders code and is switched off when the bar-code
        /// process is cleared.
        /// </summary>
        public bool IsBarCodeClearKeywordsForFoldersSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.BarCodeClearKeywordsForFolders)); }
            set
            {
                this.SetDataObjectProperty(IsBarCodeClearKeywordsForFoldersSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.BarCodeClearKeywordsForFolders);
                });
            }
        }
        /// <summary>
        /// Has no code of its own: true exactly when neither append mode is set, e.g. false as soon
        /// as BarCodeAppendPage is present.
        /// </summary>
        public bool IsBarCodeNoAppendSet
        {
            get { return (!IsBarCodeAppendPageSet && !IsBarCodeAppendEntireDocumentSet); }
            set
            {
                this.SetDataObjectProperty(!value, value, delegate(bool v)
                {
                    // Only a true request changes anything: both append modes and the two append
                    // refinements are cleared, which makes the getter true; nothing is stored for
                    // false.
                    if (v)
                    {
                        IsBarCodeAppendEntireDocumentSet = false;
                        IsBarCodeAppendPageSet = false;
                        IsBarCodeAppendToBeginningSet = false;
                        IsBarCodeAppendSameBatchSet = false;
                    }
                });
            }
        }
        /// <summary>
        /// Maps to the BarCodeAppendEntireDocument code; it and append-page exclude each other.
        /// </summary>
        public bool IsBarCodeAppendEntireDocumentSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.BarCodeAppendEntireDocument)); }
            set
            {
                this.SetDataObjectProperty(IsBarCodeAppendEntireDocumentSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.BarCodeAppendEntireDocument);
                    // Turning whole-document append on clears page append, so at most one mode is
                    // set through these setters.
                    if (v)
                    {
                        IsBarCodeAppendPageSet = false;
                    }
                });
            }
        }
        /// <summary>
        /// Maps to the BarCodeAppendPage code.
        /// </summary>
        public bool IsBarCodeAppendPageSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.BarCodeAppendPage)); }
            set
            {
                this.SetDataObjectProperty(IsBarCodeAppendPageSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.BarCodeAppendPage);
                    // The mirror of the rule above: page append on clears whole-document append.
                    if (v)
                    {
                        IsBarCodeAppendEntireDocumentSet = false;
                    }
                });
            }
        }
        /// <summary>
        /// Maps to the BarCodeAppendSameBatch code and is cleared when IsBarCodeNoAppendSet is set
        /// to true.
        /// </summary>
        public bool IsBarCodeAppendSameBatchSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.BarCodeAppendSameBatch)); }
            set
            {
                this.SetDataObjectProperty(IsBarCodeAppendSameBatchSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.BarCodeAppendSameBatch);
                });
            }
        }
        /// <summary>
        /// Maps to the BarCodeAppendToBeginning code and is cleared with the append modes.
        /// </summary>
        public bool IsBarCodeAppendToBeginningSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.BarCodeAppendToBeginning)); }
            set
            {
                this.SetDataObjectProperty(IsBarCodeAppendToBeginningSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.BarCodeAppendToBeginning);
                });
            }
        }
        /// <summary>
        /// Maps to the BarCodeQueueNoRename code.
        /// </summary>
        public bool IsBarCodeQueueNoRenameSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.BarCodeQueueNoRename)); }
            set
            {
                this.SetDataObjectProperty(IsBarCodeQueueNoRenameSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.BarCodeQueueNoRename);
                });
            }
        }
        /// <summary>
        /// Maps to the SeparateOnBlank code.
        /// </summary>
        public bool IsBarCodeSeparateOnBlankSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.SeparateOnBlank)); }
            set
            {
                this.SetDataObjectProperty(IsBarCodeSeparateOnBlankSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.SeparateOnBlank);
                });
            }
        }
        /// <summary>
        /// Bar-code page view of the same DiscardBlankPage code as IsDiscardBlankPageSet.
        /// </summary>
        public bool IsBarCodeDiscardBlankPageSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.DiscardBlankPage)); }
            set
            {
                this.SetDataObjectProperty(IsBarCodeDiscardBlankPageSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.DiscardBlankPage);
                    // Clears the maintain-count option through the bar-code property, which writes
                    // the same MaintainBlankPageCount code as IsMaintainBlankPagesSet.
                    if (!v)
                    {
                        IsBarCodeMaintainBlankPagesSet = false;
                    }
                });
            }
        }
        /// <summary>
        /// Maps to the SeparateOnPatch code, the bar-code counterpart of IsSeparatePatchCodesSet.
        /// </summary>
        public bool IsBarCodeSeparateOnPatchSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.SeparateOnPatch)); }

            set
            {
                this.SetDataObjectProperty(IsBarCodeSeparateOnPatchSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.SeparateOnPatch);
                    // Clears the bar-code patch discard options, which share codes with the status
                    // pane ones, and the same six exclusion flags.
                    if (!v)
                    {
                        IsBarCodeDiscardPatchPageSet = false;
                        IsBarCodeDiscardPatchBackSet = false;
                        PatchCodeExcludeTypeI = false;
                        PatchCodeExcludeTypeII = false;
                        PatchCodeExcludeTypeIII = false;
                        PatchCodeExcludeTypeIV = false;
                        PatchCodeExcludeTypeVI = false;
                        PatchCodeExcludeTypeT = false;
                    }
                });
            }
        }
        /// <summary>
        /// Bar-code page view of the DiscardPatchPage code.
        /// </summary>
        public bool IsBarCodeDiscardPatchPageSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.DiscardPatchPage)); }
            set
            {
                this.SetDataObjectProperty(IsBarCodeDiscardPatchPageSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.DiscardPatchPage);
                });
            }
        }
        /// <summary>
        /// Bar-code page view of the DiscardPatchBack code.
        /// </summary>
        public bool IsBarCodeDiscardPatchBackSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.DiscardPatchBack)); }
            set
            {
                this.SetDataObjectProperty(IsBarCodeDiscardPatchBackSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.DiscardPatchBack);
                });
            }
        }
        /// <summary>
        /// Bar-code page view of the MaintainBlankPageCount code.
        /// </summary>
        public bool IsBarCodeMaintainBlankPagesSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.MaintainBlankPageCount)); }
            set
            {
                this.SetDataObjectProperty(IsBarCodeMaintainBlankPagesSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.MaintainBlankPageCount);
                });
            }
        }
        /// <summary>
        /// Maps to the BarCodeRevertInitialFormat code and is switched off when the bar-code
        /// process is cleared.
        /// </summary>
        public bool IsBarCodeRevertToInitialDocTypeSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.BarCodeRevertInitialFormat)); }
            set
            {
                this.SetDataObjectProperty(IsBarCodeRevertToInitialDocTypeSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.BarCodeRevertInitialFormat);
                });
            }
        }
        /// <summary>
        /// Maps to the BarcodeAudibleFeedback code.
        /// </summary>
        public bool IsBarCodeAudibleFeedbackSet
        {
            get { return (Settings.ActionSettings.Contains((long)BatchDocumentAction.BarcodeAudibleFeedback)); }
            set
            {
                this.SetDataObjectProperty(IsBarCodeAudibleFeedbackSet, value, delegate(bool v)
                {
                    SetSetting(v, Settings.ActionSettings, (long)BatchDocumentAction.BarcodeAudibleFeedback);
                });
            }
        }

        /// <summary>
        /// Patch types to exclude are kept as one comma-separated string under the
        /// ExcludePatchTypes key of MiscSettings; each of the six properties tests and edits one
        /// token of it.
        /// </summary>
        public bool PatchCodeExcludeTypeI
        {
            get
            {
                // Tokens match exactly after splitting, so "II,IV" splits to II and IV and does
                // not count as containing I.
                return Settings.MiscSettings.ContainsKey("ExcludePatchTypes") && Settings.MiscSettings["ExcludePatchTypes"].ToString().Split(',').Contains("I");
            }
            set
            {
                this.SetDataObjectProperty(PatchCodeExcludeTypeI, value, delegate(bool v)
                {
                    // Without the key, the list is created holding just this token.
                    if (Settings.MiscSettings.ContainsKey("ExcludePatchTypes"))
                    {
                        var strArr = Settings.MiscSettings["ExcludePatchTypes"].ToString().Split(',');
                        // The removal branch runs only when turning off a token that is present.
                        if (v == false && strArr.Contains("I"))
                        {
                            List<string> tempList = strArr.ToList();
                            // Empty entries are dropped too, so "I,,II" splits to I, empty and II
                            // and is rejoined as "II".
                            tempList.RemoveAll(s => s == "I" || s == String.Empty);
                            Settings.MiscSettings["ExcludePatchTypes"] = String.Join(",", tempList);
                        }
                        else
                        {
                            // The append branch puts a comma in front of the token unless the
                            // stored string is empty: "" becomes "I", and "II" becomes "II,I".
                            string temp = String.Empty;
                            if (Settings.MiscSettings["ExcludePatchTypes"].ToString().Length > 0)
                                temp = ",";
                            temp += "I";
                            // The stored object is joined with the new text through string
                            // concatenation, so its ToString form is kept.
                            Settings.MiscSettings["ExcludePatchTypes"] = Settings.MiscSettings["ExcludePatchTypes"] + temp;
                        }
                    }
                    else
                    {

                        Settings.MiscSettings.Add("ExcludePatchTypes", "I");
                    }
                });
            }
        }
        /// <summary>
        /// Same list handling as PatchCodeExcludeTypeI, with the token II.
        /// </summary>
        public bool PatchCodeExcludeTypeII
        {
            get
            {
                return Settings.MiscSettings.ContainsKey("ExcludePatchTypes") && Settings.MiscSettings["ExcludePatchTypes"].ToString().Split(',').Contains("II");
            }
            set
            {
                this.SetDataObjectProperty(PatchCodeExcludeTypeII, value, delegate(bool v)
                {
                    if (Settings.MiscSettings.ContainsKey("ExcludePatchTypes"))
                    {
                        var strArr = Settings.MiscSettings["ExcludePatchTypes"].ToString().Split(',');
                        // An exact token match, so "III" in the list does not count as II.
                        if (v == false && strArr.Contains("II"))
                        {
                            List<string> tempList = strArr.ToList();
                            // For example, "I,II,T" becomes "I,T".
                            tempList.RemoveAll(s => s == "II" || s == String.Empty);
                            Settings.MiscSettings["ExcludePatchTypes"] = String.Join(",", tempList);
                        }
                        else
                        {
                            // Same append rule: "I" becomes "I,II".
                            string temp = String.Empty;
                            if (Settings.MiscSettings["ExcludePatchTypes"].ToString().Length > 0)
                                temp = ",";
                            temp += "II";
                            Settings.MiscSettings["ExcludePatchTypes"] = Settings.MiscSettings["ExcludePatchTypes"] + temp;
                        }
                    }
                    else
                    {
                        Settings.MiscSettings.Add("ExcludePatchTypes", "II");
                    }
                });
            }
        }
        /// <summary>
        /// Same list handling as PatchCodeExcludeTypeI, with the token III.
        /// </summary>
        public bool PatchCodeExcludeTypeIII
        {
            get
            {
                return Settings.MiscSettings.ContainsKey("ExcludePatchTypes") && Settings.MiscSettings["ExcludePatchTypes"].ToString().Split(',').Contains("III");
            }
            set
            {
                this.SetDataObjectProperty(PatchCodeExcludeTypeIII, value, delegate(bool v)
                {
                    if (Settings.MiscSettings.ContainsKey("ExcludePatchTypes"))
                    {
                        var strArr = Settings.MiscSettings["ExcludePatchTypes"].ToString().Split(',');
                        if (v == false && strArr.Contains("III"))
                        {
                            List<string> tempList = strArr.ToList();
                            // For example, "III,IV" becomes "IV".
                            tempList.RemoveAll(s => s == "III" || s == String.Empty);
                            Settings.MiscSettings["ExcludePatchTypes"] = String.Join(",", tempList);
                        }
                        else
                        {
                            string temp = String.Empty;
                            if (Settings.MiscSettings["ExcludePatchTypes"].ToString().Length > 0)
                                temp = ",";
                            temp += "III";
                            Settings.MiscSettings["ExcludePatchTypes"] = Settings.MiscSettings["ExcludePatchTypes"] + temp;
                        }
                    }
                    else
                    {
                        Settings.MiscSettings.Add("ExcludePatchTypes", "III");
                    }
                });
            }
        }
        /// <summary>
        /// Same list handling as PatchCodeExcludeTypeI, with the token IV.
        /// </summary>
        public bool PatchCodeExcludeTypeIV
        {
            get
            {
                return Settings.MiscSettings.ContainsKey("ExcludePatchTypes") && Settings.MiscSettings["ExcludePatchTypes"].ToString().Split(',').Contains("IV");
            }
            set
            {
                this.SetDataObjectProperty(PatchCodeExcludeTypeIV, value, delegate(bool v)
                {
                    if (Settings.MiscSettings.ContainsKey("ExcludePatchTypes"))
                    {
                        var strArr = Settings.MiscSettings["ExcludePatchTypes"].ToString().Split(',');
                        if (v == false && strArr.Contains("IV"))
                        {
                            List<string> tempList = strArr.ToList();
                            // For example, "I,IV,VI" becomes "I,VI".
                            tempList.RemoveAll(s => s == "IV" || s == String.Empty);
                            Settings.MiscSettings["ExcludePatchTypes"] = String.Join(",", tempList);
                        }
                        else
                        {
                            string temp = String.Empty;
                            if (Settings.MiscSettings["ExcludePatchTypes"].ToString().Length > 0)
                                temp = ",";
                            temp += "IV";
                            Settings.MiscSettings["ExcludePatchTypes"] = Settings.MiscSettings["ExcludePatchTypes"] + temp;
                        }
                    }
                    else
                    {
                        Settings.MiscSettings.Add("ExcludePatchTypes", "IV");
                    }
                });
            }
        }
        /// <summary>
        /// Same list handling as PatchCodeExcludeTypeI, with the token VI; no V token is handled.
        /// </summary>
        public bool PatchCodeExcludeTypeVI
        {
            get
            {
                return Settings.MiscSettings.ContainsKey("ExcludePatchTypes") && Settings.MiscSettings["ExcludePatchTypes"].ToString().Split(',').Contains("VI");
            }
            set
            {
                this.SetDataObjectProperty(PatchCodeExcludeTypeVI, value, delegate(bool v)
                {
                    if (Settings.MiscSettings.ContainsKey("ExcludePatchTypes"))
                    {
                        var strArr = Settings.MiscSettings["ExcludePatchTypes"].ToString().Split(',');
                        if (v == false && strArr.Contains("VI"))
                        {
                            List<string> tempList = strArr.ToList();
                            // For example, "VI" becomes an empty string, which the getters then
                            // read as no exclusions.
                            tempList.RemoveAll(s => s == "VI" || s == String.Empty);
                            Settings.MiscSettings["ExcludePatchTypes"] = String.Join(",", tempList);
                        }
                        else
                        {
                            string temp = String.Empty;
                            if (Settings.MiscSettings["ExcludePatchTypes"].ToString().Length > 0)
                                temp = ",";
                            temp += "VI";
                            Settings.MiscSettings["ExcludePatchTypes"] = Settings.MiscSettings["ExcludePatchTypes"] + temp;
                        }
                    }
                    else
                    {
                        Settings.MiscSettings.Add("ExcludePatchTypes", "VI");
                    }
                });
            }
        }
        /// <summary>
        /// Same list handling as PatchCodeExcludeTypeI, with the token T.
        /// </summary>
        public bool PatchCodeExcludeTypeT
        {
            get
            {
                return Settings.MiscSettings.ContainsKey("ExcludePatchTypes") && Settings.MiscSettings["ExcludePatchTypes"].ToString().Split(',').Contains("T");
            }
            set
            {
                this.SetDataObjectProperty(PatchCodeExcludeTypeT, value, delegate(bool v)
                {
                    if (Settings.MiscSettings.ContainsKey("ExcludePatchTypes"))
                    {
                        var strArr = Settings.MiscSettings["ExcludePatchTypes"].ToString().Split(',');
                        if (v == false && strArr.Contains("T"))
                        {
                            List<string> tempList = strArr.ToList();
                            // For example, "T,I" becomes "I".
                            tempList.RemoveAll(s => s == "T" || s == String.Empty);
                            Settings.MiscSettings["ExcludePatchTypes"] = String.Join(",", tempList);
                        }
                        else
                        {
                            string temp = String.Empty;
                            if (Settings.MiscSettings["ExcludePatchTypes"].ToString().Length > 0)
                                temp = ",";
                            temp += "T";
                            Settings.MiscSettings["ExcludePatchTypes"] = Settings.MiscSettings["ExcludePatchTypes"] + temp;
                        }
                    }
                    else
                    {
                        Settings.MiscSettings.Add("ExcludePatchTypes", "T");
                    }
                });
            }
        }
        #endregion

        #region Default Ops
        /// <summary>
        /// Clears this step's pre-index choice when the removed type is the one selected, then lets
        /// the base class do its own removal.
        /// </summary>
        internal override void RemoveDocumentTypeFromStep(DocumentType documentType)
        {
            // Compares with ==, against the type that ScanProcess reports as selected.
            if (documentType == SelectedDocumentType)
            {
                // Writes ID 0 under PreIndexDocumentTypeID, then switches off the DefaultPreindex
                // code, so the step does not keep pre-index as the default without a document
                // type.
                SelectedDocumentType = null;
                IsDefaultPreindexSet = false;
            }
            // Runs after the local reset, so the base removal already sees the cleared selection.
            base.RemoveDocumentTypeFromStep(documentType);
        }
        #endregion
    }
}
