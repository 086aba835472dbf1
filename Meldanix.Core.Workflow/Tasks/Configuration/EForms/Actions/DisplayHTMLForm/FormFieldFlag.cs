using System;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EForms.Actions.DisplayHTMLForm
{
    /// <summary>
    /// The flags of a panel field of a task-built HTML form (panelfield.flags). No caller or data
    /// gives the bits, so they take the lowest ones.
    /// </summary>
    [Flags]
    public enum FormFieldFlag : long
    {
        /// <summary>The field is shown read-only.</summary>
        DisplayOnly = 0x1,
        /// <summary>A value must be entered.</summary>
        Required = 0x2,
        /// <summary>The field spans NumRows rows.</summary>
        MultipleRows = 0x4,
    }
}
