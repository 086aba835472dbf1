namespace Meldanix.Logging
{
    /// <summary>
    /// The category under which a legacy trace or error entry is written: None, an entry of no
    /// particular category, or a workflow task type's entry.
    /// </summary>
    public enum TraceCategory
    {
        None = 0,
        WorkflowTaskType = 1,
    }
}
