/*
 * Presents a status step's bar-code options as separate properties over two stores on the step's
 * Settings. Flags are enum codes, cast to long, that are either present in or absent from
 * ActionSettings. The blank-page threshold, the selected process ID and the patch-exclusion list
 * are keys in MiscSettings. Every setter hands the current value, the requested value and a write
 * callback to SetDataObjectProperty, so getters read the stored settings directly rather than any
 * field of this class. Some setters cascade into others: enabling one append mode clears the
 * other, and disabling blank-page discard or patch separation clears the options that depend on
 * it. Turning on the client-processing flag first runs ResetAllBarCodeProperties, which walks the
 * options back to their defaults through these same setters.
 */
namespace Meldanix.Configuration.Repository.Items
{
    using System.Linq;
    using Meldanix.Common;
    using Meldanix.Common.Core;

    /// <summary>
    /// Wraps a base status step and exposes its bar-code options as bindable flags; boolean options
    /// live as entries in Settings.ActionSettings and valued options as keys in
    /// Settings.MiscSettings.
    /// </summary>
    internal class BarCodeStatusStep : StatusStep
    {
        /// <summary>
        /// The same baseStep is passed to the base constructor and then linked back to this
        /// wrapper, so the two objects refer to each other; every property below works on the
        /// inherited Settings.
        /// </summary>
        public BarCodeStatusStep(StatusStep baseStep)
            : base(baseStep)
        {
            // Registers this wrapper on the base step so the base can reach its specific form.
            baseStep.SpecificStep = this;
        }

        /// <summary>
        /// Most flags share one shape. The getter tests whether the code is in ActionSettings, and
        /// the setter's callback passes the new value, the ActionSettings list and the code to
        /// SetSetting. A new option can copy this shape with its own enum member.
        /// </summary>
        public bool IsBarCodeKeepKeywordsSet
        {
            get => this.Settings.ActionSettings.Contains((long)BatchDocumentStepSettings.ActionSettingsEnum.BarCodeKeepKeywordsEnable);
            set => this.SetDataObjectProperty(this.IsBarCodeKeepKeywordsSet, value, v => SetSetting(v, this.Settings.ActionSettings, (long)BatchDocumentStepSettings.ActionSettingsEnum.BarCodeKeepKeywordsEnable));
        }

        /// <summary>
        /// Independent of IsBarCodeKeepKeywordsSet: neither setter touches the other's code, so
        /// both can be stored at once.
        /// </summary>
        public bool IsBarCodeKeepCommonKeywordsSet
        {
            get => this.Settings.ActionSettings.Contains((long)BatchDocumentStepSettings.ActionSettingsEnum.BarCodeKeepCommonKeywordsEnable);
            set => this.SetDataObjectProperty(this.IsBarCodeKeepCommonKeywordsSet, value, v => SetSetting(v, this.Settings.ActionSettings, (long)BatchDocumentStepSettings.ActionSettingsEnum.BarCodeKeepCommonKeywordsEnable));
        }

        /// <summary>
        /// A plain flag with no cascade in either direction; it is cleared by
        /// ResetAllBarCodeProperties along with the keyword flags.
        /// </summary>
        public bool IsBarCodeClearKeywordsForFoldersSet
        {
            get => this.Settings.ActionSettings.Contains((long)BatchDocumentStepSettings.ActionSettingsEnum.BarCodeClearForFolders);
            set => this.SetDataObjectProperty(this.IsBarCodeClearKeywordsForFoldersSet, value, v => SetSetting(v, this.Settings.ActionSettings, (long)BatchDocumentStepSettings.ActionSettingsEnum.BarCodeClearForFolders));
        }

