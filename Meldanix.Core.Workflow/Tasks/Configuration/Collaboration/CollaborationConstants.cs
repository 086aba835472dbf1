/*
 * Holds collaboration configuration key strings and two length limits: 200 for a post subject and
 * 4096 for a post body.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Collaboration
{
	static class CollaborationConstants
	{
		public const string SUBJECT_PROPERTY_KEY = "SubjectProperty";

		public const string BODY_PROPERTY_KEY = "BodyProperty";

		public const string DISPLAY_FOR_EDIT_PROPERTY_KEY = "DisplayForInput";

		public const int POST_SUBJECT_MAX_LENGTH = 200;

		public const int POST_BODY_MAX_LENGTH = 4096;
	}
}
