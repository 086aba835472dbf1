namespace Meldanix.Core.Data
{
    /// <summary>
    /// Defines a UserCommandDataAccess constructor, allowing instances
    /// for database interactions to be constructed.
    /// </summary>
    internal class UserCommandDataAccessFactory : IUserCommandDataAccessFactory
    {
        /// <summary>
        /// Constructs a UserCommandDataAccess instance.
        /// </summary>
        /// <param name="session">The session for the processing server to use.</param>
        /// <returns>An instance of IUserCommandDataAccess, typically UserCommandDataAccess.</returns>
        public IUserCommandDataAccess Create(Session session)
        {
            // Each call returns a new data access object tied to the given session.
            return new UserCommandDataAccess(session);
        }
    }
}