        /// <summary>
        /// Has no code of its own in ActionSettings. For example, with only BarCodeAppendPage
        /// stored the getter reads false, and after assigning true none of the four append-related
        /// codes remain.
        /// </summary>
        public bool IsBarCodeNoAppendSet
        {
            // Derived rather than stored: no-append is true exactly when neither append mode's
            // flag is in ActionSettings.
            get => !this.IsBarCodeAppendPageSet && !this.IsBarCodeAppendEntireDocumentSet;
            // The old value passed is the negation of the new one, so the change callback runs on
            // every assignment; setting false changes nothing, and only true clears the append
            // options.
            set => this.SetDataObjectProperty(!value, value, (v) =>
            {
                // v is the assigned value, so assigning false is a no-op; no-append can only
                // become false again by turning on one of the append-mode setters.
                if (v)
                {
                    // Clearing both append modes here makes the getter read true afterwards;
                    // beginning and same-batch are cleared too because they only qualify an
                    // append.
                    this.IsBarCodeAppendEntireDocumentSet = false;
                    // Each assignment runs its own setter, and those setters cascade only on true.
                    // Clearing both modes one after the other therefore triggers no further
                    // changes.
                    this.IsBarCodeAppendPageSet = false;
                    // These two getters do not depend on no-append, so without clearing them here
                    // a beginning or same-batch code would stay in ActionSettings with no append
                    // mode on.
                    this.IsBarCodeAppendToBeginningSet = false;
                    this.IsBarCodeAppendSameBatchSet = false;
                }
            });
        }

        /// <summary>
        /// One of two append modes; the getter tests only for BarCodeAppendEntireDocument and reads
        /// nothing about page mode.
        /// </summary>
        public bool IsBarCodeAppendEntireDocumentSet
        {
            get => this.Settings.ActionSettings.Contains((long)BatchDocumentStepSettings.ActionSettingsEnum.BarCodeAppendEntireDocument);
            set => this.SetDataObjectProperty(this.IsBarCodeAppendEntireDocumentSet, value, (v) =>
            {
                // The own code is written before the other mode is cleared. The nested assignment
                // is a separate SetDataObjectProperty call on the page flag, not a direct list
                // edit.
                SetSetting(v, this.Settings.ActionSettings, (long)BatchDocumentStepSettings.ActionSettingsEnum.BarCodeAppendEntireDocument);
                if (v)
                {
                    // Entire-document and page append are mutually exclusive; turning one on turns
                    // the other off.
                    this.IsBarCodeAppendPageSet = false;
                }
            });
        }

        /// <summary>
        /// The second append mode, kept exclusive with entire-document append by the cascade in
        /// each setter.
        /// </summary>
        public bool IsBarCodeAppendPageSet
        {
            get => this.Settings.ActionSettings.Contains((long)BatchDocumentStepSettings.ActionSettingsEnum.BarCodeAppendPage);
            set => this.SetDataObjectProperty(this.IsBarCodeAppendPageSet, value, (v) =>
            {
                 SetSetting(v, this.Settings.ActionSettings, (long)BatchDocumentStepSettings.ActionSettingsEnum.BarCodeAppendPage);
                 // Recursion ends here as well: the nested call passes false, and the false path
                 // only writes via SetSetting.
                 if (v)
                 {
                     // Mirror of the entire-document setter, so at most one append mode is ever
                     // stored.
                     this.IsBarCodeAppendEntireDocumentSet = false;
                 }
            });
        }

        /// <summary>
        /// Same-batch only qualifies an append, but this setter does not check for an append mode.
        /// It can be stored while IsBarCodeNoAppendSet reads true, until no-append is assigned true
        /// again.
        /// </summary>
        public bool IsBarCodeAppendSameBatchSet
        {
            get => this.Settings.ActionSettings.Contains((long)BatchDocumentStepSettings.ActionSettingsEnum.BarCodeAppendSameBatch);
            set => this.SetDataObjectProperty(this.IsBarCodeAppendSameBatchSet, value, (v) => SetSetting(v, this.Settings.ActionSettings, (long)BatchDocumentStepSettings.ActionSettingsEnum.BarCodeAppendSameBatch));
        }

