namespace Meldanix.Common.Core.UnityForms.Translations
{
    public class TranslationUsage
    {
        public object Revisions { get; set; }
    }
}
