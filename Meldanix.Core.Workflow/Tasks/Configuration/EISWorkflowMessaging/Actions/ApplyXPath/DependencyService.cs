/*
 * Reports the property names the XPath action writes: the result holder property and the error
 * message property, each only when it is stored with non-whitespace text.
 */
using Meldanix.Common;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.ApplyXPath
{
	internal class DependencyService : DependencyServiceBase
	{
		public DependencyService(ConfigurationModule module) : base(module) { }

		public override IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(configuration, "configuration");

			string value;
			// Names are yielded lazily, so the configuration is read only as the caller
			// enumerates.
			if (configuration.TryGetValue(Common.ResultHolderPropName, out value) && !string.IsNullOrWhiteSpace(value))
			{
				yield return value;
			}
            if (configuration.TryGetValue(Common.ErrorMessageProperty, out value) && !string.IsNullOrWhiteSpace(value))
            {
                yield return value;
            }
	    }
	}
}
