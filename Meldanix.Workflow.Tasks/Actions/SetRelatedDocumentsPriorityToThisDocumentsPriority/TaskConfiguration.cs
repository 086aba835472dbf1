using System;
using System.Linq;

using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Actions.SetRelatedDocumentsPriorityToThisDocumentsPriority
{
    /// <summary>
    /// Serialization manager for the task configuration
    /// </summary>
    public class TaskConfiguration : TaskConfigurationBase
    {
        #region Data
        private Int64 _activeLifeCycleID;
        private Int64 _relatedLifeCycleID;

        private static class TaskConfigurationConstants
        {
            /// <summary>
            /// Active LifeCycle ID 
            /// </summary>
            public const string ActiveLifeCycleID = "ActiveLifeCycleID";

            /// <summary>
            /// Related LifeCycle ID
            /// </summary>
            public const string RelatedLifeCycleID = "RelatedLifeCycleID";
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new serialization manager for this task configuration.
        /// </summary>
        public TaskConfiguration()
            : base()
        {
        }
        #endregion

        #region Accessors
        /// <summary>
        /// Active LifeCycle ID 
        /// </summary>
        public Int64 ActiveLifeCycleID
        {
            get
            {
                return _activeLifeCycleID;
            }
            set
            {
                SetField(ref _activeLifeCycleID, value);
            }
        }

        /// <summary>
        /// Related LifeCycle ID
        /// </summary>
        public Int64 RelatedLifeCycleID
        {
            get
            {
                return _relatedLifeCycleID;
            }
            set
            {
                SetField(ref _relatedLifeCycleID, value);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Reads the information for the current TaskConfiguration from the legacy format.
        /// </summary>
        /// <param name="ctx">The context used while doing the serialization work.</param>
        /// <param name="reader">The reader used to get properties from a stored location.</param>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, "reader");

            ITaskTypeConfigurationInternalReader internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            // Only a positive column value replaces RelatedLifeCycleID; zero or negative leaves
            // the current value.
            Int64 relatedLifeCycleID = internalReader.ReadColumn<Int64>(action.Columns.LCNUM);
            if (relatedLifeCycleID > 0)
            {
                this.RelatedLifeCycleID = relatedLifeCycleID;
            }

            // The key name includes the literal "%d" and must match the key written below; a
            // missing value reads as 0.
            this.ActiveLifeCycleID = reader.Get("LifeCycleSelected%d", (Int64)0);
        }

        /// <summary>
        /// Writes the information for the current TaskConfiguration in the legacy format.
        /// </summary>
        /// <param name="ctx">The context used while doing the serialization work.</param>
        /// <param name="writer">The writer to use to write properties to a stored location.</param>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, "writer");

            ITaskTypeConfigurationInternalWriter internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            writer.Set("LifeCycleSelected%d", this.ActiveLifeCycleID);
            // Written unconditionally, so a zero RelatedLifeCycleID is stored and on the next read
            // leaves the property unchanged.
            internalWriter.WriteColumn(action.Columns.LCNUM, this.RelatedLifeCycleID);
        }



        /// <summary>
        /// Converts a Studio Task Configuration to our Task configuration.
        /// </summary>
        /// <param name="ctx">The context used while doing the serialization work.</param>
        /// <param name="configuration">The configuration object to convert information from.</param>
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            IItemID activeLifeCycleID;
            // Each ID is applied only when present; absent keys leave the current values.
            if (configuration.TryGetValue(TaskConfigurationConstants.ActiveLifeCycleID, out activeLifeCycleID))
            {
                // Legacy code makes it appear that something can happen where this value is "None" or 0, so that forces the value to 0
                this.ActiveLifeCycleID = (activeLifeCycleID.IsNone ? 0 : activeLifeCycleID.ID);
            }

            IItemID relatedLifeCycleID;
            if(configuration.TryGetValue(TaskConfigurationConstants.RelatedLifeCycleID, out relatedLifeCycleID))
            {
                // Unlike the active life cycle, a None ID is not mapped to 0 here; its ID is taken
                // as is.
                RelatedLifeCycleID = relatedLifeCycleID.ID;
            }
        }

        /// <summary>
        /// Converts our Task configuration to a Studio Task Configuration.
        /// </summary>
        /// <param name="ctx">The context used while doing the serialization work.</param>
        /// <param name="configuration">The configuration object to put information into.</param>
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, "ctx");
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            // Both IDs are always written, including 0, with no None handling on the way out.
            configuration.Set(TaskConfigurationConstants.ActiveLifeCycleID, ctx.ItemID.Create(IDType.WFLifeCycle, this.ActiveLifeCycleID));
            configuration.Set(TaskConfigurationConstants.RelatedLifeCycleID, ctx.ItemID.Create(IDType.WFLifeCycle, this.RelatedLifeCycleID));
        }
        #endregion
    }
}
