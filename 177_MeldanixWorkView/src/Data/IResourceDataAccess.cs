namespace Meldanix.WorkView.Data
{
    /// <summary>
    /// Reads resources and the configured resource, backup and stylesheet paths.
    /// </summary>
    internal interface IResourceDataAccess
    {
        Solutions.IResource GetResource(string dataSourceName, long resourceId);
        Solutions.IResource GetFromResourceFileName(string dataSourceName, string resourceFileName);
        string GetStyleSheetPath(string dataSourceName);
        string GetResourcePath(string dataSourceName);
        string GetResourceBackupPath(string dataSourceName);
    }
}
