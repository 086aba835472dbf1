namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// The logging levels of workflow; a higher level logs more.
    /// </summary>
    public enum WorkflowLoggingLevels : long
    {
        None = 0,
        Information = 1,
        Debug = 2,
    }
}
