/*
 * Declares a single check of whether a named file exists.
 */
namespace Meldanix.Workflow.CLI.Services
{
    internal interface IFileService
    {
        bool Exists(string fileName);
    }
}
