/*
 * Holds the setting keys for checking whether an object exists; all five texts match keys of the
 * update-from-document action.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.WorkViewObjectExists
{
    public static class PropertyNames
    {
        public const string WVDTACount = "WVDTACount";
        public const string ObjectIDPropertyName = "ObjectIDPropertyName";
        public const string SaveObjectIDToProperty = "SaveObjectIDToProperty";
        public const string Filters = "RMFilters";
        public const string DocumentTypes = "DocumentTypes";
    }
}
