namespace Meldanix.Core.FHIR.Configuration
{
    using System;
    using Meldanix.Common.Core.FHIR;
    using Meldanix.Core.FHIR.Logging;
    using Meldanix.TypeLoader;
    using Microsoft.Owin.Logging;

    /// <summary>
    /// Builds:
    ///     <see cref="ISettings"/>.
    /// </summary>
    [MeldanixTypeLoaderRegister(Category = MeldanixClassCategory.Service, InstantiationMethod = InstantiationMethod.Interface)]
    public sealed class FHIRSettingsProvider : IFHIRSettingsProvider
    {
        private readonly IDataSource _dataSource;
        private readonly IIssueWriter _issueWriter;
        private readonly ILogger _logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="FHIRSettingsProvider"/> class.
        /// </summary>
        /// <param name="dataSource">The data source.</param>
        /// <param name="issueWriter">Issue Writer.</param>
        /// <param name="loggerFactory">The logger instance.</param>
        public FHIRSettingsProvider(IDataSource dataSource, IIssueWriter issueWriter, ILoggerFactory loggerFactory)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(dataSource, nameof(dataSource));
            Meldanix.Common.Guard.VerifyArgumentNotNull(issueWriter, nameof(issueWriter));
            Meldanix.Common.Guard.VerifyArgumentNotNull(loggerFactory, nameof(loggerFactory));
            _issueWriter = issueWriter;
            _dataSource = dataSource;
            // The logger is created under this class's name, so issues written here can be traced
            // to this provider.
            _logger = loggerFactory.Create(nameof(FHIRSettingsProvider));
            Meldanix.Common.Guard.VerifyArgumentNotNull(_logger, nameof(_logger));
        }

        /// <summary>
        /// Method to retrieve the environment identifier from the configuration.
        /// </summary>
        /// <returns><see cref="ISettings"/> object represeting an environment identifier.</returns>
        public ISettings GetFHIREnvironmentId()
        {
            // The setting is looked up by the name of the injected data source, which picks the
            // cache for that source.
            FHIRSetting setting = FHIRSetting.GetFHIREnvironmentId(_dataSource.Name);
            // A missing environment identifier is reported as an error issue and then raised, so
            // callers never receive null.
            if (setting == null)
            {
                FormattableString message = $"An internal error occurred. Environment identifier not found in system. The request was not processed.";
                _issueWriter.AddErrorIssue(_logger, message, IssueType.Invalid, "", "");

                throw new OperationOutcomeException(message.ToString());
            }

            // The result is copied into a Settings value, so callers hold no reference to the
            // cached row.
            return new Settings(setting.ID, setting.Type, setting.Value, setting.Flags);
        }
    }
}
