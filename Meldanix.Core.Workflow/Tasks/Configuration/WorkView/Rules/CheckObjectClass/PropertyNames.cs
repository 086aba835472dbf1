/*
 * Holds the setting keys for checking an object's class; each key's text equals its member name.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.CheckObjectClass
{
    public static class PropertyNames
    {
        public const string ApplicationID = "ApplicationID";
        public const string ClassID = "ClassID";
        public const string ClassNameFromProperty = "ClassNameFromProperty";
        /// <summary>
        /// MatchExtensions and MatchSiblings are separate keys, so each one is stored on its own.
        /// </summary>
        public const string MatchExtensions = "MatchExtensions";
        public const string MatchSiblings = "MatchSiblings";
        public const string PropertyName = "PropertyName";
    }
}
