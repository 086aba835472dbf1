/*
 * Two result keys defined directly on the class, not tied to one script interface.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors
{
    public static class ResultNames
    {
        public const string UnhandledExecutionError = "UnhandledExecutionError";

        public const string CanvasStatusMessage = "CanvasStatusMessage";
    }
}
