/*
 * Holds the settings of one batch document step: its action, number lists for action and step
 * settings, a collection of configurations and a string-keyed bag of other values. Every
 * collection starts empty rather than null, and DeepClone gives a copy with new containers while
 * the items in them are shared.
 */
namespace Meldanix.Common.Core
{
    public class BatchDocumentStepSettings
    {
        public Meldanix.Common.Core.BatchDocumentAction Action { get; set; }
        /// <summary>
        /// Option numbers for the step, such as a bar code step's ActionSettingsEnum values; it
        /// starts empty, and a null set by a caller is carried over as null by DeepClone.
        /// </summary>
        public System.Collections.Generic.List<long> ActionSettings { get; set; } = new System.Collections.Generic.List<long>();
        /// <summary>
        /// The numbers a bar code step keeps in ActionSettings for its options: the numbers the
        /// server's bar code step settings (BarCodeStepSettings) read them under, from
        /// BatchDocumentAction and BatchDocumentActionSettingsFlagOption. No caller or data shows
        /// the number of ProcessBarCodesWithOnBaseClient, so it takes one above both.
        /// </summary>
        public enum ActionSettingsEnum : long
        {
            /// <summary>
            /// Each member takes the number of the BatchDocumentAction or flag option it stands
            /// for, so a value read from ActionSettings casts between the enums without a table;
            /// for example BarCodeAppendPage equals BarcodeAppendMatches, 2.
            /// </summary>
            BarCodeKeepKeywordsEnable = (long)BatchDocumentAction.BarCodeKeepAllKeywords,
            BarCodeKeepCommonKeywordsEnable = (long)BatchDocumentAction.BarCodeRetainCommonKeywords,
            BarCodeClearForFolders = (long)BatchDocumentAction.BarCodeClearKeywordsForFolders,
            /// <summary>
            /// The four append members come from BatchDocumentActionSettingsFlagOption, numbered 1
            /// to 4 there (BarCodeAppendEntireDocument 1, BarCodeAppendToBeginningOfDoc 4); the
            /// rest come from BatchDocumentAction.
            /// </summary>
            BarCodeAppendEntireDocument = (long)BatchDocumentActionSettingsFlagOption.BarcodeAppendEntireDocument,
            BarCodeAppendPage = (long)BatchDocumentActionSettingsFlagOption.BarcodeAppendMatches,
            BarCodeAppendSameBatch = (long)BatchDocumentActionSettingsFlagOption.BarcodeAppendSameBatch,
            BarCodeAppendToBeginningOfDoc = (long)BatchDocumentActionSettingsFlagOption.BarcodeAppendToBeginning,
            BarCodeQueueNoRename = (long)BatchDocumentAction.BarCodeQueueNoRename,
            BarCodeSeparateOnBlankPages = (long)BatchDocumentAction.SeparateOnBlank,
            BarCodeDiscardBlankPage = (long)BatchDocumentAction.DiscardBlankPage,
            BarCodeSeparateOnPatchPage = (long)BatchDocumentAction.SeparateOnPatch,
            BarCodeDiscardPatchPage = (long)BatchDocumentAction.DiscardPatchPage,
            BarCodeDiscardPatchBack = (long)BatchDocumentAction.DiscardPatchBack,
            BarCodeMaintainBlankPages = (long)BatchDocumentAction.MaintainBlankPageCount,
            BarCodeRevertToInitialDocType = (long)BatchDocumentAction.BarCodeRevertInitialFormat,
            BarCodeAudibleFeedback = (long)BatchDocumentAction.BarcodeAudibleFeedback,
            ProcessBarCodesWithOnBaseClient = 212,
        }
        /// <summary>
        /// A clone gets a new collection holding the same configuration objects, so adding or
        /// removing on the copy raises no change events here.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Meldanix.Common.ConfigurationBase> Configurations { get; set; } = new System.Collections.ObjectModel.ObservableCollection<Meldanix.Common.ConfigurationBase>();
        /// <summary>
        /// A copy whose lists and settings can be changed without touching this one; the
        /// configurations themselves are shared.
        /// </summary>
        public BatchDocumentStepSettings DeepClone()
        {
            // The list and collection constructors copy the elements into new containers, and a
            // null container stays null; MiscSettings is passed to a new SerializableDictionary.
            return new BatchDocumentStepSettings
            {
                Action = Action,
                ActionSettings = ActionSettings == null ? null : new System.Collections.Generic.List<long>(ActionSettings),
                Configurations = Configurations == null ? null : new System.Collections.ObjectModel.ObservableCollection<Meldanix.Common.ConfigurationBase>(Configurations),
                MiscSettings = MiscSettings == null ? null : new SerializableDictionary<string, object>(MiscSettings),
                StepSettings = StepSettings == null ? null : new System.Collections.Generic.List<long>(StepSettings),
            };
        }
        /// <summary>
        /// Other settings by name, with values of any type.
        /// </summary>
        public SerializableDictionary<string, object> MiscSettings { get; set; } = new SerializableDictionary<string, object>();
        public System.Collections.Generic.List<long> StepSettings { get; set; } = new System.Collections.Generic.List<long>();
    }
}
