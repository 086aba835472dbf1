using System;
using Meldanix.Common;
namespace Meldanix.Core.Unity
{
    /// <summary>
    /// Automation context information that Unity (specifically, Unity and Admin session pooling) uses to determine
    /// if a session is a 'automation' session or a user/admin session.
    /// </summary>
    internal class UnityAutomationContext : IDisposable
    {
        /// <summary>
        /// Unused here; the session cache entries below are keyed by
        /// CacheKey.UnityAutomationContext.
        /// </summary>
        private const string SESSION_CACHE_KEY = "UNITY AUTOMATION CONTEXT KEY{389DD495-4A32-4592-804D-B0A4B5CC72EA}";

        /// <summary>
        /// Gets the UnityAutomationContext instance from the given session object, if one exists.
        /// </summary>
        /// <param name="session">Session object to retrieve the state info from.</param>
        /// <returns>UnityAutomationContext instance for the given session object, or 
        /// null if no such context exists.</returns>
        internal static UnityAutomationContext GetSessionContext(Session session)
        {
            object uninitializedSessionContext;
            // A null session, or one with no context stored, gives null.
            if ((session != null) && session.Cache.TryGetItem(CacheKey.UnityAutomationContext, out uninitializedSessionContext))
            {
                // may return null if the cache instance isn't of this type.
                return uninitializedSessionContext as UnityAutomationContext;
            }
            return null;
        }

        Session _session;
        object _prevContext;
        private bool _isDisposed;

        internal UnityAutomationContext(Session session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            _session = session;
            // Any context already stored is taken out and saved so it can be put back on dispose,
            // which lets contexts nest like a stack.
            _prevContext = _session.Cache.RemoveItem(CacheKey.UnityAutomationContext, true);

            // add the cache instance
            _session.Cache.AddItem(CacheKey.UnityAutomationContext, this);
        }

        internal void ReleaseContext()
        {
            // Has the same effect as Dispose; after release the session reference is dropped.
            Dispose();
        }

        /// <summary>
        /// Disposes the instance.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // The entry is removed unconditionally, so disposing out of order can remove a
                    // context that a nested scope stored.
                    if (_session != null)
                    {
                        // remove this context from the cache
                        _session.Cache.RemoveItem(CacheKey.UnityAutomationContext, true);

                        // The earlier context is restored only if one existed; otherwise the key
                        // stays absent.
                        if (_prevContext != null)
                        {
                            _session.Cache.AddItem(CacheKey.UnityAutomationContext, _prevContext);
                            _prevContext = null;
                        }

                        _session = null;
                    }
                }

                _isDisposed = true;
            }
        }

        /// <summary>
        /// Disposes the instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
