/*
 * Property-bag key strings for this action's application and class IDs.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetAttributeValue
{
    internal class PropertyNames
    {
        public static readonly string ApplicationID = "ApplicationID";
        public static readonly string ClassID = "ClassID";
    }
}
