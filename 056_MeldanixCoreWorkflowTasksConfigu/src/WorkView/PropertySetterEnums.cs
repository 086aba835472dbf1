namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView
{
    /// <summary>
    /// Values start at 1, so 0 matches no member.
    /// </summary>
    public enum PropertySetterType
    {
        Attribute = 1,
        Template = 2,
        Constant = 3,
        Trigger = 4,
        Calculation = 5
    }

    /// <summary>
    /// Values start at 1; a default of 0 matches no member.
    /// </summary>
    public enum SetterType
    {
        Constant = 1,
        Property = 2,
        Literal = Constant,
        Text = Constant,
    }
}