        /// <summary>
        /// Like same-batch, this qualifier can be set on its own; only the no-append setter and the
        /// reset clear it as a side effect.
        /// </summary>
        public bool IsBarCodeAppendToBeginningSet
        {
            get => this.Settings.ActionSettings.Contains((long)BatchDocumentStepSettings.ActionSettingsEnum.BarCodeAppendToBeginningOfDoc);
            set => this.SetDataObjectProperty(this.IsBarCodeAppendToBeginningSet, value, (v) => SetSetting(v, this.Settings.ActionSettings, (long)BatchDocumentStepSettings.ActionSettingsEnum.BarCodeAppendToBeginningOfDoc));
        }

        /// <summary>
        /// A plain flag with no dependents and no cascade.
        /// </summary>
        public bool IsBarCodeQueueNoRenameSet
        {
            get => this.Settings.ActionSettings.Contains((long)BatchDocumentStepSettings.ActionSettingsEnum.BarCodeQueueNoRename);
            set => this.SetDataObjectProperty(this.IsBarCodeQueueNoRenameSet, value, (v) => SetSetting(v, this.Settings.ActionSettings, (long)BatchDocumentStepSettings.ActionSettingsEnum.BarCodeQueueNoRename));
        }

        /// <summary>
        /// Independent of IsBarCodeDiscardBlankPageSet; neither setter changes the other's code.
        /// </summary>
        public bool IsBarCodeSeparateOnBlankSet
        {
            get => this.Settings.ActionSettings.Contains((long)BatchDocumentStepSettings.ActionSettingsEnum.BarCodeSeparateOnBlankPages);
            set => this.SetDataObjectProperty(this.IsBarCodeSeparateOnBlankSet, value, (v) => SetSetting(v, this.Settings.ActionSettings, (long)BatchDocumentStepSettings.ActionSettingsEnum.BarCodeSeparateOnBlankPages));
        }

        public bool IsBarCodeDiscardBlankPageSet
        {
            get => this.Settings.ActionSettings.Contains((long)BatchDocumentStepSettings.ActionSettingsEnum.BarCodeDiscardBlankPage);
            set => this.SetDataObjectProperty(this.IsBarCodeDiscardBlankPageSet, value, (v) =>
            {
                // The discard code is written before the dependent flag is touched, so when
                // discard is turned off both codes are gone by the time the callback returns.
                SetSetting(v, this.Settings.ActionSettings, (long)BatchDocumentStepSettings.ActionSettingsEnum.BarCodeDiscardBlankPage);

                // Maintaining blank pages is tied to discarding them, so turning discard off also
                // drops the maintain flag.
                if (!v)
                {
                    // Only the off direction cascades; turning discard back on leaves maintain off
                    // until it is set again.
                    this.IsBarCodeMaintainBlankPagesSet = false;
                }
            });
        }

        public bool IsBarCodeSeparateOnPatchSet
        {
            get => this.Settings.ActionSettings.Contains((long)BatchDocumentStepSettings.ActionSettingsEnum.BarCodeSeparateOnPatchPage);
            set => this.SetDataObjectProperty(this.IsBarCodeSeparateOnPatchSet, value, (v) =>
            {
                // Like the blank-page link, the dependency runs one way: the dependent setters
                // below never turn separation on.
                SetSetting(v, this.Settings.ActionSettings, (long)BatchDocumentStepSettings.ActionSettingsEnum.BarCodeSeparateOnPatchPage);
                // All patch-page options depend on separating on patch pages, so turning it off
                // clears them; turning it on restores none of them.
                if (!v)
                {
                    // The two discard flags go through their plain setters. Each exclusion
                    // property instead edits the shared ExcludePatchTypes string; for instance the
                    // TypeI assignment turns a stored "I,T" into "T".
                    this.IsBarCodeDiscardPatchPageSet = false;
                    this.IsBarCodeDiscardPatchBackSet = false;
                    this.PatchCodeExcludeTypeI = false;
                    this.PatchCodeExcludeTypeII = false;
                    this.PatchCodeExcludeTypeIII = false;
                    this.PatchCodeExcludeTypeIV = false;
                    this.PatchCodeExcludeTypeVI = false;
                    this.PatchCodeExcludeTypeT = false;
                }
            });
        }

