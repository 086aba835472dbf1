/*
 * Keeps at most one AppDomainEnvironment, created on demand through the factory and guarded by a
 * single lock. GetEnvironment returns the current environment, creating it if needed.
 * RecycleEnvironment detaches the environment, so the next GetEnvironment builds a new one.
 * Dispose detaches it and has the factory clean it up.
 */
using System;

namespace Meldanix.Unity.Scripts.Engine
{
    internal class SingleAppDomainAuthority : AppDomainAuthority
    {
        private readonly object _lockToken = new object();

        private AppDomainEnvironment _environment;

        private object LockToken => _lockToken;

        private AppDomainEnvironment Environment
        {
            get => _environment;
            set => _environment = value;
        }

        private bool IsDisposed { get; set; }

        public SingleAppDomainAuthority(AppDomainEnvironmentFactory environmentFactory)
            : base(environmentFactory)
        {
            UnityScriptTraceLogWriter.Write("Using SingleAppDomainAuthority");
        }

        protected override void Dispose(bool disposing)
        {
            AppDomainEnvironment env = null;

            try
            {
                // A repeated call returns here, but the finally still runs: env stays null so no
                // cleanup happens, and base.Dispose is called again.
                if (IsDisposed)
                    return;

                lock (LockToken)
                {
                    env = Environment;

                    Environment = null;
                }

                IsDisposed = true;
            }
            finally
            {
                // Cleanup runs outside the lock, after the field has been cleared.
                MaybeCleanupAppDomainEnvironment(env);

                base.Dispose(disposing);
            }
        }

        public AppDomainEnvironment GetEnvironment()
        {
            AppDomainEnvironment env;

            lock (LockToken)
            {
                // Creation happens under the lock, so concurrent first calls share one
                // environment.
                EnsureEnvironmentExists();

                env = Environment;
            }

            return env;
        }

        public void RecycleEnvironment()
        {
            AppDomainEnvironment env = null;

            try
            {
                // The field is cleared before recycling, so a concurrent GetEnvironment creates a
                // new environment instead of getting the one being recycled.
                lock (LockToken)
                {
                    env = Environment;
                    Environment = null;
                }

                if (env != null)
                {
                    // Calls the base overload that takes an environment. If it throws, the catch
                    // hands the same environment to the factory for cleanup and rethrows.
                    RecycleEnvironment(env);
                }
            }
            catch
            {
                MaybeCleanupAppDomainEnvironment(env);
                throw;
            }
        }

        private void EnsureEnvironmentExists()
        {
            if (Environment != null)
                return;

            Environment = EnvironmentFactory.CreateEnvironment();
        }

        private void MaybeCleanupAppDomainEnvironment(AppDomainEnvironment environment)
        {
            if (environment == null)
                return;

            EnvironmentFactory.CleanupEnvironment(environment);
        }
    }
}
