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
    }
}
