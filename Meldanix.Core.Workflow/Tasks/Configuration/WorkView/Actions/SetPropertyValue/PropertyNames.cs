/*
 * Holds the setting keys for setting a property value; each key's text equals its member name.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetPropertyValue
{
    public static class PropertyNames
    {
        public const string ApplicationID = "ApplicationID";
        public const string ClassID = "ClassID";
        /// <summary>
        /// The data-set-contains rule uses the same SourceType and PreviousAttributeValue texts.
        /// </summary>
        public const string SourceType = "SourceType";
        public const string PreviousAttributeValue = "PreviousAttributeValue";
        public const string PropertyName = "PropertyName";
        public const string DataAddress = "DataAddress";
    }
}
