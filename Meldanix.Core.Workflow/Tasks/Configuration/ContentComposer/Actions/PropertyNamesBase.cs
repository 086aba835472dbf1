/*
 * Defines the shared configuration key name that derived property-name classes inherit.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.ContentComposer.Actions
{
	public abstract class PropertyNamesBase
	{
		protected PropertyNamesBase() { }

		public static readonly string CCProfileID = "CCProfileID";
	}
}
