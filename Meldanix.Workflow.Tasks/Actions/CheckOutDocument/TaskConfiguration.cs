using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using Schema = FenteLor;

namespace Meldanix.Workflow.Tasks.Actions.CheckOutDocument
{
	/// <summary>
	/// Provides access to Check Out Document action task configuration elements and contents.
	/// </summary>
	[ImplementationClass(type = typeof(ITaskConfiguration))]
	public class TaskConfiguration : TaskConfigurationBase
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="TaskConfiguration"/> class.
		/// </summary>
		public TaskConfiguration()
		{
		}

		private bool _checkInAfterTaskExecution;

		/// <summary>
		/// Gets or sets a value indicating whether [check in after task execution].
		/// </summary>
		/// <value>
		/// <c>true</c> if [check in after task execution]; otherwise, <c>false</c>.
		/// </value>
		public bool CheckInAfterTaskExecution
		{
			get { return _checkInAfterTaskExecution; }
			set { SetField(ref _checkInAfterTaskExecution, value); }
		}

		/// <summary>
		/// Reads the task configuration using the supplied reader from the database.
		/// </summary>
		/// <param name="ctx">The <see cref="ITaskConfigurationSerializationContext"/> or <c>null</c>.</param>
		/// <param name="reader">The task type configuration reader.</param>
		protected override void ReadOverride(
			ITaskConfigurationSerializationContext ctx,
			ITaskTypeConfigurationReader reader)
		{
			Guard.VerifyArgumentNotNull(reader, nameof(reader));

			ITaskTypeConfigurationInternalReader taskReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
			long flags = taskReader.ReadColumn<long>(Schema.action.Columns.FLAGS);
			// The flag is stored inverted: a cleared DisplaySeparate bit means check in after
			// execution. A missing or zero flags value therefore reads as true.
			CheckInAfterTaskExecution = !FlagUtility.IsFlagSet(flags, ActionFlags.DisplaySeparate);
		}

		/// <summary>
		/// Writes the task using the supplied context and writer into a format suitable for writing
		/// to the database.
		/// </summary>
		/// <param name="ctx">The <see cref="ITaskConfigurationSerializationContext"/> or <c>null</c>.</param>
		/// <param name="writer">The task type configuration writer.</param>
		protected override void WriteOverride(
			ITaskConfigurationSerializationContext ctx,
			ITaskTypeConfigurationWriter writer)
		{
			Guard.VerifyArgumentNotNull(writer, nameof(writer));

			ITaskTypeConfigurationInternalWriter taskWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
			// Inverse of ReadOverride, for example true writes 0 and false writes the
			// DisplaySeparate bit. Any other FLAGS bits are dropped.
			long flags = CheckInAfterTaskExecution ?
				0L :
				(long)ActionFlags.DisplaySeparate;
			taskWriter.WriteColumn(Schema.action.Columns.FLAGS, flags);
		}

		/// <summary>
		/// Converts the XML that is usually stored in the Studio's database in the TaskConfiguration
		/// to an instance of the <see cref="ITaskConfigurationBase"/>
		/// with the supplied context and configuration.
		/// </summary>
		/// <param name="ctx">The <see cref="ITaskConfigurationSerializationContext"/> or <c>null</c>.</param>
		/// <param name="configuration">The task configuration.</param>
		protected override void ConvertFromStudioTaskConfigurationOverride(
			ITaskConfigurationSerializationContext ctx,
			ITaskConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

			// In the design tool's format the setting is called DoCheckIn, not
			// CheckInAfterTaskExecution. If it is missing, the current value is kept.
			bool doCheckIn;
			if (configuration.TryGetValue("DoCheckIn", out doCheckIn))
			{
				CheckInAfterTaskExecution = doCheckIn;
			}
		}

		/// <summary>
		/// Called in order to serialize this instance to the Studio's desired xml format. <see cref="ITaskConfiguration"/>
		/// </summary>
		/// <param name="ctx">The <see cref="ITaskConfigurationSerializationContext"/> or <c>null</c>.</param>
		/// <param name="configuration">The task configuration.</param>
		protected override void ConvertToStudioTaskConfigurationOverride(
			ITaskConfigurationSerializationContext ctx,
			ITaskConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

			configuration.Set("DoCheckIn", CheckInAfterTaskExecution);
		}

		private static class TaskConfigurationConstants
		{
			public const string DoCheckIn = "DoCheckIn";
		}
	}
}
