/*
 * Configures a create-form action with a bit mask of behaviors, a keyword value source and a
 * keyword inheritance choice.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.CreateForm
{
    using System;

    /// <summary>
    /// Bits combine; for example, InheritKeywords plus DisplayForInput is 0x4001.
    /// </summary>
    [Flags]
    public enum CreateFormActionFlags
    {
        InheritKeywords = 0x1,
        InheritSelected = 0x8,
        FillDocumentHandle = 0x200,
        AllowDiscardAndCancel = 0x400,
        DisplayForInput = 0x4000,
        AllowDiscardAndContinue = 0x8000,
        CopyDocHandleToProperty = 0x800000
    }

    public enum KeywordValueSource
    {
        Constant,
        Property,
        PropertyBag,
        Value,
    }

    /// <summary>
    /// Every member has its own number, so look-alike names such as All and AllKeywords are
    /// distinct values.
    /// </summary>
    public enum InheritKeywordsAction
    {
        None = 0,
        All = 1,
        Selected = 2,
        AllKeywords = 3,
        ChosenKeywords = 4,
        Nothing = 5,
    }
}
