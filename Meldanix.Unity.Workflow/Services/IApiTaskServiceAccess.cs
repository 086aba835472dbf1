/*
 * Declares one call that runs an API task, by long identifier, with a string passed as json.
 */
namespace Meldanix.Unity.Workflow.Services
{
    internal interface IApiTaskServiceAccess
    {
        void Execute(long apiTaskID, string json);
    }
}