        /// <summary>
        /// Setting this true does not turn on IsBarCodeSeparateOnPatchSet; the only link is that
        /// setter's off branch clearing this one.
        /// </summary>
        public bool IsBarCodeDiscardPatchPageSet
        {
            get => this.Settings.ActionSettings.Contains((long)BatchDocumentStepSettings.ActionSettingsEnum.BarCodeDiscardPatchPage);
            set => this.SetDataObjectProperty(this.IsBarCodeDiscardPatchPageSet, value, (v) => SetSetting(v, this.Settings.ActionSettings, (long)BatchDocumentStepSettings.ActionSettingsEnum.BarCodeDiscardPatchPage));
        }

        /// <summary>
        /// Treated like the patch-page discard: a plain flag that the separation setter clears when
        /// separation is turned off.
        /// </summary>
        public bool IsBarCodeDiscardPatchBackSet
        {
            get => this.Settings.ActionSettings.Contains((long)BatchDocumentStepSettings.ActionSettingsEnum.BarCodeDiscardPatchBack);
            set => this.SetDataObjectProperty(this.IsBarCodeDiscardPatchBackSet, value, (v) => SetSetting(v, this.Settings.ActionSettings, (long)BatchDocumentStepSettings.ActionSettingsEnum.BarCodeDiscardPatchBack));
        }

        /// <summary>
        /// Setting this true does not require discard to be on; the only link is the discard setter
        /// clearing it.
        /// </summary>
        public bool IsBarCodeMaintainBlankPagesSet
        {
            get => this.Settings.ActionSettings.Contains((long)BatchDocumentStepSettings.ActionSettingsEnum.BarCodeMaintainBlankPages);
            set => this.SetDataObjectProperty(this.IsBarCodeMaintainBlankPagesSet, value, (v) => SetSetting(v, this.Settings.ActionSettings, (long)BatchDocumentStepSettings.ActionSettingsEnum.BarCodeMaintainBlankPages));
        }

        /// <summary>
        /// A plain flag with no dependents and no cascade.
        /// </summary>
        public bool IsBarCodeRevertToInitialDocTypeSet
        {
            get => this.Settings.ActionSettings.Contains((long)BatchDocumentStepSettings.ActionSettingsEnum.BarCodeRevertToInitialDocType);
            set => this.SetDataObjectProperty(this.IsBarCodeRevertToInitialDocTypeSet, value, (v) => SetSetting(v, this.Settings.ActionSettings, (long)BatchDocumentStepSettings.ActionSettingsEnum.BarCodeRevertToInitialDocType));
        }

        /// <summary>
        /// A plain flag with no dependents and no cascade.
        /// </summary>
        public bool IsBarCodeAudibleFeedbackSet
        {
            get => this.Settings.ActionSettings.Contains((long)BatchDocumentStepSettings.ActionSettingsEnum.BarCodeAudibleFeedback);
            set => this.SetDataObjectProperty(this.IsBarCodeAudibleFeedbackSet, value, (v) => SetSetting(v, this.Settings.ActionSettings, (long)BatchDocumentStepSettings.ActionSettingsEnum.BarCodeAudibleFeedback));
        }

