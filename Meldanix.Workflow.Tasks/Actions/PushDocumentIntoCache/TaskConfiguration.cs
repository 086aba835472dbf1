using Meldanix.Workflow.Configuration;
using FenteLor;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Actions.PushDocumentIntoCache
{
	/// <summary>
	/// <para>
	/// <see cref="TaskConfigurationBase" /> implementation for <see cref="Task" />s of type
	/// <see cref="ReflectedTaskTypes.PushDocumentIntoCache" />.
	/// </para>
	/// </summary>
	/// <remarks>
	/// <para>Implements the state referenced above.</para>
	/// </remarks>
	public class TaskConfiguration : TaskConfigurationBase
	{
        private long _cacheId;

		public TaskConfiguration()
			: base()
		{
		}

        public long CacheID
        {
            get { return _cacheId; }
            set { this.SetField(ref _cacheId, value); }
        }

        /// <summary>
        /// Reads the configuration.
        /// </summary>
        /// <param name="ctx">The configuration serialization context.</param>
        /// <param name="reader">The task type configuration reader.</param>
        protected override void ReadOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, "reader");

            ITaskTypeConfigurationInternalReader internalReader =
                GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            // The cache ID is kept in the NOTETYPENUM column. Read and write must use the same
            // column.
            this.CacheID = internalReader.ReadColumn<long>(action.Columns.NOTETYPENUM);
        }

        /// <summary>
        /// Writes the configuration.
        /// </summary>
        /// <param name="ctx">The configuration serialization context.</param>
        /// <param name="writer">The task type configuration writer.</param>
        protected override void WriteOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, "writer");

            ITaskTypeConfigurationInternalWriter internalWriter =
                GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            // CacheID is written unconditionally, so 0 is stored as 0.
            internalWriter.WriteColumn<long>(action.Columns.NOTETYPENUM, this.CacheID);
        }

        /// <summary>
        /// Converts the configuration from studio.
        /// </summary>
        /// <param name="ctx">The configuration serialization context.</param>
        /// <param name="configuration">The studio task configuration.</param>
        protected override void ConvertFromStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            IItemID idValue;
            // The literal "CacheID" key must match the one used in
            // ConvertToStudioTaskConfigurationOverride. If the key is missing, CacheID is left
            // unchanged, and a None ID is not filtered out.
            if (configuration.TryGetValue("CacheID", out idValue))
            {
                this.CacheID = idValue.ID;
            }
        }

        /// <summary>
        /// Converts the configuration to studio.
        /// </summary>
        /// <param name="ctx">The configuration serialization context.</param>
        /// <param name="configuration">The studio task configuration.</param>
        protected override void ConvertToStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, "ctx");
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            // The value is always emitted as a Cache ID, including when CacheID is 0.
            configuration.Set(
                "CacheID",
                ctx.ItemID.Create(IDType.Cache, this.CacheID));
        }
	}
}
