/*
 * Key names shared by this action's configuration reader and writer.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.ModifyObjectClass {

	public static class PropertyNames {

		public static readonly string ApplicationID = "ApplicationID";

		public static readonly string ClassID = "ClassID";
	}
}
