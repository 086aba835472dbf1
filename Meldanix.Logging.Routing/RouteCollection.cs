using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Threading;

using Microsoft.Extensions.Logging;

namespace Meldanix.Logging.Routing
{
    /// <summary>
    /// A collection of <see cref="IRoute"/>s with a minimum level checker.
    /// </summary>
    public class RouteCollection : IEnumerable<IRoute>, IDisposable
    {
        public RouteCollection() { }

        public RouteCollection(IEnumerable<IRoute> routes) => setRoutesUnlocked(routes);

        public LogLevel MinimumLevel
        {
            get
            {
                // Critical is only the starting value; the lock-protected read always overwrites
                // it.
                var minLevel = LogLevel.Critical;
                WithRoutesReadLock(() =>
                {
                    minLevel = _minimumLevel;
                });
                return minLevel;
            }
        }

        public HashSet<string> ExcludedProfiles
        {
            get
            {
                HashSet<string> excluded = null;
                WithRoutesReadLock(() =>
                {
                    excluded = new HashSet<string>(_excludedProfiles);
                });
                return excluded;
            }
        }

        private readonly List<IRoute> _routes = new List<IRoute>();
        private bool _hasProfileRestrictions = false;
        private ImmutableHashSet<string> _excludedProfiles = ImmutableHashSet<string>.Empty;
        private LogLevel _minimumLevel = LogLevel.Critical;
        private object _threadLock = new object();
        private bool _disposedValue;
        private Thread _setRoutesThread;
        private ReaderWriterLockSlim _routesLock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        private BlockingCollection<RoutesContainer> _routesToApply =
            new BlockingCollection<RoutesContainer>(new ConcurrentQueue<RoutesContainer>(), 100);

        private void startSetRoutesThread()
        {
            lock (_threadLock)
            {
                if (_setRoutesThread == null)
                {
                    _setRoutesThread = new Thread(setRoutesThread);
                    _setRoutesThread.IsBackground = true;
                    _setRoutesThread.Start();
                }
            }
        }

        private void setRoutesThread()
        {
            while (true)
            {
                RoutesContainer routesContainer = null;
                try
                {
                    // Take blocks until a route set is queued, so all route changes are applied in
                    // order on this single background thread.
                    routesContainer = _routesToApply.Take();
                }
                catch (InvalidOperationException)
                {
                    // Thrown by BlockingCollection if collection has been marked as complete for adding
                }

                // A null container ends the loop only once the queue is both completed and
                // drained; Take throws after CompleteAdding, leaving the container null.
                if ((routesContainer == null) && _routesToApply.IsCompleted)
                {
                    break;
                }

                setRoutesInternal(routesContainer.Routes);
                // Completed is null when SetRoutes was called while holding a read lock, because
                // that caller cannot wait.
                routesContainer.Completed?.Set();
            }
        }

        private class RoutesContainer
        {
            public IEnumerable<IRoute> Routes;
            public ManualResetEventSlim Completed;
        }

        private void setRoutesUnlocked(IEnumerable<IRoute> newRoutes)
        {
            // Old routes are disposed before the new ones are added, so any route object that
            // appears in both sets is handed back already disposed.
            clearRoutesUnlocked();

            _minimumLevel = LogLevel.Critical;
            _excludedProfiles = ImmutableHashSet<string>.Empty;
            if (newRoutes != null)
            {
                foreach (var route in newRoutes)
                {
                    _routes.Add(route);
                    if (route.IncludedProfiles.Any() || route.ExcludedProfiles.Any())
                    {
                        // This flag is never reset, so after any route set with profile
                        // restrictions, later sets still recompute the exclusion set.
                        _hasProfileRestrictions = true;
                    }

                    // The collection minimum is the lowest route minimum; with no routes it stays
                    // Critical.
                    if (route.MinimumLevel < _minimumLevel)
                    {
                        _minimumLevel = route.MinimumLevel;
                    }
                }

                if (_hasProfileRestrictions)
                {
                    _excludedProfiles = ImmutableHashSet.Create(GetExclusionSet(_routes).ToArray());
                }
            }
        }

        /// <summary>
        /// Sets the collection of routes to log to and determines the minimum level for all those routes.
        /// </summary>
        private void setRoutesInternal(IEnumerable<IRoute> newRoutes)
        {
            // Entering the lock inside an empty try's finally keeps a thread abort from landing
            // between acquiring the lock and setting the flag.
            var locked = false;
            try
            {
            }
            finally
            {
                _routesLock.EnterWriteLock();
                locked = true;
            }

            try
            {
                setRoutesUnlocked(newRoutes);
            }
            finally
            {
                if (locked)
                {
                    _routesLock.ExitWriteLock();
                }
            }
        }

        /// <summary>
        ///  Sets the routes, clearing any IRoute that exists in the collection.
        /// </summary>
        /// <remarks>
        /// This disposes of the all the IRoutes (implements IDisposable) before removing them.
        /// </remarks>
        /// <exception cref="InvalidOperationException">If the collection was marked complete for adding.</exception>
        public void SetRoutes(IEnumerable<IRoute> routes)
        {
            var routesContainer = new RoutesContainer
            {
                Routes = routes,
            };

            // A caller already holding the read lock must not wait, since the worker needs the
            // write lock and would block on that caller indefinitely.
            if (!_routesLock.IsReadLockHeld)
            {
                routesContainer.Completed = new ManualResetEventSlim(false);
            }

            startSetRoutesThread();

            // Add blocks when 100 route sets are already queued and throws once CompleteAdding has
            // been called.
            _routesToApply.Add(routesContainer);

            if (!_routesLock.IsReadLockHeld)
            {
                routesContainer.Completed.Wait();
                routesContainer.Completed.Dispose();
            }
        }

