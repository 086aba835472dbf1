/*
 * Reports which item property the stamp-version action reads, so it yields at most one name.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Shared.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.StampVersion;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.StampVersion
{
	internal class DependencyService : DependencyServiceBase
	{
		public DependencyService(ConfigurationModule module) : base(module) { }

		/// <summary>
		/// A name is yielded only when three things hold: the flags can be read, their source bits
		/// select a property, and the stored property name is present and not blank. Otherwise the
		/// sequence is empty.
		/// </summary>
		override public IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
		{
			long flags;
			string propertyNameV;
			if (configuration.TryGetValue(TaskConfiguration.Flags_FieldName, out flags)
				&& ((flags & (long)StampVersionFlags.SourceMask) == (long)StampVersionFlags.SourceProperty)
				&& configuration.TryGetValue(TaskConfiguration.PropertyName_FieldName, out propertyNameV) && !string.IsNullOrWhiteSpace(propertyNameV))
			{
				yield return propertyNameV;
			}
		}
	}
}
