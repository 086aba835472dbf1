namespace Meldanix.Services.Client
{
    /// <summary>
    /// The state a file upload reports to its progress callback.
    /// </summary>
    public enum ProgressState
    {
        /// <summary>
        /// The size is not known yet (sizes are given as -1).
        /// </summary>
        Indeterminate,
        /// <summary>
        /// Data is being sent.
        /// </summary>
        Uploading,
        /// <summary>
        /// All data was sent.
        /// </summary>
        Completed
    }
}
