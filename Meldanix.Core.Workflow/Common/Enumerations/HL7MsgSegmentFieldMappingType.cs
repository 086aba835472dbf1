namespace Meldanix.Core.Workflow.Common.Enumerations
{
    /// <summary>
    /// How an HL7 message segment field gets its value.
    /// </summary>
    public enum HL7MsgSegmentFieldMappingType : long
    {
        HL7MsgSegmentFieldMappingString = 0,
        ReplaceValueWithValue = 1,
        ReplaceValueWithProperty = 2,
        ReplaceValueWithUrl = 3,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Link = 4,
        Property = 5,
        String = 6,
    }
}
