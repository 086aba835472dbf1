using System;
using Meldanix.Data;
using Meldanix.Types;
using Meldanix.Data.StaticQuery;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Registry for notification data access operations.
    /// </summary>
    public class NotificationDataAccessRegistry
    {
        private INotificationDataAccessFactory _factory;

        /// <summary>
        /// The instance of the <see cref="NotificationDataAccessRegistry" />.
        /// </summary>
        public static NotificationDataAccessRegistry Instance
        {
            // Lazy<T> makes the registry once, thread-safe, on first access.
            get { return _instance.Value; }
        }

        /// <summary>
        /// The lazy initialized instance of this class.
        /// </summary>
        private static Lazy<NotificationDataAccessRegistry> _instance = new Lazy<NotificationDataAccessRegistry>(
            () => new NotificationDataAccessRegistry()
        );

        private NotificationDataAccessRegistry()
        {
        }

        public void InitializeFactory(INotificationDataAccessFactory factory)
        {
            _factory = factory;
        }

        public INotificationDataAccessFactory GetService()
        {
            // A new default factory is made on each call while none is registered; passing null to
            // InitializeFactory returns to this fallback.
            return _factory ?? new NotificationDataAccessFactory();
        }
    }

    /// <summary>
    /// Factory for notification data access implementation.
    /// </summary>
    internal class NotificationDataAccessFactory : INotificationDataAccessFactory
    {
        /// <summary>
        /// Creates the data access instance.
        /// </summary>
        /// <param name="dataSource">The data source to create with.</param>
        /// <returns>Returns the instance of the data access.</returns>
        public INotificationCoreDataAccess Create(string dataSource)
        {
            return new NotificationDataAccess(dataSource);
        }

        /// <summary>
        /// Creates the data access instance from an existing session.
        /// </summary>
        /// <param name="session">The sesion to create the access from.</param>
        /// <returns>Returns the instance of the data access.</returns>
        public INotificationCoreDataAccess Create(Session session)
        {
            return new NotificationDataAccess(session);
        }
    }
}
