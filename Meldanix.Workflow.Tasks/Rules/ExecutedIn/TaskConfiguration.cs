/*
 * Stores which platform a rule is evaluated on, as a Platforms value kept in the rule table's
 * DEFAULTBUTTON column and under the studio configuration key "Platform". Reading and writing the
 * column goes through the internal reader and writer, and the studio conversions move the same
 * value as a long.
 */
using FenteLor;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Workflow.Tasks.Rules.ExecutedIn
{
    /// <summary>
    /// Provides a configuration class for ExecutedIn rule meldanix tasks.
    /// </summary>
    public class TaskConfiguration :
        TaskConfigurationBase
    {
        #region constructors
        /// <summary>
        /// Default constructor.
        /// </summary>
        public TaskConfiguration()
        {
        }
        #endregion constructors

        private static class TaskConfigurationConstants
        {
            public const string Platform = "Platform";
        }

        #region properties

        /// <summary>
        /// A newly created configuration starts at CoreBasedClient until ReadOverride or a studio
        /// conversion sets it.
        /// </summary>
        private Platforms _platform = Platforms.CoreBasedClient;

        /// <summary>
        /// Specifies in which platform this rule will be evaluated and the appropriate value will
        /// be returned.
        /// </summary>
        public Platforms Platform
        {
            get { return _platform; }
            set { SetField(ref _platform, value); }
        }

        #endregion properties

        #region Task Configuration Methods

        /// <inheritdoc />
        protected override void ReadOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, "reader");

            ITaskTypeConfigurationInternalReader internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            // The column is read as a long and narrowed to int before the enum cast, so the stored
            // number maps directly onto a Platforms member.
            this.Platform = (Platforms)(int)internalReader.ReadColumn<long>(ruletable.Columns.DEFAULTBUTTON);
        }

        /// <inheritdoc />
        protected override void WriteOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, "writer");

            ITaskTypeConfigurationInternalWriter internalWriter =
                GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            // Written back as its numeric value, the inverse of the cast in ReadOverride.
            internalWriter.WriteColumn(ruletable.Columns.DEFAULTBUTTON, (long)this.Platform);
        }

        /// <inheritdoc />
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            // Unlike the field initializer, a studio configuration without a "Platform" key yields
            // ClassicClient, not CoreBasedClient, and the property is always overwritten, so any
            // earlier value is lost.
            var platform = Platforms.ClassicClient;
            if (configuration.TryGetValue("Platform", out long platformValue))
            {
                platform = (Platforms)(int)platformValue;
            }

            this.Platform = platform;
        }

        /// <inheritdoc />
        protected override void ConvertToStudioTaskConfigurationOverride(
            ITaskConfigurationSerializationContext ctx,
            ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            // Stored as a long, matching the long that the studio reading path expects.
            configuration.Set("Platform", (long)Platform);
        }

        #endregion Task Configuration Methods
    }
}
