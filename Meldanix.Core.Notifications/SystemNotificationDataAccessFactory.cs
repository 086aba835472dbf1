/*
 * Holds the process-wide factory for notification data access. A lazily created singleton registry
 * stores a factory installed by InitializeFactory, and GetService falls back to a new default
 * factory on each call while none is installed. The default factory builds
 * SystemNotificationDataAccess objects, optionally with the last queried notification number.
 */
using System;

namespace Meldanix.Core.Notifications
{
    public class SystemNotificationDataAccessRegistry
    {
        #region Singleton

        private static Lazy<SystemNotificationDataAccessRegistry> _instance = new Lazy<SystemNotificationDataAccessRegistry>(() => { return new SystemNotificationDataAccessRegistry(); });

        public static SystemNotificationDataAccessRegistry Instance
        { get { return _instance.Value; } }

        #endregion Singleton

        private ISystemNotificationDataAccessFactory _factory = null;

        private SystemNotificationDataAccessRegistry() { }

        public void InitializeFactory(ISystemNotificationDataAccessFactory factory)
        {
            // Replaces any earlier factory; passing null restores the default.
            _factory = factory;
        }

        internal ISystemNotificationDataAccessFactory GetService()
        {
            return _factory ?? new SystemNotificationDataAccessFactory();
        }
    }

    internal class SystemNotificationDataAccessFactory : ISystemNotificationDataAccessFactory
    {
        public ISystemNotificationDataAccess Create(string dataSource)
        {
            return new SystemNotificationDataAccess(dataSource);
        }

        public ISystemNotificationDataAccess Create(string dataSource, long lastQueriedNotificationId)
        {
            return new SystemNotificationDataAccess(dataSource, lastQueriedNotificationId);
        }
    }
}
