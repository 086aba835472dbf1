/*
 * Synchronization action that deletes every field application import type row whose FieldAppID
 * equals FieldID, then submits the deletion.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Disconnected.Core.Sync;
using Meldanix.Logging;
using Meldanix.Types.Serialization;

namespace Meldanix.Disconnected.Core.Sync.Actions
{
	public sealed class ClearFieldApplicationImportTypeAction : SynchronizationAction
	{
		public ClearFieldApplicationImportTypeAction()
			: base("ClearFieldApplicationImportTypeAction")
		{
		}

		/// <summary>
		/// Compared against the FieldAppID of each import type row in ExecuteCore.
		/// </summary>
		public long FieldID
		{
			get { return GetValue<long>("FieldID"); }
			set { SetValue("FieldID", value); }
		}

		internal override ReadOnlyCollection<string> PropertyNames
		{
			get { return new ReadOnlyCollection<string>(new[] { "FieldID" }); }
		}

		/// <summary>
		/// If no rows match, DeleteAll gets an empty set and SubmitChanges still runs.
		/// </summary>
		protected override void ExecuteCore(OnBaseDataContext context)
		{
			var fieldApplicationImportTypes = context.FieldApplicationImportTypes
				.Where(val => val.FieldAppID == FieldID);
			context.DeleteAll(fieldApplicationImportTypes);
			context.SubmitChanges();
		}

		/// <summary>
		/// The hash is the type name, a bar and FieldID, e.g. ending "|5" for field 5.
		/// </summary>
		public override string GetHashString()
		{
			return (GetType()?.ToString() + "|" + FieldID);
		}

		internal static readonly ElementDeserializer<ClearFieldApplicationImportTypeAction> Deserializer =
			ElementSerializerFactory
				.BuildDeserializer<ClearFieldApplicationImportTypeAction>()
				.SetProperty(nameof(FieldID))
				.CreateDeserializer();
	}
}
