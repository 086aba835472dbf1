namespace Meldanix.Workflow.Tasks
{
    /// <summary>
    /// Where the copy keyword records tasks put the copied values on the destination item.
    /// </summary>
    public enum DestinationKeywordRecordSource
    {
        /// <summary>The record of the same type as the source record.</summary>
        UseSourceKeyRecord,

        /// <summary>The configured destination record type, filled through the keyword mappings.</summary>
        UseSpecified,
        UseSameKeywordRecordAsSource = UseSourceKeyRecord,
        UseSpecifiedKeyRecord = UseSpecified,
        UseSpecifiedKeywordRecord = UseSpecified
    }
}
