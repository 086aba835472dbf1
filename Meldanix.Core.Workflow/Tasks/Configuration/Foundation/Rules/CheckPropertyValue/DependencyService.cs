/*
 * Reports which item property a property-value check depends on. It lazily yields the configured
 * PropertyName as a one-item sequence, or an empty sequence when the name is missing, empty or
 * whitespace.
 */
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckPropertyValue
{
	/// <summary>
	/// Handles the calculation of configuration dependencies.
	///</summary>
	internal class DependencyService : DependencyServiceBase
	{
		public DependencyService( ConfigurationModule module )
			: base( module )
		{
		}

		public override IEnumerable<string> GetPropertyNames( ITaskConfiguration configuration )
		{
			if( configuration.TryGetValue( "PropertyName", out string propertyName ) && !string.IsNullOrWhiteSpace( propertyName ) )
			{
				yield return propertyName;
			}
		}
	}
}
