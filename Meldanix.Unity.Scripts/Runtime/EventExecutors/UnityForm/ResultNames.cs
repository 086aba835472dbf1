/*
 * One result key for the form custom action script, naming the form modifications.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.UnityForm
{
    public static class ResultNames
    {
        public static class IUnityFormCustomActionEventScript
        {
            public const string FormModifications = "FormModifications";
        }
    }
}
