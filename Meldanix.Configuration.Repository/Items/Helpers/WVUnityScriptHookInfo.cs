/*
 * Record of a Unity script hook: the project, whether it is active, and its script type. All three
 * are set once in the constructor and, through private setters, are read-only to callers.
 */
using Meldanix.WorkView;

namespace Meldanix.Configuration.Repository.Items.Helpers
{
    public class WVUnityScriptHookInfo
    {
        public WVUnityScriptHookInfo(UnityProject project, bool isActive, UnityScriptType unityScriptType)
        {
            UnityProject = project;
            IsActive = isActive;
            UnityScriptType = unityScriptType;
        }

        public UnityProject UnityProject { get; private set; }
        public bool IsActive { get; private set; }
        public UnityScriptType UnityScriptType { get; private set; }
    }
}
