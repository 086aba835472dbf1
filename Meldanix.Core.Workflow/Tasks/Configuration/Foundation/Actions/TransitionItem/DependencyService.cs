/*
 * Lists the item properties the transition-item action reads for its queues, yielding zero, one or
 * two names, with the source-queue property first.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.TransitionItem;

using XSharpModel = Meldanix.Configuration.Repository.Items;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.TransitionItem
{
	internal class DependencyService : DependencyServiceBase
	{
		public DependencyService(ConfigurationModule module) : base(module) { }

		/// <summary>
		/// Each name is yielded only if its flag can be read and is true, and the matching property
		/// name is read and not blank. A flag set with an empty name contributes nothing. The two
		/// checks are independent of each other.
		/// </summary>
		override public IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration)
		{
			bool isFromQFromPropV = false;
			string sourceQueuePropertyNameV;
			if (configuration.TryGetValue(TaskConfiguration.IsFromQFromPropFieldName, out isFromQFromPropV) && isFromQFromPropV
					&& configuration.TryGetValue(TaskConfiguration.SourceQueuePropertyName_FieldName, out sourceQueuePropertyNameV)
					&& !string.IsNullOrWhiteSpace(sourceQueuePropertyNameV))
			{
				yield return sourceQueuePropertyNameV;
			}

			bool isToQFromPropV = false;
			string destQueuePropertyNameV;
			if (configuration.TryGetValue(TaskConfiguration.IsToQFromPropFieldName, out isToQFromPropV) && isToQFromPropV
					&& configuration.TryGetValue(TaskConfiguration.DestQueuePropertyName_FieldName, out destQueuePropertyNameV)
					&& !string.IsNullOrWhiteSpace(destQueuePropertyNameV))
			{
				yield return destQueuePropertyNameV;
			}
		}
	}
}
