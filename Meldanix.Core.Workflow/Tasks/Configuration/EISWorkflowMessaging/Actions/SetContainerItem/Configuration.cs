/*
 * Typed view of the set-container-item settings, which maps a container item type and an optional
 * item name to and from the stored configuration.
 */
using Meldanix.Common;
using Meldanix.Configuration;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.SetContainerItem
{
	public class Configuration : TaskConfigurationBase
	{
		#region Constructors
		public Configuration()
		{ }
		#endregion

		#region Public Properties
		public ContainerItemType ContainerItemTypeValue { get; set; }

		public string ContainerItemName { get; set; }
		#endregion

		#region Overridden Methods
		protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
		{
			Guard.VerifyArgumentNotNull(reader, "reader");
			// The type is stored as a long and cast back to the enum with no range check.
			if (reader.TryGetValue(Common.SetContainerItemType, out long value))
			{
				this.ContainerItemTypeValue = (ContainerItemType)value;
			}
			if (reader.TryGetValue(Common.ContainerItemName, out string itemName))
			{
				this.ContainerItemName = itemName;
			}
		}

		protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
		{
			Guard.VerifyArgumentNotNull(writer, "writer");
			// Values of 0 or below are not written, so reading them back leaves the property at
			// its default enum value.
			if ((long)ContainerItemTypeValue > 0)
			{
				writer.Set(Common.SetContainerItemType, (long)ContainerItemTypeValue);
			}
			// A null, empty or whitespace name is not stored at all.
			if (!string.IsNullOrWhiteSpace(ContainerItemName))
			{
				writer.Set(Common.ContainerItemName, ContainerItemName);
			}
		}
		#endregion
	}
}
