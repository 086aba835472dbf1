using System;
using System.Threading;

namespace Meldanix.Common.Core.OnDemandDiagnostics {
    public class WVPurgeProgress {
        private bool _isPurgeCancelled;

        /// <summary>
        /// Set when the purge is to stop: by assignment, or by a cancellation of the token the
        /// starting caller handed in.
        /// </summary>
        public bool IsPurgeCancelled {
            get { return _isPurgeCancelled || CancelToken.IsCancellationRequested; }
            set { _isPurgeCancelled = value; }
        }
        public long TotalWVObjectToBePurgedCount { get; set; }
        public long WVObjectsPurgedCount { get; set; }

        /// <summary>
        /// The cancellation of the purge's caller (the configuration repository's WorkView server
        /// methods, 017), and the progress dialog it reports to.
        /// </summary>
        public CancellationToken CancelToken { get; set; }
        public Meldanix.Common.Core.TaskDialog.ProgressDialogProgressInfo ProgressDialog { get; set; }
    }
}
