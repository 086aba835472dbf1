using Meldanix.Core.Workflow.Tasks.Configuration.Foundation;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CompareKeyRecordsForThisAndRelItem
{
	/// <summary>
	/// Handles the calculation of configuration dependencies.
	///</summary>
	internal class DependencyService : DependencyServiceBase
	{
		/// <summary>
		/// Adds nothing to the base behaviour.
		/// </summary>
		public DependencyService( ConfigurationModule module )
			: base( module )
		{
		}
	}
}
