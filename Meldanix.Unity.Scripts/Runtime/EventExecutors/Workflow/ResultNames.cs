/*
 * Both workflow script groups return one key, ScriptResult, which also appears among their
 * parameters.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Workflow
{
    public static class ResultNames
    {
        public static class IClientWorkflowScript
        {
            public const string ScriptResult = "ScriptResult";
        }

        public static class IWorkflowScript
        {
            public const string ScriptResult = "ScriptResult";
        }
    }
}
