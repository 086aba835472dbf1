namespace Meldanix.Core.Workflow.Common.Enumerations
{
    /// <summary>
    /// The kind of database server of a data source.
    /// </summary>
    public enum DatabaseProviderType : long
    {
        SqlServer = 0,
        Oracle = 1,
    }
}
