/*
 * Holds the single internal long identifier for the external-user entity type.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.ExternalAccess
{
	static class EntityTypeIDs
	{
		public const long EXTERNAL_USER = 23011;
	}
}
