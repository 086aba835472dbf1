/*
 * Reports as dependencies the property names held in the action's merged configuration.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyValue;
using SetPropertyValueTaskConfiguration = Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyValue.SetPropertyValueTaskConfiguration;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetMultiplePropertyValues
{
	internal class DependencyService : DependencyServiceBase
	{
		public DependencyService(ConfigurationModule module)
			: base(module)
		{
		}

		/// <summary>
		/// Reports every property name stored in the combined configuration as a dependency. A
		/// missing name array yields nothing.
		/// </summary>
		public override global::System.Collections.Generic.IEnumerable<string> GetPropertyNames(global::Meldanix.Workflow.Tasks.ITaskConfiguration configuration)
		{
			// Because this method is an iterator, the null check runs when enumeration starts, not
			// when the method is called.
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			// This is the single-property configuration's name key. In the merged configuration it
			// holds all the names as one string array.
			string configurationPropertyName = SetPropertyValueTaskConfiguration.PropertyNameProperty.ConfigurationPropertyName;
			string[] value;
			if (configuration.TryGetValue(configurationPropertyName, out value))
			{
				string[] array = value;
				// Names are yielded in stored order, with no deduplication and no filtering of
				// null or empty entries.
				foreach (string item in array)
				{
					yield return item;
				}
			}
		}
	}
}
