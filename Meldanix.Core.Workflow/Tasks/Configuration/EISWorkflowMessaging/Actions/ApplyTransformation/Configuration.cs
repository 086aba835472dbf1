/*
 * Holds the apply-transformation action's settings as typed fields and moves them to and from the
 * task property bag. ReadOverride copies each key that is present and keeps only the numeric part
 * of stored item IDs. WriteOverride stores the include flag on every save but writes IDs and the
 * container name only when they are set, so unset values stay absent after a save and read.
 */
using Meldanix.Common;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.ApplyTransformation
{
	public class Configuration : TaskConfigurationBase
	{
		/// <summary>
		/// Holds only the numeric ID; WriteOverride pairs it with IDType.MessageItemType.
		/// </summary>
		private long _eismsgitemtypenum;
		private long _eismsgitemtrnsfrmnum;
		private bool _includeWFproperties;
		private string _containerItemName;

		public Configuration()
		{
			
		}

		public long MessageItemTypeNum
		{
			get { return _eismsgitemtypenum; }
			set { SetField(ref _eismsgitemtypenum, value); }
		}

		public long MessageItemTypeXsltNum
		{
			get { return _eismsgitemtrnsfrmnum; }
			set { SetField(ref _eismsgitemtrnsfrmnum, value); }
		}

		public bool IncludeWFproperties
		{
			get { return _includeWFproperties; }
			set { SetField(ref _includeWFproperties, value); }
		}

		public string ContainerItemName
		{
			get { return _containerItemName; }
			set { SetField(ref _containerItemName, value); }
		}

		protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
		{
			// The ctx argument is not read here; only the reader is checked.
			Guard.VerifyArgumentNotNull(reader, "reader");
			IItemID outeismsgitemtypenum;
			// ID is read without a null check once TryGetValue succeeds.
			if (reader.TryGetValue(ApplyTransformation.Common.MessageItemTypeNum, out outeismsgitemtypenum))
			{
				// For a stored item ID numbered 42, the field becomes 42 and the ID type is
				// dropped.
				this.MessageItemTypeNum = outeismsgitemtypenum.ID;
			}

			IItemID outeismsgitenmtypetrnsfrmnum;
			if (reader.TryGetValue(ApplyTransformation.Common.MessageItemTypeXsltNum, out outeismsgitenmtypetrnsfrmnum))
			{
				this.MessageItemTypeXsltNum = outeismsgitenmtypetrnsfrmnum.ID;
			}

			bool outIncWFpros;
			// When the flag key is absent, the field keeps its current value, which is false for a
			// new instance.
			if (reader.TryGetValue(ApplyTransformation.Common.INCLUDE_WF_PROPERTIES, out outIncWFpros))
			{
				this.IncludeWFproperties = outIncWFpros;
			}

			string outcontainername;
			if (reader.TryGetValue(ApplyTransformation.Common.ContainerItemName, out outcontainername))
			{
				this.ContainerItemName = outcontainername;
			}
		}

		protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
		{
			Guard.VerifyArgumentNotNull(writer, "writer");
			// Unlike the other settings, this flag is written on every save.
			writer.Set(Common.INCLUDE_WF_PROPERTIES, this.IncludeWFproperties);

			// IDs of zero or less are not written, so a later read leaves the field at its
			// default.
			if (this.MessageItemTypeNum > 0)
			{
				// A value of 42 is stored with its ID type, and ReadOverride turns it back into
				// 42.
				writer.Set(Common.MessageItemTypeNum, IDType.MessageItemType, this.MessageItemTypeNum);
			}

			if (this.MessageItemTypeXsltNum > 0)
			{
				writer.Set(Common.MessageItemTypeXsltNum, IDType.MessageItemTypeXslt, this.MessageItemTypeXsltNum);
			}

			// A blank container name is not written at all.
			if (!string.IsNullOrWhiteSpace(ContainerItemName))
			{
				writer.Set(Common.ContainerItemName, this.ContainerItemName);
			}
		}
	}
}
