using System;

using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Rules.CheckDocumentFileFormat
{
    /// <summary>
    /// Stores task configuration information.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region TaskConfigurationConstants

        /// <summary>
        /// Constants that specify strings that are used to serialize and deserialize the task configuration settings for rule tasks.
        /// </summary>
        internal static class TaskConfigurationConstants
        {
            public const string FileType = "FileType";
            public const string LatestRevisionOnly = "LatestRevisionOnly";
            public const string DefRenditionOnly = "DefRenditionOnly";
        }

        /// <summary>
        /// The bits are stored as a single long under the "Flags" key. For example, both options on
        /// gives 1 | 2 = 3, and only the default-rendition option gives 2.
        /// </summary>
        [Flags]
        private enum RenditionExistsFlags
        {
            /// <summary>
            /// These bit values are part of the stored format, so changing them would misread
            /// existing rules.
            /// </summary>
            OnlyLatestRevisionChecked = 1 << 0,
            OnlyDefaultRenditionChecked = 1 << 1,
        }

        #endregion

        #region private_variables

        private long _fileTypeID;
        private bool _latestRevisionOnly;
        private bool _defRenditionOnly;

        #endregion private_variables

        #region propDefs

        /// <summary>
        /// The FileTypeID field.  Gets and sets the _fileTypeID variable.
        /// </summary>
        public long FileTypeID
        {
            get { return _fileTypeID; }
            set { SetField(ref _fileTypeID, value); }
        }

        /// <summary>
        /// The LatestRevisionOnly field.  Gets and sets the _latestRevisionOnly variable.
        /// </summary>
        public bool LatestRevisionOnly
        {
            get { return _latestRevisionOnly; }
            set { SetField(ref _latestRevisionOnly, value); }
        }

        /// <summary>
        /// The DefRenditionOnly field.  Gets and sets the _defRenditionOnly variable.
        /// </summary>
        public bool DefRenditionOnly
        {
            get { return _defRenditionOnly; }
            set { SetField(ref _defRenditionOnly, value); }
        }

        #endregion propDefs

        #region constructors

        /// <summary>
        /// Constructs a new instance of <see cref="TaskConfiguration"/>.
        /// </summary>
        public TaskConfiguration()
        {
        }

        #endregion constructors

        #region overrides

        /// <summary>
        /// Implements internal interface.
        /// </summary>
        /// <param name="ctx">not used</param>
        /// <param name="reader">The configuration reader.</param>        
        /// <exception cref="System.ArgumentNullException"><paramref name="reader"/> is <c>null</c></exception>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx,
                                             ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            var internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);
            // The file format ID lives in the NOTETYPENUM column of ruletable.
            FileTypeID = internalReader.ReadColumn<long>(ruletable.Columns.NOTETYPENUM);
            // A missing "Flags" value reads as 0, which means both options are off.
            var options = reader.Get("Flags", 0L);
            LatestRevisionOnly = FlagUtility.IsFlagSet((long)options, (long)RenditionExistsFlags.OnlyLatestRevisionChecked);
            DefRenditionOnly = FlagUtility.IsFlagSet((long)options, (long)RenditionExistsFlags.OnlyDefaultRenditionChecked);
        }

        /// <summary>
        /// Implements internal interface.
        /// </summary>
        /// <param name="ctx">not used.</param>
        /// <param name="writer">The configuration writer.</param>
        /// <exception cref="System.ArgumentNullException"><paramref name="writer"/> is <c>null</c></exception>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx,
                                              ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            var internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);
            internalWriter.WriteColumn(ruletable.Columns.NOTETYPENUM, FileTypeID);
            // When FileTypeID is 0, the flags are stored as 0 whatever the properties hold, so
            // both options read back as false.
            var options = 0L;
            if (FileTypeID != 0)
            {
                options = FlagUtility.SetFlag(options, (long)RenditionExistsFlags.OnlyLatestRevisionChecked, LatestRevisionOnly);
                options = FlagUtility.SetFlag(options, (long)RenditionExistsFlags.OnlyDefaultRenditionChecked, DefRenditionOnly);
            }
            writer.Set("Flags", options);
        }

        /// <summary>
        /// Converts the provided <paramref name="configuration"/> to a <c>Task</c> <c>TaskConfiguration</c>
        /// object.
        /// </summary>
        /// <param name="ctx">The configuration serialization context.</param>
        /// <param name="configuration">The Studio API client task configuration object.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when <paramref name="configuration"/> is <c>null</c>.</exception>
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx,
                                                                           ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            IItemID fileTypeID;
            if (configuration.TryGetValue(TaskConfigurationConstants.FileType, out fileTypeID))
            {
                FileTypeID = fileTypeID.ID;
            }

            bool latestRevOnly;
            if (configuration.TryGetValue(TaskConfigurationConstants.LatestRevisionOnly, out latestRevOnly))
            {
                LatestRevisionOnly = latestRevOnly;
            }

            bool defRenditionOnly;
            if (configuration.TryGetValue(TaskConfigurationConstants.DefRenditionOnly, out defRenditionOnly))
            {
                DefRenditionOnly = defRenditionOnly;
            }
        }

        /// <summary>
        /// Converts the <c>Task</c> <c>TaskConfiguration</c> object to a <see cref="ITaskConfiguration"/>
        /// object
        /// </summary>
        /// <param name="ctx">The configuration serialization context.</param>
        /// <param name="configuration">The Studio API client task configuration object.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when <paramref name="ctx"/> or <paramref name="configuration"/>
        /// are <c>null</c>.</exception>
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx,
                                                                         ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // A FileTypeID of 0 is still sent as an item ID, unlike the zero checks in the
            // queue-count task.
            configuration.Set(TaskConfigurationConstants.FileType, ctx.ItemID.Create(IDType.FileFormat, FileTypeID));
            configuration.Set(TaskConfigurationConstants.LatestRevisionOnly, LatestRevisionOnly);
            configuration.Set(TaskConfigurationConstants.DefRenditionOnly, DefRenditionOnly);
        }

        #endregion overrides
    }
}
