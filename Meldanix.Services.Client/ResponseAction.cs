namespace Meldanix.Services.Client
{
    /// <summary>
    /// What a handler of <see cref="ServiceExceptionEventArgs"/> wants done with the failed request.
    /// </summary>
    public enum ResponseAction
    {
        /// <summary>
        /// Let the exception go (also what happens when no handler is attached).
        /// </summary>
        Dismiss,
        /// <summary>
        /// Send the request again.
        /// </summary>
        Retry,
        /// <summary>
        /// Stop the process the request belongs to.
        /// </summary>
        Abort
    }
}
