using System.Collections.Concurrent;

namespace Meldanix.Services
{
    /// <summary>
    /// Holds two process-wide concurrent maps from string keys to byte arrays, shared by every
    /// caller.
    /// </summary>
    public static class EncryptionContextMapManager
    {
        public static ConcurrentDictionary<string, byte[]> ClientK1 = new ConcurrentDictionary<string, byte[]>();
        public static ConcurrentDictionary<string, byte[]> ClientK2 = new ConcurrentDictionary<string, byte[]>();
    }
}
