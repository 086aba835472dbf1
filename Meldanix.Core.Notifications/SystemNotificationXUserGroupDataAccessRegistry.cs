/*
 * Lazily created singleton that holds the factory for notification-to-user-group link data access;
 * GetService returns the installed factory or, when none is set, a new default factory on every
 * call. InitializeFactory replaces it, and null restores the default.
 */
using System;

namespace Meldanix.Core.Notifications
{
    public class SystemNotificationXUserGroupDataAccessRegistry
    {
        #region Singleton

        private static Lazy<SystemNotificationXUserGroupDataAccessRegistry> _instance = new Lazy<SystemNotificationXUserGroupDataAccessRegistry>(() => { return new SystemNotificationXUserGroupDataAccessRegistry(); });

        public static SystemNotificationXUserGroupDataAccessRegistry Instance 
        { get { return _instance.Value; } }

        #endregion Singleton

        private ISystemNotificationXUserGroupDataAccessFactory _factory = null;

        private SystemNotificationXUserGroupDataAccessRegistry() { }

        public void InitializeFactory(ISystemNotificationXUserGroupDataAccessFactory factory)
        {
            _factory = factory;
        }

        public ISystemNotificationXUserGroupDataAccessFactory GetService()
        {
            return _factory ?? new SystemNotificationXUserGroupDataAccessFactory();
        }
    }
}
