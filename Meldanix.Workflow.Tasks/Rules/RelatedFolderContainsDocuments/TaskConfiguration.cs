/*
 * Stores one folder type identifier for the 'Related Folder Contains Documents' rule and moves it
 * between two forms: keyed values in the process definition through ReadOverride and
 * WriteOverride, and the Studio task configuration through the two Convert overrides, where it
 * travels as a typed item ID. Both forms use the same key, and zero stands for no folder type
 * chosen, so an unset value is left out rather than stored.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks.Rules.RelatedFolderContainsDocuments
{
    /// <summary>
    /// Represents the task configuration for 'Related Folder Contains Documents' rule action.
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region Fields

        /// <summary>
        /// Stays 0 until a positive value is read or a Studio item ID is converted in.
        /// </summary>
        private long _folderTypeID;

        #endregion

        #region Properties
        
        /// <summary>
        /// Gets or sets the folder type identifier.
        /// </summary>
        public long FolderTypeID
        {
            get { return _folderTypeID; }
            set { SetField(ref _folderTypeID, value); }
        }

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="TaskConfiguration"/> class.
        /// </summary>
        public TaskConfiguration()
        {
        }

        #region Constructor helpers

        /// <inheritdoc/>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, "reader");

            long folderTypeID = reader.Get(TaskConfigurationConstants.FolderTypeID, defaultValue: 0L);
            // A missing key returns the 0 default; a zero or negative stored value leaves
            // FolderTypeID at its current value instead of overwriting it.
            if (folderTypeID > 0)
            {
                FolderTypeID = folderTypeID;
            }
        }

        /// <inheritdoc/>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, "writer");

            // Nothing is written for 0, so an unset configuration stores no key and reads back as
            // 0 again.
            if (FolderTypeID > 0)
            {
                writer.Set(TaskConfigurationConstants.FolderTypeID, FolderTypeID);
            }
        }

        /// <inheritdoc/>
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            IItemID folderTypeIDItem;
            if (configuration.TryGetValue(TaskConfigurationConstants.FolderTypeID, out folderTypeIDItem))
            {
                FolderTypeID = folderTypeIDItem.ID;
            }
        }

        /// <inheritdoc/>
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, "ctx");
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            if (FolderTypeID != 0)
            {
                // The raw long is wrapped as a folder-type item ID from the context, the same
                // shape that ConvertFromStudioTaskConfigurationOverride unwraps through its ID
                // property.
                configuration.Set(TaskConfigurationConstants.FolderTypeID, ctx.ItemID.Create(IDType.FolderType, FolderTypeID));
            }
        }

        #endregion

        #region TaskConfigurationConstants

        /// <summary>The stored folder type key, for the configuration services.</summary>
        public const string FolderType = TaskConfigurationConstants.FolderTypeID;

        private static class TaskConfigurationConstants
        {
            /// <summary>
            /// The stored key string is "FolderType", not "FolderTypeID"; the public FolderType
            /// constant exposes this same value outside the class.
            /// </summary>
            public const string FolderTypeID = "FolderType";
        }
        #endregion
    }
}
