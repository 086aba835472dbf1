/*
 * Holds a cache ID and two water marks for a purge action and converts them between the stored
 * action record and the Studio configuration. The stored form reuses three action columns:
 * NOTETYPENUM for the cache, STATENUMFROM for the high mark and STATENUMTO for the low mark. All
 * three are read and written in full each time. The Studio form keeps the cache as an item ID of
 * type Cache and the marks as plain numbers.
 */
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Schema = FenteLor;

namespace Meldanix.Workflow.Tasks.Actions.PurgeCache {
    public class TaskConfiguration : TaskConfigurationBase {
        private long _cacheID;
        private long _highWaterMark;
        private long _lowWaterMark;

        /// <summary>
        /// All three fields start at 0, the same as the default for long.
        /// </summary>
        public TaskConfiguration() {
            //// Defaults
            _cacheID = 0;
            _highWaterMark = 0;
            _lowWaterMark = 0;
        }

        /* External Properties */
        public long CacheID {
            get { return _cacheID; }
            set { SetField(ref _cacheID, value); }
        }

        public long HighWaterMark {
            get { return _highWaterMark; }
            set { SetField(ref _highWaterMark, value); }
        }

        public long LowWaterMark {
            get { return _lowWaterMark; }
            set { SetField(ref _lowWaterMark, value); }
        }

        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader) {
            Guard.VerifyArgumentNotNull(reader, "reader");

            var internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            // Every column is applied unconditionally, so a read fully replaces the earlier
            // values.
            CacheID = internalReader.ReadColumn<long>(Schema.action.Columns.NOTETYPENUM);
            // The high mark goes in the FROM column and the low mark in the TO column. Swapping
            // them in only one of ReadOverride or WriteOverride would invert the marks on the next
            // load.
            HighWaterMark = internalReader.ReadColumn<long>(Schema.action.Columns.STATENUMFROM);
            LowWaterMark = internalReader.ReadColumn<long>(Schema.action.Columns.STATENUMTO);
        }

        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer) {
            Guard.VerifyArgumentNotNull(writer, "writer");

            var internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            internalWriter.WriteColumn(Schema.action.Columns.NOTETYPENUM, CacheID);
            internalWriter.WriteColumn(Schema.action.Columns.STATENUMFROM, HighWaterMark);
            internalWriter.WriteColumn(Schema.action.Columns.STATENUMTO, LowWaterMark);
        }

        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration) {
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            IItemID cache;
            // Unlike ReadOverride, each Studio value is applied only when its key is found, so a
            // missing key keeps the current value.
            if (configuration.TryGetValue(TaskConfigurationConstants.CacheID, out cache)) {
                this.CacheID = cache.ID;
            }

            long highWaterMark = 0;
            if (configuration.TryGetValue(TaskConfigurationConstants.HighWaterMark, out highWaterMark)) {
                this.HighWaterMark = highWaterMark;
            }

            long lowWaterMark = 0;
            if (configuration.TryGetValue(TaskConfigurationConstants.LowWaterMark, out lowWaterMark)) {
                this.LowWaterMark = lowWaterMark;
            }
        }

        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration) {
            Guard.VerifyArgumentNotNull(ctx, "ctx");
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            // The cache is always wrapped as an item ID, even when CacheID is 0.
            configuration.Set(TaskConfigurationConstants.CacheID, ctx.ItemID.Create(IDType.Cache, CacheID));
            configuration.Set(TaskConfigurationConstants.HighWaterMark, this.HighWaterMark);
            configuration.Set(TaskConfigurationConstants.LowWaterMark, this.LowWaterMark);
        }

        private static class TaskConfigurationConstants {
            public const string CacheID = "CacheID";
            public const string HighWaterMark = "HighWaterMark";
            public const string LowWaterMark = "LowWaterMark";
        }
    }
}
