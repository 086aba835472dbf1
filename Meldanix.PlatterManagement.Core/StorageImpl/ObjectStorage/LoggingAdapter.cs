namespace Meldanix.PlatterManagement.Core.StorageImpl.ObjectStorage
{
    using Meldanix.ObjectStorage;

    /// <summary>
    /// Adapts the S3 library's logger to our platter module logger
    /// </summary>
    /// <remarks>CurrentVersion: 14.1.0</remarks>
    internal class LoggingAdapter : IOStoreLogger
    {
        private IPMLogger _logger;

        /// <summary>
        /// Log calls from the object storage library go to this module's logger, with the message
        /// and format values passed through unchanged.
        /// </summary>
        internal LoggingAdapter(IPMLogger logger)
        {
            _logger = logger;
        }

        public void WriteError(string message, params object[] formatValues)
        {
            _logger.LogError(message, formatValues);
        }

        public void WriteMessage(string message, params object[] formatValues)
        {
            _logger.LogMessage(message, formatValues);
        }
    }
}
