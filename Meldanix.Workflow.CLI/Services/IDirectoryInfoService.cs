/*
 * Builds a DirectoryInfo from a location, and tests or creates directories.
 */
using System.IO;

namespace Meldanix.Workflow.CLI.Services
{
    internal interface IDirectoryInfoService
    {
        DirectoryInfo NewDirectoryInfo(string networkLocation);

        bool Exists(DirectoryInfo dirInfo);

        void Create(DirectoryInfo dirInfo);
    }
}
