namespace Meldanix.Core.Workflow.Common.Enumerations
{
    /// <summary>
    /// Where the assign ownership action takes the new owner from, as stored under GetOwnerFrom.
    /// The values are those of the workflow's AssignOwnership TaskConfiguration.SetOwnershipToEnum,
    /// which reads and writes the same setting.
    /// </summary>
    public enum SetOwnershipTo : long
    {
        User = 0,
        PropertyName = 1,
        KeywordType = 2,
        CurrentUser = 3,
        OtherQueue = 4,
    }
}
