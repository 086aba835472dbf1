/*
 * Holds the setting keys for filter options, each text equal to its member name.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetFilterOptions
{
    public static class PropertyNames
    {
        public const string ApplicationID = "ApplicationID";
        public const string ClassID = "ClassID";
        /// <summary>
        /// The check-attribute-value rule uses the same ComparisonOperator key text.
        /// </summary>
        public const string ComparisonOperator = "ComparisonOperator";
        public const string ConstrainToCurrentObject = "ConstrainToCurrentObject";
        public const string ExecuteAgainstResults = "ExecuteAgainstResults";
        public const string Setter = "Setter";
    }
}
