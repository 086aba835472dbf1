using Meldanix.Core;
using System;

namespace Meldanix.Core.Mobile
{
    /// <summary>
    /// Utility for manipulating device data.
    /// </summary>
    /// <remarks>
    /// This static class serves as a cross process cache of non-persisted data to use when synchronizing to a device.
    /// </remarks>
    public static class DeviceUtility
    {
        /// <summary>
        /// Gets a temporary value for the synchronizing device.
        /// </summary>
        /// <param name="session">The session of an authenticated user.</param>
        /// <returns>The guid of the device.</returns>
        public static string GetDeviceGuid(Session session)
        {
            //The cache is cross process.  This should be used to locate a Guid after logging in.
            string value = null;
            // TryGetItem leaves value null when nothing was cached, so callers receive null for a
            // session that never set a device.
            session.Cache.TryGetItem<string>(CacheKey.DeviceGuid, out value);
            return value;
        }

        /// <summary>
        /// Sets a temporary value for the synchronizing device.
        /// </summary>
        /// <param name="session">The session of an authenticated user.</param>
        /// <param name="deviceGuid">The guid of the device.</param>
        public static void SetDeviceGuid(Session session, string deviceGuid)
        {
            // The third argument is passed as true for every write, so each call goes through the
            // same cache path for the one DeviceGuid key.
            session.Cache.AddItem(CacheKey.DeviceGuid, deviceGuid, true);
        }

        /// <summary>
        /// Gets the device currently being synchronized by the current user.
        /// </summary>
        /// <param name="session">The session of an authenticated user.</param>
        /// <returns>A new device object.</returns>
        public static Device GetDevice(Session session)
        {
            // The lookup uses both the cached guid and the session user, so a guid cached for one
            // user never finds a device owned by another.
            OnlineDataAccess dataAccess = new OnlineDataAccess(session.DataSourceName);
            return dataAccess.GetDevice(GetDeviceGuid(session), session.User.ID);
        }
    }
}