        /// <summary>
        /// Unboxing with (long) requires the stored object to be a boxed long. The setter writes v,
        /// which is a long, so values written here read back correctly.
        /// </summary>
        public long BlankPageThreshold
        {
            // A missing key reads as 0, the same value the reset writes.
            get => this.Settings.MiscSettings.ContainsKey("BlankPageThreshold") ? (long)this.Settings.MiscSettings["BlankPageThreshold"] : 0L;
            set => this.SetDataObjectProperty(this.BlankPageThreshold, value, (v) =>
            {
                // Values outside 0..250000 are silently ignored and the stored threshold stays
                // unchanged, e.g. 300000 or -1 leave the earlier value in place.
                if (v >= 0 && v <= 250000 /*Blank Page Threshold Limit = 250000 */)
                {
                    // Branching on ContainsKey keeps a single entry under this key, whether this
                    // is the first write or a later one.
                    if (this.Settings.MiscSettings.ContainsKey("BlankPageThreshold"))
                    {
                        this.Settings.MiscSettings["BlankPageThreshold"] = v;
                    }
                    else
                    {
                        this.Settings.MiscSettings.Add("BlankPageThreshold", v);
                    }
                }
            });
        }

        /// <summary>
        /// Only the process ID is kept in MiscSettings. The getter resolves it by DatabaseID
        /// against BarCodeProcesses, which is not declared in this class.
        /// </summary>
        public BarCodeProcess SelectedBarCodeProcess
        {
            get
            {
                // For example, with ID 0 stored after a clear, the lookup returns the first
                // process whose DatabaseID is 0, or null if there is none.
                if (this.Settings.MiscSettings.ContainsKey("BarCodeProcessID"))
                {
                    // Returns null when the stored ID matches no entry in BarCodeProcesses, as
                    // well as when the key is absent.
                    return this.BarCodeProcesses.FirstOrDefault(match => match.DatabaseID == (long)this.Settings.MiscSettings["BarCodeProcessID"]);
                }
                else
                {
                    return null;
                }
            }

            set
            {
                // Null is stored as ID 0, so clearing the selection keeps the key with 0 instead
                // of removing it.
                long id = value != null ? value.DatabaseID : 0;
                // The old value handed over is the stored ID, or 0 when the key is absent. Unlike
                // BlankPageThreshold, the callback writes through the indexer without a
                // ContainsKey check.
                this.SetDataObjectProperty(this.Settings.MiscSettings.ContainsKey("BarCodeProcessID") ? (long)this.Settings.MiscSettings["BarCodeProcessID"] : 0L, id, v => this.Settings.MiscSettings["BarCodeProcessID"] = v);
            }
        }

        public bool PatchCodeExcludeTypeI
        {
            // ExcludePatchTypes is a comma-separated list of type codes such as "I,III,T";
            // membership is by exact token, so "II" does not match "I".
            get => this.Settings.MiscSettings.ContainsKey("ExcludePatchTypes") && this.Settings.MiscSettings["ExcludePatchTypes"].ToString().Split(new char[] { ',' }).Contains("I");

            // All six exclusion properties read and write this one MiscSettings key, so each
            // setter must change only its own token and keep the others.
            set => this.SetDataObjectProperty(this.PatchCodeExcludeTypeI, value, (v) =>
            {
                if (this.Settings.MiscSettings.ContainsKey("ExcludePatchTypes"))
                {
                    // The same pattern repeats for each patch type below; only the token differs.
                    var allTypes = this.Settings.MiscSettings["ExcludePatchTypes"].ToString().Split(new char[] { ',' });
                    if (!v && allTypes.Contains("I"))
                    {
                        var toRemove = allTypes.ToList();
                        // Empty tokens are dropped too, so a string like ",I" or "I,,II" is
                        // normalised on removal: "I,,II" becomes "II".
                        toRemove.RemoveAll(s => s == "I" || s == string.Empty);
                        this.Settings.MiscSettings["ExcludePatchTypes"] = string.Join(",", toRemove);
                        // Without this return, the code below would append the token that was just
                        // removed.
                        return;
                    }

                    // Reached when setting true, or when setting false with the token absent; in
                    // the false case the token is still appended.
                    string prefix = string.Empty;
                    // The comma is added only when the list is non-empty, so "" becomes "I" and
                    // "II" becomes "II,I".
                    if (this.Settings.MiscSettings["ExcludePatchTypes"].ToString().Length > 0)
                    {
                        prefix = ",";
                    }

                    prefix += "I";
                    // Tokens keep the order in which types were added. Getters split on commas and
                    // test membership, so that order never changes what they report.
                    this.Settings.MiscSettings["ExcludePatchTypes"] = this.Settings.MiscSettings["ExcludePatchTypes"]?.ToString() + prefix;
                }
                else
                {
                    // First exclusion creates the key; the same branch runs for false when the key
                    // is absent.
                    this.Settings.MiscSettings.Add("ExcludePatchTypes", "I");
                }
            });
        }

