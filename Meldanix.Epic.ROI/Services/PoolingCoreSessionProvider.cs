/*
 * Gets a session from the pool for an Epic authentication model. It turns the model into
 * authentication properties and gets a pooled session for them. The pooled session is handed back
 * wrapped in a container. Calling GetSession on that container delegates to the pooled session
 * until the container is disposed. Disposing the container disposes the pooled session once, and
 * GetSession then throws ObjectDisposedException.
 */
using System;
using Meldanix.Common;
using Meldanix.Core;
using Meldanix.Epic.Authentication;

namespace Meldanix.Epic.ROI.Services
{
    internal sealed class PoolingCoreSessionProvider : ISessionProvider
    {
        private readonly IPooledAuthenticator _pooledAuthenticator;
        private readonly IAuthenticationPropertiesProvider _authPropertiesProvider;

        public PoolingCoreSessionProvider(IPooledAuthenticator pooledAuthenticator,
            IAuthenticationPropertiesProvider authPropertiesProvider)
        {
            Guard.VerifyArgumentNotNull(pooledAuthenticator, nameof(pooledAuthenticator));
            Guard.VerifyArgumentNotNull(authPropertiesProvider, nameof(authPropertiesProvider));

            _pooledAuthenticator = pooledAuthenticator;
            _authPropertiesProvider = authPropertiesProvider;
        }

        public ISessionContainer Authenticate(IEpicAuthenticationModel authModel)
        {
            Guard.VerifyArgumentNotNull(authModel, nameof(authModel));
            AuthenticationProperties authProperties = _authPropertiesProvider.GetProperties(authModel);
            // Stops a null from a custom properties provider before it reaches the pool.
            Guard.VerifyArgumentNotNull(authProperties, nameof(authProperties));

            var pooledSession = _pooledAuthenticator.GetPooledSession(authProperties);

            return new SessionContainer(pooledSession);
        }

        /// <summary>
        /// Owns one pooled session; callers dispose this container, not the session it returns.
        /// </summary>
        private sealed class SessionContainer : ISessionContainer
        {
            private readonly IPooledSession _pooledSession;
            private bool _isDisposed;

            public SessionContainer(IPooledSession pooledSession)
            {
                Guard.VerifyArgumentNotNull(pooledSession, nameof(pooledSession));

                _pooledSession = pooledSession;
            }

            public Session GetSession()
            {
                checkDisposed();

                // Each call delegates to the pooled session's Get.
                return _pooledSession.Get();
            }

            private void Dispose(bool disposing)
            {
                if (_isDisposed)
                {
                    return;
                }

                if (disposing)
                {
                    try
                    {
                        // Any exception from the pool is swallowed so disposal always completes
                        // and marks the container disposed.
                        _pooledSession.Dispose();
                    }
                    catch 
                    {
                        // Intentionally don't rethow any exceptions on Dispose.
                    }
                }

                // Set even when disposal threw, so later GetSession calls fail and Dispose is not
                // retried.
                _isDisposed = true;
            }

            public void Dispose()
            {
                Dispose(disposing: true);
            }

            private void checkDisposed()
            {
                if (_isDisposed)
                {
                    throw new ObjectDisposedException(nameof(ISessionContainer));
                }
            }
        }
    }
}
