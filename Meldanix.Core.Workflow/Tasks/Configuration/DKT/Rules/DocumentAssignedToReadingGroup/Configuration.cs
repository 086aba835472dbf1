using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;
using Meldanix.Types;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DKT.Rules.DocumentAssignedToReadingGroup
{
	/// <summary>
	/// Configuration service for Document assigned to reading group task type
	/// </summary>
	public class Configuration : GenericTaskConfigurationBase
	{
		/// <summary>
		/// Constructor for configuration service
		/// </summary>
		public Configuration() : base()
		{
		}

		/// <summary>
		/// Read Reading Group and set it as a configuration option in Workflow
		/// </summary>
		protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
		{
			Meldanix.Common.Guard.VerifyArgumentNotNull(reader, "reader");

			// A missing or non-positive number leaves "ReadingGroup" unset rather than storing an
			// empty ID.
			long groupNum = reader.Get("ReadingGroupNum", 0L);
			if (groupNum > 0)
			{
				TaskConfiguration.Set("ReadingGroup", new ItemID(RepositoryItemType.KeywordRecord, groupNum));
			}
		}

		/// <summary>
		/// write the configured Reading Group for the rule
		/// </summary>
		protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
		{
			Meldanix.Common.Guard.VerifyArgumentNotNull(writer, "writer");
			// Without a configured reading group, 0 is written, which ReadOverride reads back as
			// no group.
			long groupNum = 0L;

			IItemID groupID;
			if (TaskConfiguration.TryGetValue("ReadingGroup", out groupID))
			{
				groupNum = groupID.ID;
			}

			writer.Set("ReadingGroupNum", groupNum);
		}
	}
}
