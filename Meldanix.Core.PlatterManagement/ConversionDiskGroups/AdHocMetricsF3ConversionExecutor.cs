using System.Collections.Generic;

namespace Meldanix.Core.PlatterManagement.ConversionDiskGroups
{
    /// <summary>
    /// Writes a metric to the log when an Ad-Hoc converion starts and ends
    /// </summary>
    internal class AdHocMetricsF3ConversionExecutor : IF3ConversionExecutor
    {
        private IF3ProfileWriter _timer;
        private IF3ConversionExecutor _conversionExecutor;

        public AdHocMetricsF3ConversionExecutor( IF3ConversionExecutor conversionExecutor, IF3ProfileWriter timer ) {
            _conversionExecutor = conversionExecutor;
            _timer = timer;
        }

        /// <summary>
        /// Converts the document, this is the common conversion portion between local and crawler conversions
        /// </summary>
        public bool ProcessDocumentConversion( ConversionDocumentInfo conversionDocumentInfo  ) {
            
            // The same property bag goes to Begin and End so both log entries can be matched by
            // ItemNum.
            var properties = new Dictionary<string,object> { { "ItemNum", conversionDocumentInfo.DocumentID } };
            _timer.Begin("Starting Ad-Hoc Conversion for Document {0}", properties, conversionDocumentInfo.DocumentID);
            // If the inner executor throws, End is never written and the metric stays unclosed.
            bool success = _conversionExecutor.ProcessDocumentConversion(conversionDocumentInfo);
            _timer.End("Ad-Hoc Conversion completed for Document {0}", properties, conversionDocumentInfo.DocumentID);
            return success;

        }

    }
}
