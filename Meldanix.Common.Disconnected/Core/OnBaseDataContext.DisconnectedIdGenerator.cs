/*
 * Issues IDs for objects created offline by incrementing LastNewObjectID in the current data
 * context's settings.
 */
using Meldanix.Disconnected.Core.DataContexts;
using Meldanix.Disconnected.Core.Settings;

namespace Meldanix.Common.Disconnected.Core
{
    internal sealed class DisconnectedIdGenerator
    {
        private DisconnectedIdGenerator()
        {
        }

        /// <summary>
        /// Returns the next ID to use for disconnected objects.  This method is thread-safe.
        /// </summary>
        public static long GetNewID()
        {
            long result;
            OnBaseDisconnectedSettings settings = OnBaseDataContext.Current.Settings;

            // The read, increment and write all happen under settings.SyncLock, so two calls here
            // get different IDs; for example, a stored 41 returns 42 and stores 42.
            lock (settings.SyncLock)
            {
                long lastID = settings.LastNewObjectID;
                lastID++;
                result = lastID;
                settings.LastNewObjectID = lastID;
            }
            
            return result; 
        }
    }
}
