/*
 * Key names under which the create-object-association settings are stored in the task
 * configuration. The other services of this action use the same names as literal strings, so
 * renaming a key here must be matched there.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CreateObjectAssociation
{
    public static class PropertyNames
    {
        public readonly static string ApplicationID = "ApplicationID";
        public readonly static string ClassID = "ClassID";
        public readonly static string ID1SourceType = "ID1SourceType";
        public readonly static string ID1FromPropertyName = "ID1FromPropertyName";
        public readonly static string FirstRelatedAttribute = "FirstRelatedAttribute";
        public readonly static string ID2SourceType = "ID2SourceType";
        public readonly static string ID2FromPropertyName = "ID2FromPropertyName";
        public readonly static string SecondRelatedAttribute = "SecondRelatedAttribute";
        public readonly static string SaveObjectIDToPropertyName = "SaveObjectIDToPropertyName";
    }
}
