/*
 * Internal long identifiers for EPlan and its review project, cycle and history entity types.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EPlan
{
	static class EntityTypeIDs
	{
		public const long EPLAN = 38362;
		public const long REVIEW_PROJECT = 38348;
		public const long REVIEW_CYCLE = 38363;
		public const long REVIEW_HISTORY = 38364;
	}
}