        private void logUnlocked(LogLevel logLevel, IMessage message)
        {
            var profile = message.Profile;
            // An excluded profile skips all routes without a per-route check.
            if (_excludedProfiles.Contains(profile))
            {
                return;
            }

            var canProfileBeExcluded = true;
            foreach (var route in _routes)
            {
                if (route.IsLevelEnabled(logLevel))
                {
                    if (route.IsProfileEnabled(profile))
                    {
                        route.Log(logLevel, message);
                        canProfileBeExcluded = false;
                    }
                }
                else
                {
                    // A route that is disabled for this level might still accept the profile at
                    // another level, so the profile cannot be cached as excluded.
                    canProfileBeExcluded = false;
                }
            }

            if (canProfileBeExcluded)
            {
                // This writes shared state while holding only the read lock; the immutable set
                // means readers always see either the old set or the new one.
                _excludedProfiles = _excludedProfiles.Add(profile);
            }
        }

        /// <summary>
        /// Sends one log message with the given profile.
        /// </summary>
        /// <param name="logLevel"> The <see cref="LogLevel"/> of the message being saved.</param>
        /// <param name="message"> The message to send to the routes.</param>
        public void Log(LogLevel logLevel, IMessage message)
        {
            var locked = false;
            try
            {
                // We need to ensure when we iterate over the routes that they remain immutable
                // so we're going to shroud this with our own ReadLock.
            }
            finally
            {
                _routesLock.EnterReadLock();
                locked = true;
            }

            try
            {
                logUnlocked(logLevel, message);
            }
            finally
            {
                if (locked)
                {
                    _routesLock.ExitReadLock();
                }
            }
        }

        /// <summary>
        /// Returns true if the LogLevel is at least as high as
        ///  at least as high as the current minimum level.
        /// </summary>
        public bool IsEnabled(LogLevel logLevel)
        {
            var result = true;
            WithRoutesReadLock(() =>
            {
                result = logLevel >= _minimumLevel;
            });
            return result;
        }

        /// <summary>
        /// This will return all of the profiles in the set 
        ///  which can log to profiles that are in the exclusion segment any of the routes
        ///  and not in the inclusion segment for the same (or any other route). This 
        ///  could be useful in validating routes on application start.
        /// </summary>
        public static HashSet<string> GetExclusionSet(IEnumerable<IRoute> routes)
        {
            HashSet<string> excluded = null;

            if (routes != null)
            {
                foreach (var route in routes)
                {
                    // if any route has no exclusions,
                    // then the set is empty
                    if (route.ExcludedProfiles.Count == 0)
                    {
                        return new HashSet<string>();
                    }

                    if (excluded == null)
                    {
                        excluded = new HashSet<string>(route.ExcludedProfiles);

                        // Never exclude a profile that is also included
                        excluded.ExceptWith(route.IncludedProfiles);
                    }
                    else
                    {
                        excluded.ExceptWith(route.IncludedProfiles);

                        // Remove any profile that is not in the exclusion list for this route
                        // This route never excludes the profile and is sufficient to
                        // log that profile.
                        excluded.IntersectWith(route.ExcludedProfiles);

                        // If there are no exclusions at this point, then there can 
                        // never be any exclusions.
                        if (excluded.Count == 0)
                        {
                            return excluded;
                        }
                    }
                }
            }

            // If no routes caused excludes then return a new set.
            return excluded ?? new HashSet<string>();
        }

        private void WithRoutesReadLock(Action action)
        {
            var locked = false;
            try
            {
                // We need to ensure when we iterate over the routes that they remain immutable
                // so we're going to shroud this with our own ReadLock.
            }
            finally
            {
                _routesLock.EnterReadLock();
                locked = true;
            }

            try
            {
                action();
            }
            finally
            {
                if (locked)
                {
                    _routesLock.ExitReadLock();
                }
            }
        }

        public IEnumerator<IRoute> GetEnumerator()
        {
            // This enumerates the live list without the lock, so changing routes at the same time
            // can invalidate the enumerator.
            return _routes.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int Count => _routes.Count;

        public IRoute this[int i] => _routes[i];

        private bool setRoutesThreadIsRunning()
        {
            lock (_threadLock)
            {
                return _setRoutesThread != null;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    // Under a read lock the queue cannot be drained, so the routes are neither
                    // cleared nor waited for.
                    if (!_routesLock.IsReadLockHeld)
                    {
                        if (setRoutesThreadIsRunning())
                        {
                            // The clear is queued before CompleteAdding so the worker still
                            // disposes the routes before it exits.
                            ClearRoutes();
                            _routesToApply.CompleteAdding();
                            // If the worker has not finished within 30 seconds, disposal continues
                            // regardless.
                            _setRoutesThread.Join(TimeSpan.FromSeconds(30));
                        }
                        else
                        {
                            // With no worker started, no other thread touches the routes, so they
                            // are cleared directly.
                            clearRoutesUnlocked();
                        }
                    }

                    _routesToApply.Dispose();
                    _routesLock.Dispose();
                }

                _disposedValue = true;
            }
        }

        /// <summary>
        ///  Clears any IRoute that exists in the collection.
        /// </summary>
        /// <remarks>THIS SHOULD NOT BE CALLED EXTERNALLY!</remarks>
        private void clearRoutesUnlocked()
        {
            foreach (var route in _routes)
                route.Dispose();

            _routes.Clear();
        }

        /// <summary>
        /// Clears any <see cref="IRoute"/> that exists in the collection.
        /// </summary>
        /// <remarks>
        /// This disposes of the all the <see cref="IRoute"/> before removing them.
        /// </remarks>
        public void ClearRoutes() => SetRoutes(new List<IRoute>());

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
