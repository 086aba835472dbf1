namespace Meldanix.Common.Core.UnityForms.Translations
{
    public class ExportedString
    {
        public Meldanix.Common.Core.UnityForms.Translations.TranslationExportResult BaseValue { get; set; }
        public object ID { get; set; }
        public object StringType { get; set; }
        public ExportedString()
        {
        }
        public ExportedString(long referenceType, object arg1, string baseValue)
        {
            BaseValue = baseValue;
        }
    }
}
