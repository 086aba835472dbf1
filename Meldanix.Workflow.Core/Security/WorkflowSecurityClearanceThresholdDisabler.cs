using System;
using Meldanix.Core;
using Meldanix.Workflow.Shared;

namespace Meldanix.Workflow.Core.Security
{
    /// <summary>
    /// Class used to temporarily disable the acceptance threshold on a session.
    /// This allows for clearances to live without time limits.
    /// This clearance type should never be used outside of internal use only.
    /// </summary>
    class WorkflowSecurityClearanceThresholdDisabler : IDisposable
    {
        /// <summary>
        /// Sets the session threshold to 0 while alive and restores the previous value on dispose;
        /// instances should be disposed in reverse order of creation, or an earlier value may be
        /// restored.
        /// </summary>
        readonly Session _session;
        readonly long? _previousThreshold;

        bool _disposed;

        internal WorkflowSecurityClearanceThresholdDisabler(Session session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            _session = session;
            // When the session has no controller entry yet, nothing is stored and null is restored
            // later.
            DisableAcceptanceThreshold(out _previousThreshold);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                ReEnableAcceptanceThreshold();
                _disposed = true;
            }
        }

        ~WorkflowSecurityClearanceThresholdDisabler()
        {
            // The finalizer also restores the threshold, so an undisposed disabler restores it at
            // an unpredictable time.
            Dispose(false);
        }

        #region Private Methods

        void DisableAcceptanceThreshold(out long? previousThreshold)
        {
            WorkflowSecurityClearanceController.SetAcceptanceThreshold(_session, 0, out previousThreshold);
        }

        void ReEnableAcceptanceThreshold()
        {
            WorkflowSecurityClearanceController.SetAcceptanceThreshold(_session, _previousThreshold, out long? _);
        }

        #endregion
    }
}
