/*
 * Carries the options for one folder-creation request: a path, a single name, or a flag asking the
 * server for a generated name. The client sets only one of these per request.
 */
using Newtonsoft.Json;

namespace Meldanix.ShareBaseSdk.Models
{
    internal class CreateFolderCommand : ICreateFolderCommand
    {
        public string FolderPath { get; set; }

        public string FolderName { get; set; }

        public bool AutoGenerateName { get; set; }

        public CreateFolderCommand()
        {
        }

        public CreateFolderCommand(string folderPath = null, string folderName = null, bool autoGenerateName = false)
        {
            FolderPath = folderPath;
            FolderName = folderName;
            AutoGenerateName = autoGenerateName;
        }
    }
}
