/*
 * Both file object types map to the same S3 key through S3Key.MakeKeyFromRelativePath, which turns
 * backslashes into slashes and drops one leading slash. For example, \DG1\V2\a.dat becomes
 * DG1/V2/a.dat.
 */
namespace Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage
{
    using Meldanix.PlatterManagement.DataObjects;

    /// <summary>
    /// Extension methods specific to Meldanix.PlatterManagement.DataObjects
    /// </summary>
    /// <remarks>CurrentVersion: 14.1.0</remarks>
    internal static class PlatterManagementExtensions
    {
        internal static string GetS3Key(this FileObject fileObject)
        {
            return S3Key.MakeKeyFromRelativePath(fileObject.FilePath);
        }

        internal static string GetS3Key(this FileObject2 fileObject)
        {
            return S3Key.MakeKeyFromRelativePath(fileObject.FilePath);
        }
    }
}
