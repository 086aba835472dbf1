using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks.Actions.CheckInDocument
{
	/// <summary>
	/// Provides access to Check In Document action task configuration elements and contents.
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
		}

		/// <summary>
		/// Writes the task using the supplied context and writer into a format suitable for
		/// the database.
		/// </summary>
		/// <param name="ctx">The <see cref="ITaskConfigurationSerializationContext"/> or <c>null</c>.</param>
		/// <param name="writer">The task type configuration writer.</param>
		protected override void WriteOverride(
			ITaskConfigurationSerializationContext ctx,
			ITaskTypeConfigurationWriter writer)
		{
			Guard.VerifyArgumentNotNull(writer, nameof(writer));
		}

		/// <summary>
		/// Converts the XML that is stored in the Studio's database in the TaskConfiguration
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
			// Even with nothing to write, ctx must not be null, which matches the other actions.
			Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
			Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
		}
	}
}
