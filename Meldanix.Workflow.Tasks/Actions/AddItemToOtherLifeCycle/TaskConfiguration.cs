/*
 * Holds the settings for adding an item to another life cycle and queue, and converts them between
 * two forms. In the stored task format (Read/Write), fixed IDs go into the LCNUM and STATENUMTO
 * columns, while mode flags and property names become keyed values. In the design tool's
 * configuration (ConvertFrom/ConvertTo), the IDs travel as item IDs under keys. Life cycle and
 * queue are handled alike and independently: a boolean mode picks either the property name or the
 * fixed ID, and only that side is read or written. Settings on the side not chosen are left
 * untouched on read, so the instance keeps whatever values it had before.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using FenteLor;

namespace Meldanix.Workflow.Tasks.Actions.AddItemToOtherLifeCycle
{
	/// <summary>
	/// Settings for adding an item to another life cycle and queue. The life cycle is a fixed ID
	/// (LCNUM column) or named by a property, as in RemoveItemFromLifeCycle; the queue is a fixed ID
	/// (STATENUMTO column, the destination queue as in TransitionItem) or named by a property, with
	/// the life cycle's initial queue as the fallback when UseInitialQueue is set. The design tool
	/// keys are the ones its services read.
	/// </summary>
	public class TaskConfiguration : TaskConfigurationBase
	{
		/// <summary>
		/// The LifeCycleID and QueueID keys are used only by the design tool conversions; the
		/// stored format keeps those two IDs in columns instead.
		/// </summary>
		private static class TaskConfigurationConstants
		{
			public const string GetLifeCycleFromProperty = "GetLifeCycleFromProperty";

			public const string LifeCyclePropertyName = "LifeCyclePropertyName";

			public const string LifeCycleID = "LifeCycleID";

			public const string GetQueueFromProperty = "GetQueueFromProperty";

			public const string QueuePropertyName = "QueuePropertyName";

			public const string UseInitialQueue = "UseInitialQueue";

			public const string QueueID = "QueueID";
		}

		private bool _getLifeCycleFromProperty;

		private string _lifeCyclePropertyName;

		private long _lifeCycleID;

		private bool _getQueueFromProperty;

		private string _queuePropertyName;

		private bool _useInitialQueue;

		private long _queueID;

		/// <summary>
		/// Every read, write and conversion branches on this flag, so only one of
		/// LifeCyclePropertyName and LifeCycleID is persisted at a time.
		/// </summary>
		public bool GetLifeCycleFromProperty
		{
			get { return _getLifeCycleFromProperty; }
			set { SetField(ref _getLifeCycleFromProperty, value); }
		}

		/// <summary>
		/// Set only when the life cycle comes from a property; the execution takes the property
		/// whenever this name is not blank.
		/// </summary>
		public string LifeCyclePropertyName
		{
			get { return _lifeCyclePropertyName; }
			set { SetField(ref _lifeCyclePropertyName, value); }
		}

		public long LifeCycleID
		{
			get { return _lifeCycleID; }
			set { SetField(ref _lifeCycleID, value); }
		}

		public bool GetQueueFromProperty
		{
			get { return _getQueueFromProperty; }
			set { SetField(ref _getQueueFromProperty, value); }
		}

		public string QueuePropertyName
		{
			get { return _queuePropertyName; }
			set { SetField(ref _queuePropertyName, value); }
		}

		public bool UseInitialQueue
		{
			get { return _useInitialQueue; }
			set { SetField(ref _useInitialQueue, value); }
		}

		public long QueueID
		{
			get { return _queueID; }
			set { SetField(ref _queueID, value); }
		}

		protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
		{
			Guard.VerifyArgumentNotNull(reader, "reader");
			// Fetched before the branches because either side may need a column read.
			ITaskTypeConfigurationInternalReader internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
			// A missing key and a stored false both give false, so a record without the key reads
			// as the fixed-ID mode.
			GetLifeCycleFromProperty = reader.TryGetValue(TaskConfigurationConstants.GetLifeCycleFromProperty, out bool lifeCycleFromProperty) && lifeCycleFromProperty;
			if (GetLifeCycleFromProperty)
			{
				// A missing name reads as an empty string rather than null.
				LifeCyclePropertyName = reader.Get(TaskConfigurationConstants.LifeCyclePropertyName, string.Empty);
			}
			else
			{
				LifeCycleID = internalReader.ReadColumn<long>(action.Columns.LCNUM);
			}
			GetQueueFromProperty = reader.TryGetValue(TaskConfigurationConstants.GetQueueFromProperty, out bool queueFromProperty) && queueFromProperty;
			if (GetQueueFromProperty)
			{
				QueuePropertyName = reader.Get(TaskConfigurationConstants.QueuePropertyName, string.Empty);
				// UseInitialQueue is read only in property mode; in fixed-queue mode it keeps its
				// earlier value.
				UseInitialQueue = reader.TryGetValue(TaskConfigurationConstants.UseInitialQueue, out bool useInitialQueue) && useInitialQueue;
			}
			else
			{
				QueueID = internalReader.ReadColumn<long>(action.Columns.STATENUMTO);
			}
		}

		protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
		{
			Guard.VerifyArgumentNotNull(writer, "writer");
			ITaskTypeConfigurationInternalWriter internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
			// The mode flag is written only when true; false is stored by its absence, which
			// ReadOverride turns back into false. Example: life cycle from a property and fixed
			// queue 12 store GetLifeCycleFromProperty, LifeCyclePropertyName and STATENUMTO set to
			// 12, with no LCNUM column.
			if (GetLifeCycleFromProperty)
			{
				writer.Set(TaskConfigurationConstants.GetLifeCycleFromProperty, true);
				// A null name is written as empty, so it reads back as empty rather than null.
				writer.Set(TaskConfigurationConstants.LifeCyclePropertyName, LifeCyclePropertyName ?? string.Empty);
			}
			else
			{
				internalWriter.WriteColumn(action.Columns.LCNUM, LifeCycleID);
			}
			if (GetQueueFromProperty)
			{
				writer.Set(TaskConfigurationConstants.GetQueueFromProperty, true);
				writer.Set(TaskConfigurationConstants.QueuePropertyName, QueuePropertyName ?? string.Empty);
				writer.Set(TaskConfigurationConstants.UseInitialQueue, UseInitialQueue);
			}
			else
			{
				internalWriter.WriteColumn(action.Columns.STATENUMTO, QueueID);
			}
		}

		protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			GetLifeCycleFromProperty = configuration.TryGetValue(TaskConfigurationConstants.GetLifeCycleFromProperty, out bool lifeCycleFromProperty) && lifeCycleFromProperty;
			if (GetLifeCycleFromProperty)
			{
				LifeCyclePropertyName = configuration.TryGetValue(TaskConfigurationConstants.LifeCyclePropertyName, out string lifeCyclePropertyName) ? lifeCyclePropertyName : string.Empty;
			}
			else if (configuration.TryGetValue(TaskConfigurationConstants.LifeCycleID, out IItemID lifeCycleID))
			{
				// The design tool carries the ID as an item ID and only its numeric part is kept;
				// without the key, LifeCycleID keeps its current value.
				LifeCycleID = lifeCycleID.ID;
			}
			GetQueueFromProperty = configuration.TryGetValue(TaskConfigurationConstants.GetQueueFromProperty, out bool queueFromProperty) && queueFromProperty;
			if (GetQueueFromProperty)
			{
				QueuePropertyName = configuration.TryGetValue(TaskConfigurationConstants.QueuePropertyName, out string queuePropertyName) ? queuePropertyName : string.Empty;
				UseInitialQueue = configuration.TryGetValue(TaskConfigurationConstants.UseInitialQueue, out bool useInitialQueue) && useInitialQueue;
			}
			else if (configuration.TryGetValue(TaskConfigurationConstants.QueueID, out IItemID queueID))
			{
				QueueID = queueID.ID;
			}
		}

		protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
		{
			// ctx is checked here because it supplies the item IDs created below.
			Guard.VerifyArgumentNotNull(ctx, "ctx");
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			// Unlike WriteOverride, both mode flags are always set here, whether true or false.
			configuration.Set(TaskConfigurationConstants.GetLifeCycleFromProperty, GetLifeCycleFromProperty);
			if (GetLifeCycleFromProperty)
			{
				configuration.Set(TaskConfigurationConstants.LifeCyclePropertyName, LifeCyclePropertyName ?? string.Empty);
			}
			else if (LifeCycleID > 0)
			{
				// Reached only for IDs above 0, so 0 or a negative ID leaves the key absent, and a
				// later ConvertFrom then keeps the instance's LifeCycleID unchanged.
				configuration.Set(TaskConfigurationConstants.LifeCycleID, ctx.ItemID.Create(IDType.WFLifeCycle, LifeCycleID));
			}
			configuration.Set(TaskConfigurationConstants.GetQueueFromProperty, GetQueueFromProperty);
			if (GetQueueFromProperty)
			{
				configuration.Set(TaskConfigurationConstants.QueuePropertyName, QueuePropertyName ?? string.Empty);
				configuration.Set(TaskConfigurationConstants.UseInitialQueue, UseInitialQueue);
			}
			else if (QueueID > 0)
			{
				// Same rule for the queue: an ID of 0 is not sent, and the ID is typed as a queue
				// rather than a life cycle.
				configuration.Set(TaskConfigurationConstants.QueueID, ctx.ItemID.Create(IDType.WFQueue, QueueID));
			}
		}
	}
}
