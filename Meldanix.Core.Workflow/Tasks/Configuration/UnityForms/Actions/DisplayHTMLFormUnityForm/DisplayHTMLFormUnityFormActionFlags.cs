/*
 * Holds option bits for an HTML form; its discard bits, 0x2 and 0x4, differ from those of the
 * other form flags.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.DisplayHTMLFormUnityForm
{
    using System;

    [Flags]
    public enum DisplayHTMLFormUnityFormActionFlags
    {
        PopulateFields = 0x1,
        AllowDiscardAndCancel = 0x2,
        AllowDiscardAndContinue = 0x4,
    }
}
