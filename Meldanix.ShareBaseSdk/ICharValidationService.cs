/*
 * Declares sanitizing for file names, paths and folder names, each returning a string.
 */
namespace Meldanix.ShareBaseSdk
{
    internal interface ICharValidationService
    {
        string SanitizeFileName(string name);

        string SanitizePath(string path);

        string SanitizeFolderName(string name);
    }
}
