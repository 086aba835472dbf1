/*
 * Decides when an app domain environment can be torn down. An environment with no running handler
 * executions is cleaned up through the factory at once. A busy one is parked on a zombie list and
 * cleaned up when its last execution ends. The zombie list is the only shared state and is guarded
 * by a private lock, and the factory passed to the constructor does every actual cleanup.
 * Disposing cleans up every environment still on the list, and a second Dispose does nothing.
 */
using System;
using System.Collections.Generic;

namespace Meldanix.Unity.Scripts.Engine
{
    internal abstract class AppDomainAuthority : IDisposable
    {
        private readonly Object _lockToken = new Object();
        private readonly List<AppDomainEnvironment> _zombieEnvironments = new List<AppDomainEnvironment>();
        private readonly AppDomainEnvironmentFactory _environmentFactory;

        public AppDomainEnvironmentFactory EnvironmentFactory
        {
            get { return _environmentFactory;}
        }

        private Object LockToken
        {
            get { return _lockToken; }
        }

        private List<AppDomainEnvironment> ZombieEnvironments
        {
            get { return _zombieEnvironments; }
        }

        private Boolean IsDisposed { get; set; }

        protected AppDomainAuthority(AppDomainEnvironmentFactory environmentFactory)
        {
            _environmentFactory = environmentFactory;
        }

        /// <summary>
        /// Queues Dispose(false) through the delegate's asynchronous invocation instead of running
        /// it on the finalizer thread, and swallows any exception raised while queuing it.
        /// </summary>
        ~AppDomainAuthority()
        {
            try
            {
                Action disposeAction = delegate
                {
                    Dispose(false);
                };
                disposeAction.BeginInvoke(null, null);
            }
            catch
            {
            }
        }

        protected virtual void Dispose(Boolean disposing)
        {
            if (IsDisposed)
            {
                return;
            }

            // Environments still waiting for their executions are cleaned up here whether or not
            // those executions have ended.
            ClearZombieEnvironments();

            IsDisposed = true;
        }
        
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Tries immediate cleanup first and falls back to deferred cleanup only while executions
        /// are still running.
        /// </summary>
        protected virtual void RecycleEnvironment(AppDomainEnvironment environment)
        {
            Boolean success = RecycleEnvironmentWithNoExecution(environment);
            if (success)
            {
                return;
            }

            RecycleEnvironmentAfterLastExecution(environment);
        }

        private Boolean RecycleEnvironmentWithNoExecution(AppDomainEnvironment environment)
        {
            // Only a count of zero allows cleanup here; otherwise false is returned and the
            // environment is left untouched.
            Boolean success = environment.HandlerExecutionRegistry.ExecutionCount == 0;
            if (success)
            {
                UnityScriptTraceLogWriter.Write("Recycling app domain environment {0}", environment.AppDomain.FriendlyName);
                EnvironmentFactory.CleanupEnvironment(environment);                
            }
            return success;
        }

        private void RecycleEnvironmentAfterLastExecution(AppDomainEnvironment environment)
        {
            // The handler is attached before the count is checked again. An execution that ends
            // between the first check and this subscription is caught by the recheck below, and
            // one that ends later raises the handler.
            environment.HandlerExecutionRegistry.ExecutionEnd += delegate
            {
                MaybeRecycleZombieEnvironment(environment);
            };
            Boolean success = RecycleEnvironmentWithNoExecution(environment);
            if (!success)
            {
                // The environment stays on the list until an ExecutionEnd finds the count at zero,
                // or until this authority is disposed.
                AddZombieEnvironmentsValue(environment);
            }
        }

        private void MaybeRecycleZombieEnvironment(AppDomainEnvironment environment)
        {
            // Runs after every execution end, but recycles and unlists the environment only once
            // no execution remains.
            Boolean success = RecycleEnvironmentWithNoExecution(environment);
            if (success)
            {
                RemoveZombieEnvironmentsValue(environment);
            }
        }

        private void AddZombieEnvironmentsValue(AppDomainEnvironment environment)
        {
            UnityScriptTraceLogWriter.Write("Adding app domain environment {0} to zombie list", environment.AppDomain.FriendlyName);

            lock(LockToken)
            {
                ZombieEnvironments.Add(environment);
            }
        }

        private void RemoveZombieEnvironmentsValue(AppDomainEnvironment environment)
        {
            UnityScriptTraceLogWriter.Write("Removing app domain environment from zombie list");

            lock(LockToken)
            {
                ZombieEnvironments.Remove(environment);
            }
        }

        private void ClearZombieEnvironments()
        {
            // The list is copied and emptied under the lock, and the slower cleanup runs outside
            // it in the finally block. If copying fails, the copy stays null and the cleanup step
            // returns without doing anything.
            List<AppDomainEnvironment> zombieEnvironments = null;
            try
            {
                lock(LockToken)
                {
                    zombieEnvironments = new List<AppDomainEnvironment>(ZombieEnvironments);
                    ZombieEnvironments.Clear();
                }
            }
            finally
            {
                MaybeCleanupAppDomainEnvironments(zombieEnvironments);
            }
        }

        private void MaybeCleanupAppDomainEnvironments(IList<AppDomainEnvironment> environments)
        {
            if (environments == null)
            {
                return;
            }
            for (Int32 i = 0; i < environments.Count; i++)
            {
                EnvironmentFactory.CleanupEnvironment(environments[i]);
            }
        }
    }
}
