using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks.Actions.RefreshDisplay
{
	/// <summary>
	/// <para>
	/// <see cref="TaskConfigurationBase" /> implementation for <see cref="Task" />s of type
	/// <see cref="ReflectedTaskTypes.RefreshDisplay" />.
	/// </para>
	/// </summary>
	/// <remarks>
	/// <para>Implements the state referenced above.</para>
	/// </remarks>
	public class TaskConfiguration : TaskConfigurationBase
	{
		/// <summary>
		/// This task type stores no settings, so there is nothing to read, write or convert.
		/// </summary>
		public TaskConfiguration()
			: base()
		{
		}

		/// <summary>
		/// Reads the configuration.
		/// </summary>
		/// <param name="ctx">The configuration serialization context.</param>
		/// <param name="reader">The task type configuration reader.</param>
		protected override void ReadOverride(
			ITaskConfigurationSerializationContext ctx,
			ITaskTypeConfigurationReader reader)
		{
			// Only the argument is checked; no state is read.
			Guard.VerifyArgumentNotNull(reader, "reader");
		}

		/// <summary>
		/// Writes the configuration.
		/// </summary>
		/// <param name="ctx">The configuration serialization context.</param>
		/// <param name="writer">The task type configuration writer.</param>
		protected override void WriteOverride(
			ITaskConfigurationSerializationContext ctx,
			ITaskTypeConfigurationWriter writer)
		{
			// Only the argument is checked; nothing is written for this task type.
			Guard.VerifyArgumentNotNull(writer, "writer");
		}
	}
}
