using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.ExceptionServices;
using Meldanix.Types;

namespace Meldanix.Services.Client
{
    /// <summary>
    /// The queued request that runs a <see cref="ClientProcess"/> on its connection; the
    /// <see cref="IAsyncResult"/> that BeginClientProcess returns and EndClientProcess takes.
    /// </summary>
    public class ClientProcessAgent : ServiceRequest
    {
        private readonly ClientProcess _process;
        private Exception _exception;
        private bool _isExecuting;

        internal ClientProcessAgent(ServiceConnectionBase connection, ClientProcess process, AsyncCallback callback)
            : base(connection, callback)
        {
            Guard.VerifyArgumentNotNull(process, "process");
            _process = process;
        }

        /// <summary>
        /// The process this agent runs.
        /// </summary>
        public ClientProcess ClientProcess
        {
            get { return _process; }
        }

        internal override ResponseList ResponseList
        {
            get { return null; }
        }

        internal override IEnumerable<Guid> RequestGuids
        {
            get { return Enumerable.Empty<Guid>(); }
        }

        internal override bool CanTimeout
        {
            get { return _process.CanTimeout; }
        }

        internal override DispatchResult? Execute()
        {
            // A retry that succeeds clears the failure of the attempt before it.
            _exception = null;
            try
            {
                _isExecuting = true;
                _process.Run(Connection.ServiceClient, Connection.SessionID);
            }
            catch (Exception e)
            {
                _exception = e;
                throw;
            }
            finally
            {
                _isExecuting = false;
            }
            return DispatchResult.Succeeded;
        }

        /// <summary>
        /// Called by EndClientProcess: hands the process's failure on to the caller.
        /// </summary>
        public override void RequestComplete()
        {
            if (_exception != null)
            {
                ExceptionDispatchInfo.Capture(_exception).Throw();
            }
        }

        protected override void Abort()
        {
            if (_isExecuting)
            {
                _process.Abort();
            }
        }
    }
}
