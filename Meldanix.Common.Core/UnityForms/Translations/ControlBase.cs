namespace Meldanix.Common.Core.UnityForms.Translations
{
    public class ControlBase
    {
        public object FormattedLabel { get; set; }
        public string GetBoundFieldID()
        {
            throw new System.NotImplementedException();
        }
        public string GetPlainTextLabel()
        {
            throw new System.NotImplementedException();
        }
        public string ID { get; set; }
        public bool IsLabelFormatted { get; set; }
        public string Label { get; set; }
    }
}
