/*
 * One key string for entity tasks; the class has no access modifier, so it is internal to its
 * assembly.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Entity
{
	static class EntityConstants
	{
		public const string DEFAULT_PROPERTY_NAME_KEY = "WorkItemProperty";
	}
}
