using System;
using Meldanix.Common;
using Meldanix.ReportingDashboards.Shared.CoreAbstractions;
using Meldanix.ReportingDashboards.Shared.Core.Data;
using Meldanix.ReportingDashboards.Shared.Data;
using Meldanix.ReportingDashboards.Shared.Enumerations;
using Meldanix.ReportingDashboards.Shared.Providers.Data;
using Meldanix.ReportingDashboards.Shared.Services;
using Meldanix.ReportingDashboards.Shared.Services.Data;

namespace Meldanix.ReportingDashboards.Shared.Core.Providers.Data
{
    /// <summary>
    /// Concrete implementation of the IRDColumnProvider interface
    /// It acts as factory to create IRDColumn objects
    /// </summary>
    internal class RDColumnProvider : IRDColumnProvider
    {
        private readonly ICoreAbsStrings _coreAbsStrings;
        private readonly IRDColumnService _rdColumnService;
        private readonly IReportDataTypeCodeService _reportDataTypeCodeService;

        /// <summary>
        /// Constructor for <see cref="RDColumnProvider"/>
        /// </summary>
        /// <param name="coreAbsStrings">Required String service to be injected</param>
        /// <param name="rdColumnService">Required Report Data Column service to be injected</param>
        /// <param name="reportDataTypeCodeService">A required service to reference report data type as a concrete type</param>
        public RDColumnProvider(ICoreAbsStrings coreAbsStrings,
            IRDColumnService rdColumnService,
            IReportDataTypeCodeService reportDataTypeCodeService)
        {
            // Each service is passed on to every column this factory makes, so none may be null.
            Guard.VerifyArgumentNotNull(coreAbsStrings, nameof(coreAbsStrings));
            Guard.VerifyArgumentNotNull(rdColumnService, nameof(rdColumnService));
            Guard.VerifyArgumentNotNull(reportDataTypeCodeService, nameof(reportDataTypeCodeService));

            _coreAbsStrings = coreAbsStrings;
            _rdColumnService = rdColumnService;
            _reportDataTypeCodeService = reportDataTypeCodeService;
        }


        /// <summary>
        /// Factory method to create IRDColumn objects
        /// </summary>
        /// <param name="columnName">The actual name of the column</param>
        /// <param name="dataType">The type of data the column contains</param>
        /// <param name="displayName">The name to be put in the column</param>
        /// <param name="options">The serialization options used to properly deserialize this column</param>
        /// <returns></returns>
        public IRDColumn CreateColumn(string columnName, ReportDataTypeCode dataType, string displayName, RDColumnSerializationOptions options)
        {
            // The column checks its own name and type code in its constructor, so bad input throws
            // here rather than returning null.
            return new RDColumn(columnName, displayName, dataType, _coreAbsStrings, _rdColumnService, _reportDataTypeCodeService, options);
        }
    }
}
