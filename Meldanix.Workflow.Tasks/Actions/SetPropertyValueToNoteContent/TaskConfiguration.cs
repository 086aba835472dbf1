using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks.Actions.SetPropertyValueToNoteContent
{
    /// <summary>
    /// TaskConfiguration for the SetPropertyValueToNoteContent
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        /// <summary>
        /// Every field starts at its default, so a read with missing settings leaves note type 0, a
        /// null name and false.
        /// </summary>
        private long _noteTypeID = default;
        private string? _propertyName = default;
        private bool _setPropToAll = default;

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskConfiguration"/> class.
        /// </summary>
        public TaskConfiguration()
        {
        }

        /// <summary>
        /// This represents the note type ID to set its content to the property value
        /// </summary>
        public long NoteTypeID
        {
            get => _noteTypeID;
            set => SetField(ref _noteTypeID, value);
        }

        /// <summary>
        /// This represents the property name to set
        /// </summary>
        public string? PropertyName
        {
            get => _propertyName;
            set => SetField(ref _propertyName, value);
        }

        /// <summary>
        /// Represents the setting when set to true the property value will be updated with the content if the note type is returned on the document. 
        /// and will be added if the note type is not already returned on the document.
        /// </summary>
        public bool SetPropertyToAll
        {
            get => _setPropToAll;
            set => SetField(ref _setPropToAll, value);
        }

        /// <inheritdoc/>
        protected override void ReadOverride(Configuration.ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            // Each value is set only when the setting exists, so missing settings leave the
            // current values.
            if (reader.TryGetValue(TaskConfigurationConstants.NoteTypeID, out IItemID? noteTypeID))
            {
                NoteTypeID = noteTypeID!.ID;
            }

            if (reader.TryGetValue(TaskConfigurationConstants.PropertyName, out string? value))
            {
                PropertyName = value;
            }

            if (reader.TryGetValue(TaskConfigurationConstants.SetPropertyToAll, out long setPropertyToAllNumber))
            {
                // Any nonzero number counts as true.
                SetPropertyToAll = setPropertyToAllNumber != 0L;
            }
        }

        /// <inheritdoc/>
        protected override void WriteOverride(Configuration.ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            // Note type ids of zero or less are not written, so they read back as the current
            // value, which is 0 on a new instance.
            if (NoteTypeID > 0L)
            {
                writer.Set(TaskConfigurationConstants.NoteTypeID, IDType.NoteType, NoteTypeID);
            }

            // A blank or whitespace-only name is not written. ReadOverride then leaves
            // PropertyName null.
            if (!string.IsNullOrWhiteSpace(PropertyName))
            {
                writer.Set(TaskConfigurationConstants.PropertyName, PropertyName);
            }

            //We want to save this value even if false
            writer.Set(TaskConfigurationConstants.SetPropertyToAll, SetPropertyToAll ? 1 : 0);
        }

        private static class TaskConfigurationConstants
        {
            public const string PropertyName = "PropertyName";
            public const string NoteTypeID = "NoteTypeID";
            public const string SetPropertyToAll = "SetPropertyToAll";
        }
    }
}
