/*
 * Wraps another conversion executor with failure tracking. It reads the document's current queue
 * priority, opens failure tracking with it, and skips the inner executor entirely when the
 * revision status says no F3 conversion is needed. Otherwise it delegates to the inner executor
 * and closes tracking only when that call reports success.
 */
namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    /// <summary>
    /// Executes a conversion on the caller thread
    /// </summary>
    internal class AdHocLocalF3ConversionExecutor : IF3ConversionExecutor
    {
        private ConversionStatusChecker _conversionStatusChecker;
        private IF3FailureHandler _failureHandler;
        private IAdHocLocalF3ConversionExecutorDataAccess _dataAccess;
        private IF3ConversionExecutor _executor;

        public AdHocLocalF3ConversionExecutor(
            ConversionStatusChecker conversionStatusChecker, 
            IF3FailureHandler failureHandler,
            IAdHocLocalF3ConversionExecutorDataAccess dataAccess,
            IF3ConversionExecutor executor )
        {
            _conversionStatusChecker = conversionStatusChecker;
            _failureHandler = failureHandler;
            _dataAccess = dataAccess;
            _executor = executor;
        }

        /// <summary>
        /// Converts the document, this is the common conversion portion between local and crawler conversions
        /// </summary>
        public bool ProcessDocumentConversion( ConversionDocumentInfo conversionDocumentInfo ) {
            long currentQueuePriority = _dataAccess.GetPriorityForQueuedDocument(conversionDocumentInfo.DocumentID);
            DocumentTrackingInfo docInfo = new DocumentTrackingInfo(conversionDocumentInfo);
            // Tracking is opened before the status check, and only the two success paths below
            // close it.
            _failureHandler.BeginFailureTracking(docInfo, currentQueuePriority);
            var conversionStatusAdapter = new Adapters.F3RevisionListAdapter( conversionDocumentInfo.Revisions );
            var conversionStaus = _conversionStatusChecker.GetConversionStatus( conversionStatusAdapter );
            if( !conversionStaus.F3ConversionRequired ) {
                _failureHandler.EndFailureTracking( docInfo );
                return true;
            }
            bool success = _executor.ProcessDocumentConversion( conversionDocumentInfo );
            // A false result, or an exception thrown by the inner executor, leaves tracking for
            // this document unended. The inner result is returned unchanged.
            if ( success ) {
                _failureHandler.EndFailureTracking( docInfo );
            }
            return success;
        }
        
    }
}
