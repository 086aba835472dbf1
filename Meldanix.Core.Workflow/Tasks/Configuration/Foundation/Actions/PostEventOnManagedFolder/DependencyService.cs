/*
 * Tells the workflow which document property the post-event action relies on, yielding at most one
 * name.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.PostEventOnManagedFolder;


namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.PostEventOnManagedFolder
{
	internal class DependencyService : DependencyServiceBase
	{
		public DependencyService( ConfigurationModule module ) : base( module )
		{
			// Nothing else to do
		}

		public override IEnumerable< string > GetPropertyNames( ITaskConfiguration configuration )
		{
			// All four checks must pass: the date source is stored and equals 2, and a property
			// name is stored that is not null, empty or whitespace. Otherwise the sequence is
			// empty.
			if( configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.GetDateFrom, out long dateSource )
				&& dateSource == 2
				&& configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.PropertyName, out string propertyName )
				&& !string.IsNullOrWhiteSpace( propertyName ) )
			{
				yield return propertyName;
			}
		}
	}
}
