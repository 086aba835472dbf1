/*
 * Declares resource lookups by id or file name, returning the Solutions IResource type, and three
 * reads of stylesheet, resource and backup path strings.
 */
namespace Meldanix.WorkView.Data
{
    internal interface IResourceDataAccess
    {
        Meldanix.WorkView.Solutions.IResource GetResource(string dataSourceName, long resourceId);
        Meldanix.WorkView.Solutions.IResource GetFromResourceFileName(string dataSourceName, string resourceFileName);
        string GetStyleSheetPath(string dataSourceName);
        string GetResourcePath(string dataSourceName);
        string GetResourceBackupPath(string dataSourceName);
    }
}
