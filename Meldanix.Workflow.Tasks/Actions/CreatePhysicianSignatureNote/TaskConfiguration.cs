/*
 * Holds a note type, a horizontal and a vertical note location, and a break-on-error switch, and
 * moves them between two stored forms. ReadOverride and WriteOverride keep the note type and a
 * flag word in columns and the locations under "NoteLocationHorizontal" and
 * "NoteLocationVertical". The studio conversions use the shorter keys in
 * TaskConfigurationConstants and pass the note type as an item ID. In both forms the
 * break-on-error switch is bit 0x1 of the flag word.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;
using FenteLor;
using System;

namespace Meldanix.Workflow.Tasks.Actions.CreatePhysicianSignatureNote
{
    /// <summary>
    ///     Represents the configuration of the task.
    /// </summary>
    public class TaskConfiguration
        : TaskConfigurationBase
    {
        /// <summary>
        /// The configuration keys the studio side reads and writes.
        /// </summary>
        public const string NoteTypePropertyKey = TaskConfigurationConstants.NoteType;
        public const string NoteLocationHorzPropertyKey = TaskConfigurationConstants.NoteLocationHorz;
        public const string NoteLocationVertPropertyKey = TaskConfigurationConstants.NoteLocationVert;

        #region Fields

        private long _noteTypeID;
        private long _noteLocationHorz;
        private long _noteLocationVert;
        /// <summary>
        /// Bit 0x1 of the flag word, the only bit this class reads or writes.
        /// </summary>
        private static long BreakOnErrorFlag = 0x1;

        // Flag/bit to "break" if there's an error
        private bool _breakOnError;

        #endregion // Fields

        #region Constructor

        public TaskConfiguration()
        {}

        #endregion // Constructor

        #region Properties

        public long NoteType
        {
            get
            {
                return _noteTypeID;
            }
            set
                => SetField(ref _noteTypeID, value);
        }

        public long NoteLocationHorz
        {
            get
            {
                return _noteLocationHorz;
            }
            set
                => SetField(ref _noteLocationHorz, value);
        }

        public long NoteLocationVert
        {
            get
            {
                return _noteLocationVert;
            }
            set
                => SetField(ref _noteLocationVert, value);
        }

        public bool BreakOnError
        {
            get
            {
                return _breakOnError;
            }
            set
                => SetField(ref _breakOnError, value);
        }

        #endregion // Properties

        #region ConfigurationOverrides Members

        protected override void ReadOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            ITaskTypeConfigurationInternalReader internalReader =
                GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            // A column value of zero or below leaves NoteType unchanged.
            long noteType = internalReader.ReadColumn<long>(action.Columns.NOTETYPENUM);
            if (noteType > 0)
            {
                NoteType = noteType;
            }
            long taskFlagVal = internalReader.ReadColumn<long>(action.Columns.FLAGS);
            // Only bit 0x1 counts: a column value of 0x5 makes BreakOnError true, and 0x4 makes it
            // false.
            BreakOnError = FlagUtility.IsFlagSet(taskFlagVal, BreakOnErrorFlag);

            // A missing location reads as 0.
            NoteLocationHorz = reader.Get("NoteLocationHorizontal", 0L);
            NoteLocationVert = reader.Get("NoteLocationVertical", 0L);
        }

        protected override void WriteOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            ITaskTypeConfigurationInternalWriter internalWriter =
                GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            // A note type of zero or below writes no column.
            if (NoteType > 0)
            {
                internalWriter.WriteColumn(action.Columns.NOTETYPENUM, NoteType);
            }

            // The flag word is built from zero, so the FLAGS column holds only the break-on-error
            // bit, and other bits read earlier are not carried back.
            long flags = FlagUtility.SetFlag(0, BreakOnErrorFlag, BreakOnError);

            internalWriter.WriteColumn(action.Columns.FLAGS, flags);

            writer.Set("NoteLocationHorizontal", NoteLocationHorz);
            writer.Set("NoteLocationVertical", NoteLocationVert);
        }

        /// <summary>
        /// Each studio key is applied only when present, so an absent key leaves its property as it
        /// was. The note type arrives as an item ID and is stored as its numeric ID.
        /// </summary>
        protected override void ConvertFromStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            IItemID noteTypeItemID;
            long noteLocationVert;
            long noteLocationHorz;
            long flags;

            if (configuration.TryGetValue(TaskConfigurationConstants.NoteType, out noteTypeItemID))
            {
                NoteType = noteTypeItemID.ID;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.NoteLocationVert, out noteLocationVert))
            {
                NoteLocationVert = noteLocationVert;
            }

            if (configuration.TryGetValue(TaskConfigurationConstants.NoteLocationHorz, out noteLocationHorz))
            {
                NoteLocationHorz = noteLocationHorz;
            }

            // Only bit 0x1 of the studio flag value is used.
            if (configuration.TryGetValue(TaskConfigurationConstants.Flags, out flags))
            {
                BreakOnError = FlagUtility.IsFlagSet(flags, BreakOnErrorFlag);
            }
        }

        /// <summary>
        /// The locations and the flag word are always written. The note type is written only when
        /// above zero, wrapped as a NoteType item ID through the context, so ctx must not be null.
        /// </summary>
        protected override void ConvertToStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            if (NoteType > 0)
            {
                configuration.Set(TaskConfigurationConstants.NoteType, ctx.ItemID.Create(IDType.NoteType, NoteType));
            }

            configuration.Set(TaskConfigurationConstants.NoteLocationVert, NoteLocationVert);
            configuration.Set(TaskConfigurationConstants.NoteLocationHorz, NoteLocationHorz);

            long flags = FlagUtility.SetFlag(0, BreakOnErrorFlag, BreakOnError);
            configuration.Set(TaskConfigurationConstants.Flags, flags);
        }

        #endregion // ConfigurationOverrides Members

        #region TaskConfigurationConstants Class

        /// <summary>
        /// Keys of the studio form only; ReadOverride and WriteOverride use their own longer names
        /// for the locations.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            public const string NoteType = "NoteType";
            public const string NoteLocationHorz = "NoteLocationHorz";
            public const string NoteLocationVert = "NoteLocationVert";
            public const string Flags = "Flags";
        }

        #endregion //TaskConfigurationConstants Class
    }
}
