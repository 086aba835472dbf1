/*
 * Holds option bits for showing a form for input.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.DisplayFormforInput
{
    using System;

    [Flags]
    internal enum DisplayFormForInputActionFlags
    {
        /// <summary>
        /// These discard bits equal the create-form action's discard bits.
        /// </summary>
        AllowDiscardAndCancel = 0x400,
        AllowDiscardAndContinue = 0x8000,
        CancelAllForms = 0x10
    }
}
