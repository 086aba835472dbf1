namespace Meldanix.Common.Core
{
    public class BatchDocumentStepSettings
    {
        public Meldanix.Common.Core.BatchDocumentAction Action { get; set; }
        public System.Collections.Generic.ICollection<long> ActionSettings { get; set; }
        public object ActionSettingsEnum { get; set; }
        public System.Collections.ObjectModel.ObservableCollection<Meldanix.Common.ConfigurationBase> Configurations { get; set; }
        public object DeepClone()
        {
            throw new System.NotImplementedException();
        }
        public System.Collections.Generic.Dictionary<string, object> MiscSettings { get; set; }
        public System.Collections.Generic.ICollection<long> StepSettings { get; set; }
    }
}
