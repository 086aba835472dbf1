using Meldanix.Common;
using Meldanix.Workflow.PropertyBags;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    /// <summary>
    /// Provides a mechanism to create an optimized report processor. 
    /// </summary>
    public class ReportProcessorFactory : IReportProcessorFactory
    {
        private readonly IPropertyBagProvider _propertyBagProvider;
        private readonly IDataObjectHelper _dataObjectHelper;
        private readonly IReportManagerFactory _reportManagerFactory;

        /// <summary>Initializes a new instance of the <see cref="ReportProcessorFactory"/> class.</summary>
        /// <param name="propertyBagProvider">The property bag provider</param>
        /// <param name="dataObjectHelper">The data object helper</param>
        /// <param name="reportManagerFactory">The report manager factory</param>
        public ReportProcessorFactory(IPropertyBagProvider propertyBagProvider, IDataObjectHelper dataObjectHelper, IReportManagerFactory reportManagerFactory)
        {
            // All dependencies are checked here so every processor this factory creates receives
            // non-null services.
            Guard.VerifyArgumentNotNull(propertyBagProvider, nameof(propertyBagProvider));
            Guard.VerifyArgumentNotNull(dataObjectHelper, nameof(dataObjectHelper));
            Guard.VerifyArgumentNotNull(reportManagerFactory, nameof(reportManagerFactory));
            _propertyBagProvider = propertyBagProvider;
            _dataObjectHelper = dataObjectHelper;
            _reportManagerFactory = reportManagerFactory;
        }

        /// <summary>Create an instance of a ReportProcessor for the given session</summary>
        /// <param name="session">An active session</param>
        /// <returns>The ReportProcessor</returns>
        public IReportProcessor CreateReportProcessor(ISession session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            // Each call returns a new processor bound to the given session and passes this factory
            // along to it.
            return new ReportProcessor(session, _propertyBagProvider, _dataObjectHelper, this, _reportManagerFactory);
        }
    }
}
