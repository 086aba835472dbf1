using Meldanix.Core;
using Meldanix.Impersonation;
using System;

namespace Meldanix.Canvas.Services
{
    /// <summary>
    /// Parameters passed to the thread that completes a long running scan operation
    /// </summary>
    internal sealed class LongRunningCompleteThreadStart
    {
        /// <summary>
        /// Session to use for calling and calcluating the data for the progress bar.
        /// </summary>
        public Session Session { get;set; }

        /// <summary>
        /// Pipeline for the document
        /// </summary>
        public Guid PipelineID { get; set; }

        /// <summary>
        /// Impersonation Helper; used so that elevated version of service method can make the call when needed.
        /// </summary>
        public WindowsIdentityImpersonationHelper ImpersonationHelper { get; set; }
    }
}
