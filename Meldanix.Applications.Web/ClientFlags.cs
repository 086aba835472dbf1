using Meldanix.Types;

namespace Meldanix.Applications.Web
{
    /// <summary>
    /// The serialization flags a web client sends that the pipeline proxies test.
    /// </summary>
    public static class ClientFlags
    {
        /// <summary>
        /// The client's compression switch: set when the client compresses what it sends, so the
        /// proxies decompress the request before they add the session ID (see the proxies'
        /// comments); clear when it is off, and the request is copied as it is.
        /// </summary>
        public const SerializationFlags CompressionOff = SerializationFlags.Compression;
    }
}
