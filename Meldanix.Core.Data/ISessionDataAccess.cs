/*
 * Declares session storage on top of ISessionStore: registering and removing sessions by auth
 * token, heartbeats, existence and revocation checks, and cleanup of a session's locks. The
 * factory builds an accessor from a database context, clock and session cache, or from a data
 * source name with or without a clock.
 */
namespace Meldanix.Core.Data
{
    public interface ISessionDataAccess : ISessionStore
    {
        void CleanupSessionLocks(Session session);
        void Register(Session session);
        void Remove(string authTokenID);
        bool Heartbeat(string authTokenID);
        bool SessionExists(string authTokenID);
        Meldanix.ISession GetSession(string authTokenID);
        AuthenticationProperties GetAuthenticationProperties(string authTokenID);
        bool IsRevoked(string sessionId);
    }

    public interface ISessionDataAccessFactory
    {
        ISessionDataAccess Create(Meldanix.Data.DatabaseContext dbContext, Meldanix.PlatformRuntimeServices.IClock clock, ISessionObjectCache sessionCache);
        ISessionDataAccess Create(string datasourceName, Meldanix.PlatformRuntimeServices.IClock clock);
        ISessionDataAccess Create(string datasourceName);
    }
}
