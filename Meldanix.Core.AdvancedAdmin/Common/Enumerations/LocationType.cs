/*
 * How a component location string is to be read, as a folder path, a file path or a URI, numbered
 * 1 to 3 with Unknown at 0.
 */
namespace Meldanix.Core.AdvancedAdmin.Common.Enumerations
{
    public enum LocationType
    {
        Unknown,
        FolderPath,
        FilePath,
        URI
    }
}
