namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    /// <summary>
    /// The operator a property rule's default configuration stores under Operator; read back as
    /// Meldanix.Workflow.OperatorType, so the numbers are that enum's.
    /// </summary>
    public enum PropertyOperator : long
    {
        Equals = Meldanix.Workflow.OperatorType.Equal,
    }
}
