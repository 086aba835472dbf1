/*
 * Reports which property names a copy-property configuration refers to, yielded lazily. The source
 * name is yielded whenever it is set, and the destination name only in copy-property mode.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CopyProperty
{
	internal class DependencyService : DependencyServiceBase
	{
		public DependencyService(ConfigurationModule module)
			: base(module)
		{
		}

		public override IEnumerable<string?> GetPropertyNames(ITaskConfiguration configuration)
		{
			if (configuration.TryGetValue("PropertyName", out string propertyName) &&
				!string.IsNullOrWhiteSpace(propertyName))
			{
				yield return propertyName;
			}

			// A missing key or any other copy type skips the destination. Blank or whitespace
			// names are never yielded, and the same name set as both source and destination is
			// yielded twice.
			if (configuration.TryGetValue("CopyPropertyType", out long copyProperty) &&
				copyProperty == (long)global::Meldanix.Workflow.Tasks.Actions.CopyProperty.CopyPropertyType.CopyProperty &&
				configuration.TryGetValue("DestProperty", out propertyName) &&
				!string.IsNullOrWhiteSpace(propertyName))
			{
				yield return propertyName;
			}
		}
	}
}
