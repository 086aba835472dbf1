namespace Meldanix.Core.FHIR.Configuration
{
    using System;
    using Meldanix.Core.FHIR.Logging;
    using Meldanix.TypeLoader;
    using Microsoft.Owin.Logging;

    /// <summary>
    /// Provides retrieval of <see cref="IFHIRPath"/>.
    /// </summary>
    [MeldanixTypeLoaderRegister(Category = MeldanixClassCategory.Service, InstantiationMethod = InstantiationMethod.Interface)]
    public sealed class FHIRPathProvider : IFHIRPathProvider
    {
        private readonly IDataSource _dataSource;
        private readonly IIssueWriter _issueWriter;
        private readonly ILogger _logger;

        /// <summary>
        /// Initializes a new instance of the <see cref="FHIRPathProvider"/> class.
        /// </summary>
        /// <param name="dataSource">The data source.</param>
        /// <param name="issueWriter">Issue Writer.</param>
        /// <param name="loggerFactory">The logger instance.</param>
        public FHIRPathProvider(IDataSource dataSource, IIssueWriter issueWriter, ILoggerFactory loggerFactory)
        {
            Meldanix.Common.Guard.VerifyArgumentNotNull(dataSource, nameof(dataSource));
            Meldanix.Common.Guard.VerifyArgumentNotNull(loggerFactory, nameof(loggerFactory));
            Meldanix.Common.Guard.VerifyArgumentNotNull(issueWriter, nameof(issueWriter));
            _issueWriter = issueWriter;
            _dataSource = dataSource;
            _logger = loggerFactory.Create(nameof(FHIRPathProvider));
            Meldanix.Common.Guard.VerifyArgumentNotNull(_logger, nameof(_logger));
        }

        /// <summary>
        /// Given the FHIRPath ID, the path text is returned.
        /// </summary>
        /// <param name="Id">The technical key.</param>
        /// <returns>FHIRPath object.</returns>
        public IFHIRPath FromId(long Id)
        {
            // The lookup reads from a per-data-source cache, so a path added to the database may
            // not be seen until that cache is reloaded.
            IFHIRPath fhirPath = FHIRPathSetting.GetFHIRPath(_dataSource.Name, Id);
            // An unknown ID is recorded as a warning issue and then raised as an outcome error, so
            // callers never receive null.
            if (fhirPath == null)
            {
                FormattableString message = $"An internal error ocurred. Configuration could not be loaded.";
                _issueWriter.AddWarningIssue(_logger, message, IssueType.Invalid, "");

                throw new OperationOutcomeException(message.ToString());
            }

            // A fresh FHIRPath is built from the cached entry, so its constructor check rejects a
            // cached ID of zero or below.
            return new FHIRPath(fhirPath.ID, fhirPath.Text);
        }
    }
}
