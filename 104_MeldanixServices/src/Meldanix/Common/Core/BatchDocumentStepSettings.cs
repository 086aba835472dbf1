namespace Meldanix.Common.Core
{
    public class BatchDocumentStepSettings
    {
        public Meldanix.Common.Core.BatchDocumentAction Action { get; set; }
        public System.Collections.Generic.List<long> ActionSettings { get; set; } = new System.Collections.Generic.List<long>();
        /// <summary>
        /// The numbers a bar code step keeps in ActionSettings for its options. They sit above the
        /// index step options (StatusActions, 1-83) that the same list holds; no caller or data
        /// shows their numbers, so they take unused ones.
        /// </summary>
        public enum ActionSettingsEnum : long
        {
            BarCodeKeepKeywordsEnable = 101,
            BarCodeKeepCommonKeywordsEnable = 102,
            BarCodeClearForFolders = 103,
            BarCodeAppendEntireDocument = 104,
            BarCodeAppendPage = 105,
            BarCodeAppendSameBatch = 106,
            BarCodeAppendToBeginningOfDoc = 107,
            BarCodeQueueNoRename = 108,
            BarCodeSeparateOnBlankPages = 109,
            BarCodeDiscardBlankPage = 110,
            BarCodeSeparateOnPatchPage = 111,
            BarCodeDiscardPatchPage = 112,
            BarCodeDiscardPatchBack = 113,
            BarCodeMaintainBlankPages = 114,
            BarCodeRevertToInitialDocType = 115,
            BarCodeAudibleFeedback = 116,
            ProcessBarCodesWithOnBaseClient = 117,
        }
        public System.Collections.ObjectModel.ObservableCollection<Meldanix.Common.ConfigurationBase> Configurations { get; set; } = new System.Collections.ObjectModel.ObservableCollection<Meldanix.Common.ConfigurationBase>();
        /// <summary>
        /// A copy whose lists and settings can be changed without touching this one; the
        /// configurations themselves are shared.
        /// </summary>
        public BatchDocumentStepSettings DeepClone()
        {
            return new BatchDocumentStepSettings
            {
                Action = Action,
                ActionSettings = ActionSettings == null ? null : new System.Collections.Generic.List<long>(ActionSettings),
                Configurations = Configurations == null ? null : new System.Collections.ObjectModel.ObservableCollection<Meldanix.Common.ConfigurationBase>(Configurations),
                MiscSettings = MiscSettings == null ? null : new SerializableDictionary<string, object>(MiscSettings),
                StepSettings = StepSettings == null ? null : new System.Collections.Generic.List<long>(StepSettings),
            };
        }
        public SerializableDictionary<string, object> MiscSettings { get; set; } = new SerializableDictionary<string, object>();
        public System.Collections.Generic.List<long> StepSettings { get; set; } = new System.Collections.Generic.List<long>();
    }
}
