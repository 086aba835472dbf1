namespace Meldanix.Common.Forms.Translations
{
    /// <summary>
    /// The translations of a form where none are kept (the disconnected core holds one form
    /// language at a time): it holds no translation, so a form shows in its own language.
    /// </summary>
    public class TranslationProviderPlaceholder : ITranslation
    {
    }
}
