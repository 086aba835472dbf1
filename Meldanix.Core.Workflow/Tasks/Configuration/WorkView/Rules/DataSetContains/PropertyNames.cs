/*
 * Holds the setting keys for checking whether a data set contains a value; each key's text equals
 * its member name.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.DataSetContains
{
    public static class PropertyNames
    {
        public const string ApplicationID = "ApplicationID";
        public const string ClassID = "ClassID";
        public const string DataSetID = "DataSetID";
        /// <summary>
        /// AttributeAddress is its own key, apart from the DataAddress key that other WorkView
        /// classes use.
        /// </summary>
        public const string AttributeAddress = "AttributeAddress";
        public const string SourceType = "SourceType";
        public const string PreviousAttributeValue = "PreviousAttributeValue";
        public const string PropertyName = "PropertyName";
        public const string ConstantValue = "ConstantValue";
    }
}
