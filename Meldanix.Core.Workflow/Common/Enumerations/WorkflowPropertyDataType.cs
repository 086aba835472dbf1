namespace Meldanix.Core.Workflow.Common.Enumerations
{
    /// <summary>
    /// The data type of a stored workflow configuration property (the propertytype column).
    /// </summary>
    public enum WorkflowPropertyDataType : long
    {
        String = 1,
        Int64 = 2,
        Boolean = 3,
        DateTime = 4,
    }
}
