/*
 * Tells callers which queue a transition-item task moves items to, when that target is fixed in
 * the configuration.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.TransitionItem;

using XSharpModel = Meldanix.Configuration.Repository.Items;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.TransitionItem
{
	internal class AddOrTransitionItemInfoService : AddOrTransitionItemInfoServiceBase
	{
		public AddOrTransitionItemInfoService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

		/// <summary>
		/// Yields the destination queue ID only when the destination is not taken from a property
		/// and a DestQueueID is stored. With a property-driven destination the target queue is not
		/// in the configuration, so nothing is yielded.
		/// </summary>
		public override IEnumerable<ItemID> GetTransitionsTo(ConfigurationArgs args)
		{
			bool flag = false;
			args.Configuration.TryGetValue(TaskConfiguration.IsToQFromPropFieldName, out flag);
			ItemID itemIDFromFieldName;
			if (!flag && args.Configuration.TryGetValue(TaskConfiguration.DestQueueID_FieldName, out itemIDFromFieldName))
			{
				yield return itemIDFromFieldName;
			}
		}
	}
}
