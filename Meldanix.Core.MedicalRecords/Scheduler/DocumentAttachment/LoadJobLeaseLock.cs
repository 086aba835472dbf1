/*
 * Holds one lease lock together with the attachment job it belongs to. Disposing releases the lock
 * at most once and swallows any exception the release throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;
using BRARENEX.Interop.LeaseLocks.LeaseLock;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Interfaces;
using System.Diagnostics.CodeAnalysis;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment
{
    /// <summary>
    ///  Manages the Load Task Lease Lock
    /// </summary>
    internal sealed class LoadJobLeaseLock : ILoadJobLeaseLock
    {
        /// <summary>
        /// Both arguments are checked by Guard before being stored, so neither property can be null
        /// after construction.
        /// </summary>
        public LoadJobLeaseLock(ILeaseLock leaselock, IDocumentAttachmentJob job)
        {
            Guard.VerifyArgumentNotNull(leaselock);
            Guard.VerifyArgumentNotNull(job);

            LeaseLock = leaselock;
            CurrentJob = job;
        }
        public IDocumentAttachmentJob CurrentJob 
        { 
            get;
        }
        public ILeaseLock LeaseLock
        {
            get;
        }
        /// <summary>
        /// The _disposed flag turns repeat calls into no-ops, so the lock is released at most once.
        /// </summary>
        protected void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            if (disposing)
            {
                try
                {
                    // Any exception from releasing the lock is swallowed, so Dispose never throws.
                    LeaseLock.Dispose();
                }
                catch
                {
                    //Catch all possibility to prevent defaulted lease locks to cause infinite loops
                }
            }
            // The flag is set even when disposing is false, and in that case the lock is not
            // released.
            _disposed = true;
        }
        public void Dispose()
        {
            Dispose(true);
        }
        private bool _disposed;
    }
}
