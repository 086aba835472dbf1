/*
 * Holds the text of the Display Message Box action. The text is stored in the action's ACTIONHELP
 * column and in the Studio configuration under MessageText.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using FenteLor;

namespace Meldanix.Workflow.Tasks.Actions.DisplayMessageBox
{
	public class TaskConfiguration : TaskConfigurationBase
	{
		/// <summary>
		/// Starts empty so a new configuration writes an empty text rather than null.
		/// </summary>
		private string _messageText = string.Empty;

		private static class TaskConfigurationConstants
		{
			public const string MessageText = "MessageText";
		}

		public string MessageText
		{
			get => _messageText;
			set => SetField(ref _messageText, value);
		}

		protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
		{
			Guard.VerifyArgumentNotNull(reader);

			var internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
			// Assigns the field directly, so the SetField setter path is not run for values loaded
			// from storage.
			_messageText = internalReader.ReadColumn<string>(action.Columns.ACTIONHELP);
		}

		protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
		{
			Guard.VerifyArgumentNotNull(writer);

			var internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
			// Null text is written as an empty string.
			internalWriter.WriteColumn(action.Columns.ACTIONHELP, _messageText ?? string.Empty);
		}

		protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(configuration);
			configuration.Set(TaskConfigurationConstants.MessageText, _messageText);
		}

		protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(configuration);
			// The out argument writes straight into the field, bypassing the MessageText setter.
			configuration.TryGetValue(TaskConfigurationConstants.MessageText, out _messageText);
		}
	}
}
