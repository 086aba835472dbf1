/*
 * Holds the content source ID for the add-to-content-source action and carries it between three
 * forms: the task type's reader/writer storage as a plain long, and the studio task configuration
 * as an item ID of type ContentSource. Each direction looks up the same key from
 * TaskConfigurationConstants. Both write paths skip IDs of zero or less. The read paths change the
 * property only when the key is found.
 */
using Meldanix.Common;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

using IDType = Meldanix.Workflow.IDType;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SharePoint.Actions.AddToContentSource
{
    public class Configuration : TaskConfigurationBase
    {
        #region Declarations
        /// <summary>
        /// Backing field for ContentSourceID; it stays 0 on a new instance until a read or
        /// conversion finds the key.
        /// </summary>
        private long _contentSourceID;
        #endregion

        #region Constructor
        public Configuration() : base()
        { }
        #endregion

        #region Public Properties
        public long ContentSourceID
        {
            get { return _contentSourceID;}
            set { SetField(ref _contentSourceID, value); }
        }
        #endregion

        #region TaskConfigurationBase Implementation
        /// <summary>
        /// Does not check ctx because it never uses it. A missing key leaves the current value
        /// untouched.
        /// </summary>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, @"reader", null);
            long contentSourceIdValue;
            if (reader.TryGetValue(TaskConfigurationConstants.ContentSourceID, out contentSourceIdValue))
                this.ContentSourceID = contentSourceIdValue;
        }

        /// <summary>
        /// Round trip example: ContentSourceID 42 writes "ContentSourceID" = 42, and a later
        /// ReadOverride restores 42. A value of 0 writes nothing, so the read finds no key and the
        /// property keeps its default of 0.
        /// </summary>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, @"writer", null);
            if (this.ContentSourceID > 0)
                writer.Set(TaskConfigurationConstants.ContentSourceID, this.ContentSourceID);
        }

        /// <summary>
        /// Keeps only the numeric ID of the studio item ID and drops its type.
        /// </summary>
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, global::Meldanix.Workflow.Tasks.ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, @"configuration", null);
            global::Meldanix.Workflow.Tasks.IItemID contentSourceIdValue;
            if (configuration.TryGetValue(TaskConfigurationConstants.ContentSourceID, out contentSourceIdValue))
                this.ContentSourceID = contentSourceIdValue.ID;
        }

        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, global::Meldanix.Workflow.Tasks.ITaskConfiguration configuration)
        {
            // ctx is checked here, unlike in the other overrides, because the item ID below is
            // created through ctx.ItemID.
            Guard.VerifyArgumentNotNull(ctx, @"ctx", null);
            Guard.VerifyArgumentNotNull(configuration, @"configuration", null);
            if (this.ContentSourceID > 0)
                configuration.Set(TaskConfigurationConstants.ContentSourceID, ctx.ItemID.Create(IDType.ContentSource, ContentSourceID));
    }
    #endregion
        /// <summary>
        /// One key name shared by all four overrides, so storage and studio configuration agree on
        /// it.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            public const string ContentSourceID = @"ContentSourceID";
        }
    }
}
