namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// The kind of workflow repository item.
    /// </summary>
    public enum RepositoryType : long
    {
        LifeCycle = 0,
    }
}