        /// <summary>
        /// Follows the TypeI pattern with token "II". Exact-token matching keeps "II" from being
        /// found inside "III" or "VII".
        /// </summary>
        public bool PatchCodeExcludeTypeII
        {
            get => this.Settings.MiscSettings.ContainsKey("ExcludePatchTypes") && this.Settings.MiscSettings["ExcludePatchTypes"].ToString().Split(new char[] { ',' }).Contains("II");

            set => this.SetDataObjectProperty(this.PatchCodeExcludeTypeII, value, (v) =>
            {
                if (this.Settings.MiscSettings.ContainsKey("ExcludePatchTypes"))
                {
                    var allTypes = this.Settings.MiscSettings["ExcludePatchTypes"].ToString().Split(new char[] { ',' });

                    if (!v && allTypes.Contains("II"))
                    {
                        var toRemove = allTypes.ToList();
                        // For example, "I,II,III" with II removed becomes "I,III".
                        toRemove.RemoveAll(s => s == "II" || s == string.Empty);
                        this.Settings.MiscSettings["ExcludePatchTypes"] = string.Join(",", toRemove);
                        return;
                    }

                    string prefix = string.Empty;
                    if (this.Settings.MiscSettings["ExcludePatchTypes"].ToString().Length > 0)
                    {
                        prefix = ",";
                    }

                    prefix += "II";
                    this.Settings.MiscSettings["ExcludePatchTypes"] = this.Settings.MiscSettings["ExcludePatchTypes"]?.ToString() + prefix;
                }
                else
                {
                    this.Settings.MiscSettings.Add("ExcludePatchTypes", "II");
                }
            });
        }

        /// <summary>
        /// Same pattern with token "III"; "I" and "II" are separate tokens and are not affected by
        /// this setter.
        /// </summary>
        public bool PatchCodeExcludeTypeIII
        {
            get => this.Settings.MiscSettings.ContainsKey("ExcludePatchTypes") && this.Settings.MiscSettings["ExcludePatchTypes"].ToString().Split(new char[] { ',' }).Contains("III");

            set => this.SetDataObjectProperty(this.PatchCodeExcludeTypeIII, value, (v) =>
            {
                if (this.Settings.MiscSettings.ContainsKey("ExcludePatchTypes"))
                {
                    var allTypes = this.Settings.MiscSettings["ExcludePatchTypes"].ToString().Split(new char[] { ',' });
                    if (!v && allTypes.Contains("III"))
                    {
                        var toRemove = allTypes.ToList();
                        // For example, "III,T" with III removed becomes "T".
                        toRemove.RemoveAll(s => s == "III" || s == string.Empty);
                        this.Settings.MiscSettings["ExcludePatchTypes"] = string.Join(",", toRemove);
                        return;
                    }

                    string prefix = string.Empty;
                    if (this.Settings.MiscSettings["ExcludePatchTypes"].ToString().Length > 0)
                    {
                        prefix = ",";
                    }

                    prefix += "III";
                    this.Settings.MiscSettings["ExcludePatchTypes"] = this.Settings.MiscSettings["ExcludePatchTypes"]?.ToString() + prefix;
                }
                else
                {
                    this.Settings.MiscSettings.Add("ExcludePatchTypes", "III");
                }
            });
        }

