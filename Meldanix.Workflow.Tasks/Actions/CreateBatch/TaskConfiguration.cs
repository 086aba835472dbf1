/*
 * Holds a batch's queue ID, default size and maximum size, and copies them between three action
 * columns and a studio configuration. Storage maps QueueID to STATENUMTO, DefaultSize to
 * NOTETYPENUM and MaxSize to NOTILISTNUM, and ReadOverride and WriteOverride must keep that
 * pairing. The studio side uses the keys "Queue", "DefSize" and "MaxSize", with the queue carried
 * as a WFQueue item ID.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using FenteLor;

namespace Meldanix.Workflow.Tasks.Actions.CreateBatch
{
	/// <summary>
	/// The task configuration object for a CreateBatch task
	/// </summary>
	public class TaskConfiguration : TaskConfigurationBase
	{
		#region Private fields
		private long _queueId;
		private long _defaultSize;
		private long _maxSize;
		#endregion

		#region Public Properties
		/// <summary>
		/// The queue ID to assign the batch.
		/// </summary>
		public long QueueID
		{
			get { return _queueId; }
			set { SetField( ref _queueId, value ); }
		}

		/// <summary>
		/// The default number of work items to assign to a newly created batch.
		/// </summary>
		public long DefaultSize
		{
			get { return _defaultSize; }
			set { SetField( ref _defaultSize, value ); }
		}

		/// <summary>
		/// The maximum number of work items that a single batch can hold.
		/// </summary>
		public long MaxSize
		{
			get { return _maxSize; }
			set { SetField( ref _maxSize, value ); }
		}
		#endregion

		#region Overridden Methods
		/// <inheritdoc/>
		protected override void ReadOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader )
		{
			Guard.VerifyArgumentNotNull( reader, nameof( reader ) );
			// Column reads go through the internal reader interface obtained from the general
			// reader by GetReaderAs. No presence check is made, so every call overwrites all three
			// properties.
			ITaskTypeConfigurationInternalReader intReader = GetReaderAs<ITaskTypeConfigurationInternalReader>( reader );
			QueueID = intReader.ReadColumn<long>( action.Columns.STATENUMTO );
			DefaultSize = intReader.ReadColumn<long>( action.Columns.NOTETYPENUM );
			MaxSize = intReader.ReadColumn<long>( action.Columns.NOTILISTNUM );
		}

		/// <inheritdoc/>
		protected override void WriteOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer )
		{
			Guard.VerifyArgumentNotNull( writer, nameof( writer ) );
			ITaskTypeConfigurationInternalWriter intWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>( writer );
			// Every value is written, zero included, into the same columns that ReadOverride reads
			// from.
			intWriter.WriteColumn( action.Columns.STATENUMTO, QueueID );
			intWriter.WriteColumn( action.Columns.NOTETYPENUM, DefaultSize );
			intWriter.WriteColumn( action.Columns.NOTILISTNUM, MaxSize );
		}
		#endregion

		#region Private constants
		/// <summary>
		/// These keys name only the studio configuration entries; storage uses the action columns
		/// instead.
		/// </summary>
		private static class TaskConfigurationConstants
		{
			public const string Queue = "Queue";
			public const string DefSize = "DefSize";
			public const string MaxSize = "MaxSize";
		}
		#endregion

		/// <inheritdoc/>
		protected override void ConvertFromStudioTaskConfigurationOverride( ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration )
		{
			Guard.VerifyArgumentNotNull( configuration, nameof( configuration ) );

			// Each studio key is optional: when one is missing, the matching property keeps its
			// current value. For the queue, only the numeric ID of the item ID is kept.
			if( configuration.TryGetValue( TaskConfigurationConstants.Queue, out IItemID queueId ) )
			{
				QueueID = queueId.ID;
			}

			if( configuration.TryGetValue( TaskConfigurationConstants.DefSize, out long defSize ) )
			{
				DefaultSize = defSize;
			}

			if( configuration.TryGetValue( TaskConfigurationConstants.MaxSize, out long maxSize ) )
			{
				MaxSize = maxSize;
			}
		}

		/// <inheritdoc/>
		protected override void ConvertToStudioTaskConfigurationOverride( ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration )
		{
			Guard.VerifyArgumentNotNull( ctx, nameof( ctx ) );
			Guard.VerifyArgumentNotNull( configuration, nameof( configuration ) );

			// All three entries are set on every call; a QueueID of 0 is still wrapped as a
			// WFQueue item ID.
			configuration.Set( TaskConfigurationConstants.Queue, ctx.ItemID.Create( IDType.WFQueue, QueueID ) );
			configuration.Set( TaskConfigurationConstants.DefSize, DefaultSize );
			configuration.Set( TaskConfigurationConstants.MaxSize, MaxSize );
		}
	}
}
