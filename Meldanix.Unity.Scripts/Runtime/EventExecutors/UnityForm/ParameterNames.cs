/*
 * Input key names for a Unity form custom action script: the form template, the form instance
 * data, and the lists of visible and editable fields.
 */
namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.UnityForm
{
    public static class ParameterNames
    {
        public static class IUnityFormCustomActionEventScript
        {
            public const string EditableFields = "EditableFields";
            public const string FormInstanceData = "FormInstanceData";
            public const string Template = "Template";
            public const string VisibleFields = "VisibleFields";
        }
    }
}
