/*
 * Reports the workflow property that a WorkView-object-exists rule depends on: the stored
 * ObjectIDPropertyName. The name is yielded only when present and not blank, so the sequence holds
 * zero or one name.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.WorkViewObjectExists
{
	internal class DependencyService
		: WVDependencyServiceBase
	{
		#region Creation

		public DependencyService(
            ConfigurationModule module)
			: base(module)
		{
		}
		#endregion // Construction

		public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
		{
			string propertyName;
			if (configuration.TryGetValue("ObjectIDPropertyName", out propertyName)
				&& !string.IsNullOrWhiteSpace(propertyName))
			{
				yield return propertyName;
			}
		}
	}
}
