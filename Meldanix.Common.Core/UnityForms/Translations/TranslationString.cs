namespace Meldanix.Common.Core.UnityForms.Translations
{
    /// <summary>
    /// One translated form string (a ufstring row): its number, the locale it is written in and
    /// its text, for references of type <typeparamref name="TReference"/>.
    /// </summary>
    public class TranslationString<TReference> where TReference : TranslationReference
    {
        public long ID { get; set; }
        public long Lcid { get; set; }
        public string Value { get; set; }
    }
}
