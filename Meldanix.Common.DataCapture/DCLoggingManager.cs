using Meldanix.Logging;

namespace Meldanix.Common.DataCapture
{
    /// <summary>
    /// Holds the logger that data capture (AP, EOB, classification) writes its diagnostics to.
    /// </summary>
    public static class DCLoggingManager
    {
        private static readonly DCLogger _logger = new DCLogger(new ContextualTraceLogWriter("DataCapture"));

        public static DCLogger Logger
        {
            get { return _logger; }
        }
    }
}