        /// <summary>
        /// Same pattern with token "IV"; "IV" and "VI" are distinct tokens even though they share
        /// letters.
        /// </summary>
        public bool PatchCodeExcludeTypeIV
        {
            get => this.Settings.MiscSettings.ContainsKey("ExcludePatchTypes") && this.Settings.MiscSettings["ExcludePatchTypes"].ToString().Split(new char[] { ',' }).Contains("IV");

            set => this.SetDataObjectProperty(this.PatchCodeExcludeTypeIV, value, (v) =>
            {
                if (this.Settings.MiscSettings.ContainsKey("ExcludePatchTypes"))
                {
                    var allTypes = this.Settings.MiscSettings["ExcludePatchTypes"].ToString().Split(new char[] { ',' });
                    if (!v && allTypes.Contains("IV"))
                    {
                        var toRemove = allTypes.ToList();
                        // For example, "IV,VI" with IV removed becomes "VI", leaving the type VI
                        // exclusion in place.
                        toRemove.RemoveAll(s => s == "IV" || s == string.Empty);
                        this.Settings.MiscSettings["ExcludePatchTypes"] = string.Join(",", toRemove);
                        return;
                    }

                    string prefix = string.Empty;
                    if (this.Settings.MiscSettings["ExcludePatchTypes"].ToString().Length > 0)
                    {
                        prefix = ",";
                    }

                    prefix += "IV";
                    this.Settings.MiscSettings["ExcludePatchTypes"] = this.Settings.MiscSettings["ExcludePatchTypes"]?.ToString() + prefix;
                }
                else
                {
                    this.Settings.MiscSettings.Add("ExcludePatchTypes", "IV");
                }
            });
        }

        /// <summary>
        /// Same pattern with token "VI".
        /// </summary>
        public bool PatchCodeExcludeTypeVI
        {
            get => this.Settings.MiscSettings.ContainsKey("ExcludePatchTypes") && this.Settings.MiscSettings["ExcludePatchTypes"].ToString().Split(new char[] { ',' }).Contains("VI");

            set => this.SetDataObjectProperty(this.PatchCodeExcludeTypeVI, value, (v) =>
            {
                if (this.Settings.MiscSettings.ContainsKey("ExcludePatchTypes"))
                {
                    var allTypes = this.Settings.MiscSettings["ExcludePatchTypes"].ToString().Split(new char[] { ',' });
                    if (!v && allTypes.Contains("VI"))
                    {
                        var toRemove = allTypes.ToList();
                        // Removing the last token leaves an empty string rather than deleting the
                        // key; a later addition then finds Length 0 and writes the token without a
                        // comma.
                        toRemove.RemoveAll(s => s == "VI" || s == string.Empty);
                        this.Settings.MiscSettings["ExcludePatchTypes"] = string.Join(",", toRemove);
                        return;
                    }

                    string prefix = string.Empty;
                    if (this.Settings.MiscSettings["ExcludePatchTypes"].ToString().Length > 0)
                    {
                        prefix = ",";
                    }

                    prefix += "VI";
                    this.Settings.MiscSettings["ExcludePatchTypes"] = this.Settings.MiscSettings["ExcludePatchTypes"]?.ToString() + prefix;
                }
                else
                {
                    this.Settings.MiscSettings.Add("ExcludePatchTypes", "VI");
                }
            });
        }

