/*
 * Synchronization action that deletes every cascading data set value row belonging to one data set
 * ID and commits the deletion at once.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Disconnected.Core.Sync;
using Meldanix.Logging;
using Meldanix.Types.Serialization;

namespace Meldanix.Disconnected.Core.Sync.Actions
{
	public sealed class ClearCascadingDataSetValuesAction : SynchronizationAction
	{
		public ClearCascadingDataSetValuesAction()
			: base("ClearCascadingDataSetValuesAction")
		{
		}

		/// <summary>
		/// Stored under the key "DatasetID", which matches PropertyNames and the nameof(DatasetID)
		/// used by Deserializer.
		/// </summary>
		public long DatasetID
		{
			get { return GetValue<long>("DatasetID"); }
			set { SetValue("DatasetID", value); }
		}

		internal override ReadOnlyCollection<string> PropertyNames
		{
			get { return new ReadOnlyCollection<string>(new[] { "DatasetID" }); }
		}

		protected override void ExecuteCore(OnBaseDataContext context)
		{
			var cascadingDataSetValues = context.CascadingDataSetValues
				.Where(val => val.CascadingDataSetID == DatasetID);
			context.DeleteAll(cascadingDataSetValues);
			context.SubmitChanges();
		}

		/// <summary>
		/// Identifies the action by type name and ID, e.g. ID 42 gives the full type name followed
		/// by "|42", so two actions for the same data set hash alike.
		/// </summary>
		public override string GetHashString()
		{
			return (GetType()?.ToString() + "|" + DatasetID);
		}

		internal static readonly ElementDeserializer<ClearCascadingDataSetValuesAction> Deserializer =
			ElementSerializerFactory
				.BuildDeserializer<ClearCascadingDataSetValuesAction>()
				.SetProperty(nameof(DatasetID))
				.CreateDeserializer();
	}
}
