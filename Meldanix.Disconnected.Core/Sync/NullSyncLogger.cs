/*
 * ISyncLogger whose writes and Dispose do nothing, so callers can log without checking for a
 * logger.
 */
namespace Meldanix.Disconnected.Core.Sync
{
    internal sealed class NullSyncLogger : ISyncLogger
    {
        public void Write(string formattedString, params object[] objects)
        {
        }

        public void Write(DisconnectedObject disconnectedObject)
        {
        }

        public void Dispose()
        {
        }
    }
}
