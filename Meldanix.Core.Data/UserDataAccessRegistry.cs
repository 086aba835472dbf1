/*
 * Keeps one shared registry that supplies the factory for building user data access objects; a
 * factory passed to InitializeFactory replaces the built-in one for all later GetService calls.
 */
using System;

namespace Meldanix.Core.Data
{
    public class UserDataAccessRegistry
    {
        internal class UserDataAccessFactory : IUserDataAccessFactory
        {
            public IUserDataAccess Create(string dataSourceName)
            {
                return new UserDataAccess(dataSourceName);
            }

            public IUserDataAccess Create(Session session)
            {
                return new Data.UserDataAccess(session);
            }
        }
        
        /// <summary>
        /// Lazy builds the single registry on the first read of Instance, and the private
        /// constructor blocks any other instance.
        /// </summary>
        private static readonly Lazy<UserDataAccessRegistry> _instance =
            new Lazy<UserDataAccessRegistry>(() => new UserDataAccessRegistry());
        
        public static UserDataAccessRegistry Instance => _instance.Value;

        private IUserDataAccessFactory _factory;
        
        private UserDataAccessRegistry() { }

        public void InitializeFactory(IUserDataAccessFactory factory)
        {
            _factory = factory;
        }

        internal IUserDataAccessFactory GetService()
        {
            // With no factory set, or after InitializeFactory(null), a new default factory is
            // built on each call.
            return _factory ?? new UserDataAccessFactory();
        }

        public interface IUserDataAccessFactory
        {
            IUserDataAccess Create(string dataSourceName);
            IUserDataAccess Create(Session session);
        }
    }
}
