/*
 * Maps the Delete Note action's settings between a stored action record and the Studio
 * configuration. The note to delete comes either from a fixed note type ID or from a property
 * named in the settings. IsNoteFromProp picks which source applies. The four overrides form two
 * round trips: ReadOverride/WriteOverride and ConvertFromStudio/ConvertToStudio.
 */
using Meldanix.Workflow.Configuration;
using FenteLor;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Actions.DeleteNote
{
	public class TaskConfiguration : TaskConfigurationBase
	{
		private bool _isNoteFromProp;
		private long _noteTypeID;
		private string _notePropertyName;

		private static class TaskConfigurationConstants
		{
			public const string IsNoteFromProp = "IsNoteFromProp";
			public const string NoteTypeID = "NoteTypeID";
			public const string NotePropertyName = "NotePropertyName";
		}

		public bool IsNoteFromProp
		{
			get => _isNoteFromProp;
			set => SetField(ref _isNoteFromProp, value);
		}

		public long NoteTypeID
		{
			get => _noteTypeID;
			set => SetField(ref _noteTypeID, value);
		}

		public string NotePropertyName
		{
			get => _notePropertyName;
			set => SetField(ref _notePropertyName, value);
		}

		protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
		{
			Guard.VerifyArgumentNotNull(reader);

			var internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

			// Only a positive column value is taken. Zero or a negative value leaves NoteTypeID at
			// whatever it already held.
			var noteID = internalReader.ReadColumn<long>(action.Columns.NOTETYPENUM);
			if (noteID > 0)
			{
				NoteTypeID = noteID;
			}

			string prop;
			// The flag is inferred from whether the key exists. This matches WriteOverride, which
			// writes the key only when IsNoteFromProp is true, so the flag survives a
			// write-then-read round trip.
			if (reader.TryGetValue("PropertyName", out prop))
			{
				IsNoteFromProp = true;
				NotePropertyName = prop;
			}
			else
			{
				IsNoteFromProp = false;
			}
		}

		protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
		{
			Guard.VerifyArgumentNotNull(writer);

			var internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
			// Non-positive IDs are stored as 0. ReadOverride then ignores 0, so an unset type does
			// not overwrite an existing one.
			internalWriter.WriteColumn(action.Columns.NOTETYPENUM, NoteTypeID > 0 ? NoteTypeID : 0);

			if (IsNoteFromProp)
			{
				writer.Set("PropertyName", NotePropertyName ?? string.Empty);
			}
		}

		protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(configuration);

			// Each Studio key is optional. An absent key leaves that property unchanged rather
			// than resetting it.
			if (configuration.TryGetValue(TaskConfigurationConstants.IsNoteFromProp, out bool isNoteFromProp))
			{
				IsNoteFromProp = isNoteFromProp;
			}

			if (configuration.TryGetValue(TaskConfigurationConstants.NoteTypeID, out IItemID noteTypeID))
			{
				// The Studio side carries the type as an item ID object, and only its numeric ID
				// is kept.
				NoteTypeID = noteTypeID.ID;
			}

			if (configuration.TryGetValue(TaskConfigurationConstants.NotePropertyName, out string notePropertyName))
			{
				NotePropertyName = notePropertyName;
			}
		}

		protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
		{
			Guard.VerifyArgumentNotNull(ctx, "ctx");
			Guard.VerifyArgumentNotNull(configuration);

			configuration.Set(TaskConfigurationConstants.IsNoteFromProp, IsNoteFromProp);

			// Only one source goes to Studio: the property name when reading from a property,
			// otherwise the type ID if it is positive. With IsNoteFromProp false and NoteTypeID 0,
			// only the flag is set.
			if (IsNoteFromProp)
			{
				configuration.Set(TaskConfigurationConstants.NotePropertyName, NotePropertyName ?? string.Empty);
			}
			else if (NoteTypeID > 0)
			{
				configuration.Set(TaskConfigurationConstants.NoteTypeID, ctx.ItemID.Create(IDType.NoteType, NoteTypeID));
			}
		}
	}
}
