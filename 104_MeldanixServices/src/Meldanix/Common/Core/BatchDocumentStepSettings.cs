namespace Meldanix.Common.Core
{
    public class BatchDocumentStepSettings
    {
        public Meldanix.Common.Core.BatchDocumentAction Action { get; set; }
        public System.Collections.Generic.List<long> ActionSettings { get; set; } = new System.Collections.Generic.List<long>();
        public object ActionSettingsEnum { get; set; }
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
                ActionSettingsEnum = ActionSettingsEnum,
                Configurations = Configurations == null ? null : new System.Collections.ObjectModel.ObservableCollection<Meldanix.Common.ConfigurationBase>(Configurations),
                MiscSettings = MiscSettings == null ? null : new SerializableDictionary<string, object>(MiscSettings),
                StepSettings = StepSettings == null ? null : new System.Collections.Generic.List<long>(StepSettings),
            };
        }
        public SerializableDictionary<string, object> MiscSettings { get; set; } = new SerializableDictionary<string, object>();
        public System.Collections.Generic.List<long> StepSettings { get; set; } = new System.Collections.Generic.List<long>();
    }
}
