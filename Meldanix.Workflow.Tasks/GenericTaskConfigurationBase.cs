/*
 * Wraps an existing ITaskConfiguration so it can be used wherever a TaskConfigurationBase is
 * expected. PropertyBagType and RelatedConfiguration forward to the wrapped object. The read,
 * write and Studio conversion overrides move its contents in and out. Every member shares one
 * field, which is set either through TaskConfiguration or by ReadOverride, and the forwarding
 * properties and conversion overrides need it set before they run.
 */
using System;
using System.Linq;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Tasks
{
    /// <summary>
    /// TaskConfigurationBase implementation used to wrap ITaskConfigurations
    /// </summary>
    public class GenericTaskConfigurationBase : TaskConfigurationBase
    {
        #region Fields

        /// <summary>
        /// The wrapped configuration, which every forwarding member dereferences. It stays null
        /// until TaskConfiguration is assigned or ReadOverride runs.
        /// </summary>
        private ITaskConfiguration _taskConfiguration;
        #endregion
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericTaskConfigurationBase"/> class.
        /// </summary>
        public GenericTaskConfigurationBase() : base() {}
        #endregion

        /// <summary>
        /// Gets or sets the <see cref="ITaskConfiguration"/>
        /// </summary>
        public ITaskConfiguration TaskConfiguration
        {
            get { return _taskConfiguration; }
            set { _taskConfiguration = value; }
        }

        /// <summary>
        /// Gets or sets the <see cref="PropertyBagType "/>
        /// </summary>
        public override PropertyBagType PropertyBagType
        {
            // The getter reads the public WFPropertyBagType, but the setter casts to
            // ITaskConfigurationInternal. Assigning therefore needs a wrapped object that
            // implements that interface, or the cast throws InvalidCastException.
            get { return _taskConfiguration.WFPropertyBagType; }
            set { ((ITaskConfigurationInternal)_taskConfiguration).WFPropertyBagType = value; }
        }

        /// <summary>
        /// Gets or sets <see cref="IRelatedTaskConfiguration"/> for the TaskConfiguration
        /// </summary>
        public override IRelatedTaskConfiguration RelatedConfiguration
        {
            get { return _taskConfiguration.RelatedConfiguration; }
            set { _taskConfiguration.RelatedConfiguration = value; }
        }


        #region Overrides

        /// <inheritdoc />
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, nameof(reader));

            var internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            // Replaces any previously wrapped configuration with the one built by the reader, so
            // later writes and conversions work on the data just read.
            _taskConfiguration = internalReader.ReadAsTaskConfiguration();
        }

        /// <inheritdoc />
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, nameof(writer));

            var internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            // Writes the whole wrapped configuration, passing an empty string sequence as the
            // second argument.
            internalWriter.WriteFromTaskConfiguration(_taskConfiguration, Enumerable.Empty<string>());
        }

        /// <inheritdoc />
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            // The conversion copies into the existing wrapped object rather than creating one, so
            // a configuration must already be set; otherwise a plain Exception is thrown.
            if (_taskConfiguration == null)
                throw new Exception(@"Initial configuration was not set");

            _taskConfiguration.SetFrom(configuration, Enumerable.Empty<string>());
        }

        /// <inheritdoc />
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, nameof(ctx));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));

            // Copies in the opposite direction from ConvertFromStudioTaskConfigurationOverride:
            // the caller's configuration is filled from the wrapped one.
            configuration.SetFrom(_taskConfiguration, Enumerable.Empty<string>());
        }

        #endregion
    }
}
