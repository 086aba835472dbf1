using System;

namespace Meldanix.Workflow.Core.WAM.Conditions
{
    /// <summary>
    /// Flags of an approval condition's properties (its "Flags" property): the form field is
    /// compared with another control's value instead of a constant. No source gives the bit,
    /// so it takes the first.
    /// </summary>
    [Flags]
    public enum ApprovalConditionPropsFlags : long
    {
        None = 0,
        CompareWithOtherControl = 1,
    }
}
