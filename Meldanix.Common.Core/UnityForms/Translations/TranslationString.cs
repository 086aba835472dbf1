namespace Meldanix.Common.Core.UnityForms.Translations
{
    /// <summary>
    /// One translatable string of a form (a ufstring row): its number, its text and the locale
    /// it was exported in; TReference is the kind of reference that points at it.
    /// </summary>
    public class TranslationString<TReference> where TReference : TranslationReference
    {
        public long ID { get; set; }
        public string Value { get; set; }
        public long Lcid { get; set; }
    }
}
