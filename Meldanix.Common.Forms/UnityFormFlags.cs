using System;

namespace Meldanix.Common.Forms
{
    /// <summary>
    /// The flags of a form template (the ufform row's flags column).
    /// </summary>
    [Flags]
    public enum UnityFormFlags : long
    {
        None = 0,
        RestrictCreate = 1,
        /// <summary>The form uses the translation feature.</summary>
        IsTranslated = 2,
        HasTranslations = IsTranslated,
        DoesUseTranslationFeature = IsTranslated,
        IgnoreFormChangedOnLoad = 4,
        BreakBetweenPrintSections = 8,
        /// <summary>The template is a saved, not yet published, copy (a draft); the revision list reads it as 16.</summary>
        IsSavedCopy = 16,
        IsDraft = IsSavedCopy,
        ScaleViewport = 32,
        EnterDisableToSubmitForm = 64,
        SpellCheck = 128,
        SaveSubmitOnDraft = 256,
        EnforceKeywordPrivileges = 512,
        PersistLanguage = 1024,
        PromptForLanguage = 2048,
        RestrictVisibility = 4096,
        Public = 8192,
        Secured = 16384,
        IsCompleted = 32768
    }
}
