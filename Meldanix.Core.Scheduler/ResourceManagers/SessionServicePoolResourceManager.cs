using System;
using Meldanix.Common;
using Meldanix.Services;

namespace Meldanix.Core.Scheduler.ResourceManagers
{
    /// <summary>
    /// Allows the Scheduler to make Pools of sessions using
    /// the <see cref="ISessionService" /> methods.
    /// </summary>
    public sealed class SessionServicePoolResourceManager : PoolResourceManager<Session>
    {
        private readonly ISession _session;
        private readonly ISessionService _sessionService;

        /// <summary>
        /// Creates a <see cref="SessionServicePoolResourceManager" /> instance where sessions
        /// are created, destroyed, and closed by using the session service <see cref="ISessionService" />.
        /// </summary>
        /// <param name="sessionService"> 
        /// The session service that is used to create, destroy, or close any poolable session.
        /// </param>
        /// <param name="session">
        /// The session to use a template when opening new sessions.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <para>sessionService or session is null.</para>
        /// </exception>
        /// <seealso cref="ISessionService.GetSession(long)" />
        public SessionServicePoolResourceManager ( ISessionService sessionService, ISession session )
        {
            Guard.VerifyArgumentNotNull( sessionService, nameof( sessionService ) );
            Guard.VerifyArgumentNotNull( session, nameof( session ) );
            _sessionService = sessionService;
            _session = session;
        }

        /// <summary>
        /// Returns an opened <see cref="Session" />.
        /// </summary>
        public override Session Create ()
        {
            // Each pooled session is a new one fetched by the template session's ID, cast to the
            // concrete Session type the pool holds.
            return ( Session )_sessionService.GetSession( _session.ID );
        }

        /// <summary>
        /// Takes the given <see cref="Session" /> and releases any resources
        /// it may hold.
        /// </summary>
        public override void Destroy ( Session pooledObject )
        {
            // Destroying a pooled session disposes it, so it must not be used afterwards.
            pooledObject.Dispose();
        }
    }
}
