namespace Meldanix.Common.Core.Workflow.Enumerations
{
    /// <summary>
    /// Which version a task uses.
    /// </summary>
    public enum VersionToUse : long
    {
        Value = 0,
    }
}
