/*
 * Holds the setting keys for checking an attribute value; each key's text equals its member name.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.CheckAttributeValue
{
    public static class PropertyNames
    {
        public const string ApplicationID = "ApplicationID";
        public const string ClassID = "ClassID";
        public const string SourceType = "SourceType";
        public const string ConstantValue = "ConstantValue";
        public const string ComparePreviousValue = "ComparePreviousValue";
        /// <summary>
        /// The Prev keys mirror the current ones: PrevSourceType, PrevConstantValue,
        /// PrevComparisonOperator and PrevPropertyValue pair with SourceType, ConstantValue,
        /// ComparisonOperator and PropertyValue, so the previous value has its own set of keys.
        /// </summary>
        public const string PrevSourceType = "PrevSourceType";
        public const string PrevConstantValue = "PrevConstantValue";
        public const string SaveDifferenceToPropertyName = "SaveDifferenceToPropertyName";
        public const string DataAddress = "DataAddress";
        public const string PrevComparisonOperator = "PrevComparisonOperator";
        public const string ComparisonOperator = "ComparisonOperator";
        public const string CompareCurrentValue = "CompareCurrentValue";
        public const string PropertyValue = "PropertyValue";
        public const string PrevPropertyValue = "PrevPropertyValue";
    }
}
