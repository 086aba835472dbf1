namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    /// <summary>
    /// The operator a count rule's default configuration stores under OperatorType; read back as
    /// Meldanix.Workflow.OperatorType, so the numbers are that enum's.
    /// </summary>
    public enum OperatorTypeEnum : long
    {
        Equals = 0,
    }
}
