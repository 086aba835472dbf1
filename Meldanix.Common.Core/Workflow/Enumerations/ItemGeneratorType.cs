namespace Meldanix.Common.Core.Workflow.Enumerations
{
    /// <summary>
    /// The kind of item an item generator makes.
    /// </summary>
    public enum ItemGeneratorType : long
    {
        Onbase = 0,
        WorkView = 1,
        Workflow = 2,
    }
}
