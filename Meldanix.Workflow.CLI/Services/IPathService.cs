/*
 * Declares a single member that supplies a temporary-folder path string.
 */
#region Using Directives


#endregion Using Directives

namespace Meldanix.Workflow.CLI.Services
{
    internal interface IPathService
    {
        string GetTempPath();
    }
}
