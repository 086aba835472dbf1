/*
 * Holds the inputs for creating a folder: a path, a name, and a flag for an automatically
 * generated name.
 */
namespace Meldanix.ShareBaseSdk.Models
{
    public interface ICreateFolderCommand
    {
        string FolderPath { get; set; }

        string FolderName { get; set; }

        bool AutoGenerateName { get; set; }
    }
}
