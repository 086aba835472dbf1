using System.ComponentModel;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// Raised when a connect process needs to know where and as whom to log in; the handler fills
    /// <see cref="ServiceLoginInformation"/> or cancels.
    /// </summary>
    public class ServiceLocationRequiredEventArgs : CancelEventArgs
    {
        /// <summary>
        /// How many connect attempts were made since the last success.
        /// </summary>
        public int RetryCount { get; set; }

        /// <summary>
        /// The service location and credentials to log in with.
        /// </summary>
        public ServiceLoginInformation ServiceLoginInformation { get; set; }
    }
}
