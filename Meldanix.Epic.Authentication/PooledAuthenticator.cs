/*
 * Keeps one Pool<Session> for each distinct set of Epic credentials and hands out PooledSession
 * wrappers that return their session to the pool when disposed. GetPooledSession builds the pool
 * key, then creates, initializes and caches a pool on first use. Concurrent callers race on
 * TryAdd, and the loser reuses the winner's pool. Each pool's _Manager connects new sessions from
 * a clone of the properties with a fresh timestamp. Dispose disposes every cached pool.
 */
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Logging;
using Meldanix.Services;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Meldanix.Epic.Authentication
{
    /// <summary>
    /// This class manages several session pools
    /// </summary>
    internal sealed class PooledAuthenticator : IPooledAuthenticator
    {
        /// <summary>
        /// Maps the joined credential key to its pool. The concurrent dictionary lets several
        /// threads look up and add pools without a lock.
        /// </summary>
        private readonly ConcurrentDictionary<string, Pool<Session>> _poolMap = new ConcurrentDictionary<string, Pool<Session>>();
        /// <summary>
        /// These limits are passed unchanged to every pool this instance creates.
        /// </summary>
        private readonly int _minPoolSize;
        private readonly int _maxPoolSize;
        private bool _isDisposed;

        internal PooledAuthenticator(int minPoolSize, int maxPoolSize)
        {
            _minPoolSize = minPoolSize;
            _maxPoolSize = maxPoolSize;
        }

        IPooledSession IPooledAuthenticator.GetPooledSession(AuthenticationProperties authProps)
        {
            return GetPooledSession(authProps);
        }

        public PooledSession GetPooledSession(AuthenticationProperties authProps)
        {
            PooledSession pooledSession = null;
            PooledSession pooledSessionCandidate = null;
            Pool<Session> pool = null;
            try
            {
                // Generate a key
                string epicUsername = getAdditionalProperty(authProps, "EpicUsername");
                if (string.IsNullOrWhiteSpace(epicUsername))
                {
                    throw new InvalidOperationException("EpicUsername required for session pool.");
                }
                // For example, data source "DS", Epic username "u1" and tokens "t" and "p" give
                // "DS_u1_t_p".
                string poolKey = string.Join("_", new[] { authProps.Datasource, epicUsername, authProps.Username, authProps.Password });

                // Add EpicEnvironmentId if present
                string epicEnvironmentId = getAdditionalProperty(authProps, "EpicEnvironmentID");
                // epicUsername was already checked as non-blank, so the environment ID is always
                // appended. With "E1" the key becomes "DS_u1_t_p_E1", and a null ID adds an empty
                // final segment.
                if (!string.IsNullOrWhiteSpace(epicUsername))
                {
                    poolKey = string.Join("_", poolKey, epicEnvironmentId);
                }
                              
                // Check for existence of a pool for this user
                if (!_poolMap.TryGetValue(poolKey, out pool))
                {
                    // Create session pool if necessary.
                    pool = new Pool<Session>(
                        new _Manager(authProps),
                        _minPoolSize,
                        _maxPoolSize);

                    // If Initialize throws, the pool has not been cached yet, and the finally
                    // block disposes it.
                    pool.Initialize();

                    if (!_poolMap.TryAdd(poolKey, pool))
                    {

                        // The cached object wasn't added, try to get it.
                        if(!_poolMap.TryGetValue(poolKey, out pool))
                        {
                            throw new InvalidOperationException("Unable to get session pool for " + epicUsername);
                        }


                    }
                }

                // Create pooled session
                Pool<Session> poolCopy = pool;
                // Clearing pool once it is cached or fetched keeps the finally block from
                // disposing a pool that other callers share.
                pool = null;
                pooledSessionCandidate = new PooledSession(poolCopy, poolCopy.Acquire());

                pooledSession = pooledSessionCandidate;
                // Once the wrapper belongs to the return value, clearing the candidate stops the
                // finally block from releasing it. If Acquire throws, both locals are null and
                // nothing is disposed.
                pooledSessionCandidate = null;
                pool = null;
            }
            finally
            {
                pooledSessionCandidate?.Dispose();
                pool?.Dispose();
            }
            return pooledSession;
        }

        private static string getAdditionalProperty(AuthenticationProperties authProps, string key)
        {
            // Get from AdditionalProperties
            authProps.AdditionalProperties.TryGetValue(key, out object retval);
            // Same lookup as the extension getters: a missing or non-string value gives null, and
            // anything else is trimmed.
            return (retval as string)?.Trim();
        }

        #region IDispose implementation
        public void Dispose()
        {
            dispose(isDisposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A second call returns at once. Each pool's disposal error is swallowed so that the
        /// remaining pools are still disposed. The map itself is not cleared.
        /// </summary>
        private void dispose(bool isDisposing)
        {
            if (_isDisposed)
            {
                return;
            }
            if (isDisposing)
            {
                foreach (var pool in _poolMap.Values)
                {
                    try
                    {
                        pool.Dispose();
                    }
                    catch
                    {
                    }
                }
            }
            _isDisposed = true;
        }
        #endregion

        // Wraps the Pool<Session>, when this instance is disposed it 
        // returns the session object to the pool.
        internal class PooledSession : IPooledSession
        {
            private Pool<Session> _owningPool;
            private Session _session;
            private bool _isDisposed;

            internal PooledSession(Pool<Session> owningPool, Session session)
            {
                _owningPool = owningPool;
                _session = session;
            }

            public Session Get()
            {
                return _session;
            }

            /// <summary>
            /// The flag makes repeated Dispose calls release the session only once.
            /// </summary>
            public void Dispose()
            {
                if (!_isDisposed)
                {
                    _owningPool.Release(_session);
                    _isDisposed = true;
                }
            }
        }

        // This class manages instances of Session based on 
        // AuthenticationProperties. Each instance will have its
        // own pool of Sessions based on the provided authentication
        // properties.
        private class _Manager : PoolResourceManager<Session>
        {
            private AuthenticationProperties _authProps;

            internal _Manager(AuthenticationProperties props)
            {
                _authProps = props;
            }

            public override Session Create()
            {
                // Cloning gives each session its own timestamp without changing the properties
                // shared by the pool. Each session therefore carries the time it was created
                // rather than the time the pool was made.
                AuthenticationProperties localAuthProps = (AuthenticationProperties)_authProps.Clone();
                localAuthProps.PopulateTimestamp();
                return Session.Connect(localAuthProps);
            }

            public override void Destroy(Session pooledObject)
            {
                try
                {
                    // Disconnect errors are logged rather than thrown, so destroying a session
                    // never fails the pool operation.
                    pooledObject?.Disconnect();
                }
                catch (Exception ex)
                {
                    ErrorViewerWriter.Write(ex);
                }
            }
        }
    }
}
