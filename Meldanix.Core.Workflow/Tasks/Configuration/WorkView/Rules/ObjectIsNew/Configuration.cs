/*
 * Gives the object-is-new rule a configuration type with no fields, so stored keys are ignored
 * when read and none are added when written.
 */
using Meldanix.Common;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Rules.ObjectIsNew
{
	/// <summary>
	/// The object-is-new rule has no settings, so reading and writing only check their arguments.
	/// </summary>
	public class Configuration : TaskConfigurationBase
	{
		#region Constructors

		public Configuration()
		{
		}

		#endregion Constructors

		#region Overridden Methods

		protected override void ReadOverride(
			ITaskConfigurationSerializationContext ctx,
			ITaskTypeConfigurationReader reader)
		{
			// The reader is still checked for null, although no key is read from it.
			Guard.VerifyArgumentNotNull(reader, nameof(reader));

			
		}

		protected override void WriteOverride(
			ITaskConfigurationSerializationContext ctx,
			ITaskTypeConfigurationWriter writer)
		{
			// The writer gets the same check, with no value set.
			Guard.VerifyArgumentNotNull(writer, nameof(writer));

			
		}

		#endregion // Overridden Methods
	}
}
