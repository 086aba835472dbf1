/*
 * Pairs a session taken from a pool with the user override applied to it. One Dispose call first
 * undoes the override and then releases the session, so it goes back to the pool under its own
 * user.
 */
using System;
using Meldanix.Core;
using Meldanix.Services;
using ISession = Meldanix.ISession;

namespace Meldanix.FullText
{
    public class PooledSession : IDisposable
    {
        private readonly Pool<Session> _pool;
        private readonly IDisposable _userOverride;
        public ISession Session;

        internal PooledSession(Pool<Session> pool, IDisposable userOverride)
        {
            _pool = pool;
            _userOverride = userOverride;
        }

        public void Dispose()
        {
            if(_userOverride != null)
            {
                _userOverride.Dispose();
            }
            
            if (Session != null)
            {
                _pool.Release((Session)Session);
            }
        }
    }
}
