namespace Meldanix.Common.Core.UnityForms.Translations
{
    public enum TranslationExportReturnCode
    {
        Success,
        /// <summary>Exported; strings holding the separator were left out (see the untranslatable items).</summary>
        Success_WithUntranslatableItems,
        /// <summary>A string held the separator, so the export stopped.</summary>
        FormSeparatorError
    }
}
