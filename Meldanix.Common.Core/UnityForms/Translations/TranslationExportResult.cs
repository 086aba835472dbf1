namespace Meldanix.Common.Core.UnityForms.Translations
{
    public class TranslationExportResult
    {
        public void Dispose()
        {
            throw new System.NotImplementedException();
        }
        public object Result { get; set; }
        public object UntranslatableItems { get; set; }
        public object stream { get; set; }
    }
}
