/*
 * Holds fixed long identifiers for agenda-manager entity types; with no access modifier, the class
 * is internal to its assembly.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.AgendaManager
{
	static class EntityTypeIDs
	{
		public const long AGENDA_ITEM = 25957;
		public const long AGENDA_ITEM_FIELD = 25969;
		public const long AGENDA_ITEM_IN_MEETING = 25952;
		public const long MEETING = 25870;
		public const long MEETING_DOCUMENT = 26049;
		public const long SUPPORTING_DOCUMENT = 26022;

		public const long AGENDA_MOTION = 244243;
	}
}
