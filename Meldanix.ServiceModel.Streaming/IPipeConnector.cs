namespace Meldanix.ServiceModel.Streaming
{
    /// <summary>
    /// Used to establish a <see cref="PipeConnection"/>.
    /// </summary>
    public interface IPipeConnector
    {
        /// <summary>
        /// Connects to the other end of the pipe.
        /// </summary>
        /// <param name="maxCacheBytes">See <see cref="PipeConnection.MaxCacheBytes"/></param>
        /// <returns>The connection</returns>
        PipeConnection Connect(int maxCacheBytes = int.MaxValue);
    }
}