        /// <summary>
        /// Same pattern with token "T", the only letter-type code in the list.
        /// </summary>
        public bool PatchCodeExcludeTypeT
        {
            get => this.Settings.MiscSettings.ContainsKey("ExcludePatchTypes") && this.Settings.MiscSettings["ExcludePatchTypes"].ToString().Split(new char[] { ',' }).Contains("T");

            set => this.SetDataObjectProperty(this.PatchCodeExcludeTypeT, value, (v) =>
            {
                if (this.Settings.MiscSettings.ContainsKey("ExcludePatchTypes"))
                {
                    var allTypes = this.Settings.MiscSettings["ExcludePatchTypes"].ToString().Split(new char[] { ',' });
                    if (!v && allTypes.Contains("T"))
                    {
                        var toRemove = allTypes.ToList();
                        toRemove.RemoveAll(s => s == "T" || s == string.Empty);
                        this.Settings.MiscSettings["ExcludePatchTypes"] = string.Join(",", toRemove);
                        return;
                    }

                    string prefix = string.Empty;
                    if (this.Settings.MiscSettings["ExcludePatchTypes"].ToString().Length > 0)
                    {
                        prefix = ",";
                    }

                    prefix += "T";
                    // For example, "I,IV" becomes "I,IV,T".
                    this.Settings.MiscSettings["ExcludePatchTypes"] = this.Settings.MiscSettings["ExcludePatchTypes"]?.ToString() + prefix;
                }
                else
                {
                    this.Settings.MiscSettings.Add("ExcludePatchTypes", "T");
                }
            });
        }

        public bool ProcessBarCodesWithOnBaseClient
        {
            get => this.Settings.ActionSettings.Contains((long)BatchDocumentStepSettings.ActionSettingsEnum.ProcessBarCodesWithOnBaseClient);
            set
            {
                // The reset runs before the flag is stored, so every bar-code option is back at
                // its default by the time this flag is set.
                if (value)
                {
                    // Only turning the flag on triggers the reset; turning it off later restores
                    // none of the earlier options.
                    this.ResetAllBarCodeProperties();
                }

                // By this point the reset's own SetDataObjectProperty calls have finished, so this
                // flag change comes last.
                this.SetDataObjectProperty(this.ProcessBarCodesWithOnBaseClient, value, v => SetSetting(v, this.Settings.ActionSettings, (long)BatchDocumentStepSettings.ActionSettingsEnum.ProcessBarCodesWithOnBaseClient));
            }
        }

        /// <summary>
        /// Restores every bar-code option to its default; the order matters only through the
        /// dependent setters, which clear the same flags again.
        /// </summary>
        private void ResetAllBarCodeProperties()
        {
            // The selection is cleared first, before any ActionSettings flags; its setter stores
            // an ID rather than removing the key.
            this.SelectedBarCodeProcess = null;
            // The three keyword flags have no cascades, so their order does not matter.
            this.IsBarCodeKeepKeywordsSet = false;
            this.IsBarCodeKeepCommonKeywordsSet = false;
            this.IsBarCodeClearKeywordsForFoldersSet = false;
            // Setting true clears all four append flags in one step, which the next lines repeat.
            this.IsBarCodeNoAppendSet = true;
            this.IsBarCodeAppendEntireDocumentSet = false;
            this.IsBarCodeAppendPageSet = false;
            this.IsBarCodeAppendToBeginningSet = false;
            this.IsBarCodeAppendSameBatchSet = false;
            // Separate-on-blank is cleared separately from discard; neither setter affects the
            // other.
            this.IsBarCodeSeparateOnBlankSet = false;
            // 0 is in the accepted range, so this always stores 0.
            this.BlankPageThreshold = 0;
            // Turning discard off cascades into maintain off, which the next assignment repeats.
            this.IsBarCodeDiscardBlankPageSet = false;
            this.IsBarCodeMaintainBlankPagesSet = false;
            // Turning separation off cascades to both patch discards and all six exclusions, which
            // the following assignments repeat one by one.
            this.IsBarCodeSeparateOnPatchSet = false;
            this.IsBarCodeDiscardPatchPageSet = false;
            this.IsBarCodeDiscardPatchBackSet = false;
            this.PatchCodeExcludeTypeI = false;
            this.PatchCodeExcludeTypeII = false;
            this.PatchCodeExcludeTypeIII = false;
            this.PatchCodeExcludeTypeIV = false;
            this.PatchCodeExcludeTypeVI = false;
            this.PatchCodeExcludeTypeT = false;
            // The last reset step; the calling setter stores its own flag only after this method
            // returns.
            this.IsBarCodeRevertToInitialDocTypeSet = false;
        }
    }
}
