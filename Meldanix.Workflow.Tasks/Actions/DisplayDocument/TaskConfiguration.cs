/*
 * Maps the Display Document action's pane and window choices between a stored flags column and the
 * Studio configuration. Three booleans each map to one bit of the action's FLAGS value.
 * DisplayType turns them into a single display target. The Studio side stores each boolean under
 * its own key.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using FenteLor;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Actions.DisplayDocument
{
	public class TaskConfiguration : TaskConfigurationBase
	{
		private bool _primaryPane;
		private bool _displaySeparate;
		private bool _topLevelWindow;

		private static class TaskConfigurationConstants
		{
			public const string PrimaryPane = "PrimaryPane";
			public const string DisplaySeparate = "DisplaySeparate";
			public const string UseTopLevelWindow = "UseTopLevelWindow";
		}

		public bool PrimaryPane
		{
			get => _primaryPane;
			set => SetField(ref _primaryPane, value);
		}

		public bool DisplaySeparate
		{
			get => _displaySeparate;
			set => SetField(ref _displaySeparate, value);
		}

		public bool TopLevelWindow
		{
			get => _topLevelWindow;
			set => SetField(ref _topLevelWindow, value);
		}

		/// <summary>
		/// Derived display target, in which DisplaySeparate takes precedence. When DisplaySeparate
		/// is true, TopLevelWindow picks between top window and separate document, and PrimaryPane
		/// is ignored. Otherwise PrimaryPane picks between primary and secondary pane, and
		/// TopLevelWindow is ignored. For example, DisplaySeparate=false and PrimaryPane=false
		/// gives SecondaryPane.
		/// </summary>
		public DisplayItemType DisplayType
		{
			get
			{
				if (DisplaySeparate)
				{
					return TopLevelWindow ? DisplayItemType.TopWindowDocument : DisplayItemType.SeparateDocument;
				}

				return PrimaryPane ? DisplayItemType.PrimaryPane : DisplayItemType.SecondaryPane;

			}
		}

		protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
		{
			Guard.VerifyArgumentNotNull(reader);

			var internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

			var flags = internalReader.ReadColumn<long>(action.Columns.FLAGS);
			DisplaySeparate = flags.IsFlagSet(ActionFlags.DisplaySeparate);
			TopLevelWindow = flags.IsFlagSet(ActionFlags.UseTopLevelWindow);
			// PrimaryPane is held in the AutoIndex bit of the flags. WriteOverride uses the same
			// bit, so the mapping must stay identical on both sides.
			PrimaryPane = flags.IsFlagSet(ActionFlags.AutoIndex);
		}

		protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
		{
			Guard.VerifyArgumentNotNull(writer);

			var internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
			// Starts from zero, so only these three bits are written. Any other bit in the FLAGS
			// column is stored as cleared.
			long flags = 0;

			flags = flags.SetFlag(ActionFlags.DisplaySeparate, DisplaySeparate);
			flags = flags.SetFlag(ActionFlags.UseTopLevelWindow, TopLevelWindow);
			flags = flags.SetFlag(ActionFlags.AutoIndex, PrimaryPane);

			internalWriter.WriteColumn(action.Columns.FLAGS, flags);
		}

		protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(configuration);

			// Absent keys leave the current value, so a partial Studio configuration only changes
			// the keys it contains.
			if (configuration.TryGetValue(TaskConfigurationConstants.PrimaryPane, out bool primaryPane))
			{
				PrimaryPane = primaryPane;
			}

			if (configuration.TryGetValue(TaskConfigurationConstants.DisplaySeparate, out bool separateWindow))
			{
				DisplaySeparate = separateWindow;
			}

			if (configuration.TryGetValue(TaskConfigurationConstants.UseTopLevelWindow, out bool toplevelWindow))
			{
				TopLevelWindow = toplevelWindow;
			}
		}

		protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(ctx, "ctx");
			Guard.VerifyArgumentNotNull(configuration);

			// All three keys are always written, unlike ConvertFrom, which treats each key as
			// optional.
			configuration.Set(TaskConfigurationConstants.PrimaryPane, PrimaryPane);
			configuration.Set(TaskConfigurationConstants.DisplaySeparate, DisplaySeparate);
			configuration.Set(TaskConfigurationConstants.UseTopLevelWindow, TopLevelWindow);
		}
	}
}
