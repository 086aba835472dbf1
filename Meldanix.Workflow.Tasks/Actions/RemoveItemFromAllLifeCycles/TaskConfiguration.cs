/*
 * Holds three settings for a task and maps them between a stored form and a studio form. In the
 * stored form, the break type and the user-assignment choice are packed as bits into one long
 * flags column, and RemovePersistProps goes under an optional key. ReadOverride and WriteOverride
 * handle the stored form. The two Convert overrides handle the studio form, which keeps one key
 * per setting.
 */
using System.Runtime.CompilerServices;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using FenteLor;

namespace Meldanix.Workflow.Tasks.Actions.RemoveItemFromAllLifeCycles
{
	public class TaskConfiguration : TaskConfigurationBase
	{
		private static class TaskConfigurationConstants
		{
			public const string RemoveUserAssignments = "RemoveUserAssignments";

			public const string RemovePersistProps = "RemovePersistProps";

			public const string BreakType = "BreakType";
		}

		private bool _removeUserAssignments;

		private bool _removePersistProps;

		/// <summary>
		/// Only BreakAllProcessingCurrentDocument and BreakAllProcessingTopLevelDocument map to
		/// flag bits; None or any other value is stored with neither bit set.
		/// </summary>
		private BreakProcessingType _breakType;

		public bool RemoveUserAssignments
		{
			get
			{
				return _removeUserAssignments;
			}
			set
			{
				SetField(ref _removeUserAssignments, value);
			}
		}

		public bool RemovePersistProps
		{
			get
			{
				return _removePersistProps;
			}
			set
			{
				SetField(ref _removePersistProps, value);
			}
		}

		public BreakProcessingType BreakType
		{
			get
			{
				return _breakType;
			}
			set
			{
				SetField(ref _breakType, value);
			}
		}

		protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
		{
			Guard.VerifyArgumentNotNull(reader, "reader");
			ITaskTypeConfigurationInternalReader internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
			long flags = internalReader.ReadColumn<long>(action.Columns.FLAGS);
			// BreakType is reset first, so it ends as None unless this task type has a break bit
			// set.
			BreakType = BreakProcessingType.None;
			// Break bits are honoured only for this action type; for any other type, BreakType
			// stays None whatever the flags hold.
			if (internalReader.GetTaskType<ActionType>() == ActionType.Doc_RemoveItemFromAllLifeCycles)
			{
				// BreakAll is tested first and wins: flags with both BreakAll and UseCurrentDate
				// on give BreakAllProcessingTopLevelDocument.
				if (FlagUtility.IsFlagSet(flags, ActionFlags.BreakAll))
				{
					BreakType = BreakProcessingType.BreakAllProcessingTopLevelDocument;
				}
				else if (FlagUtility.IsFlagSet(flags, ActionFlags.UseCurrentDate))
				{
					BreakType = BreakProcessingType.BreakAllProcessingCurrentDocument;
				}
			}
			// The user-assignment choice is stored in the DisplaySeparate bit of the same flags
			// value.
			RemoveUserAssignments = FlagUtility.IsFlagSet(flags, ActionFlags.DisplaySeparate);
			// A missing key leaves RemovePersistProps at its current value instead of forcing it
			// to false.
			if (reader.TryGetValue<bool>("RemovePersistProps", out var removePersistProps))
			{
				RemovePersistProps = removePersistProps;
			}
		}

		protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
		{
			Guard.VerifyArgumentNotNull(writer, "writer");
			ITaskTypeConfigurationInternalWriter internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
			// Flags are built up from zero, so no bits of the stored column survive a write apart
			// from the three set below.
			long flags = 0L;
			flags = FlagUtility.SetFlag(flags, ActionFlags.UseCurrentDate, BreakType == BreakProcessingType.BreakAllProcessingCurrentDocument);
			flags = FlagUtility.SetFlag(flags, ActionFlags.BreakAll, BreakType == BreakProcessingType.BreakAllProcessingTopLevelDocument);
			flags = FlagUtility.SetFlag(flags, ActionFlags.DisplaySeparate, RemoveUserAssignments);
			internalWriter.WriteColumn(action.Columns.FLAGS, flags);
			// Only true is written; false leaves the key absent, and ReadOverride treats an absent
			// key as no change.
			if (RemovePersistProps)
			{
				writer.Set("RemovePersistProps", RemovePersistProps);
			}
		}

		protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			// Each studio key is optional, and an absent key keeps the property's current value.
			if (configuration.TryGetValue<bool>("RemoveUserAssignments", out var removeUserAssignments))
			{
				RemoveUserAssignments = removeUserAssignments;
			}
			if (configuration.TryGetValue<bool>("RemovePersistProps", out var removePersistProps))
			{
				RemovePersistProps = removePersistProps;
			}
			if (configuration.TryGetValue<long>("BreakType", out var breakType))
			{
				// The long is cast straight to the enum with no range check.
				BreakType = (BreakProcessingType)breakType;
			}
		}

		protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(ctx, "ctx");
			Guard.VerifyArgumentNotNull(configuration, "configuration");
			// All three keys are written on every call, with BreakType as a long so it matches how
			// it is read back.
			configuration.Set("RemoveUserAssignments", RemoveUserAssignments);
			configuration.Set("RemovePersistProps", RemovePersistProps);
			configuration.Set("BreakType", (long)BreakType);
		}
	}
}
