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
        Calculation = 5,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        ClassTrigger = 6,
        SourceAttribute = 7,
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

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        DataAddress = 3,
        Resolver = 4,
        Variable = 5,
    }
}
