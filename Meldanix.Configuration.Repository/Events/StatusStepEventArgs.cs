/*
 * Event data pairing a scan process with a status step, both stored at construction and exposed
 * read-only.
 */
using Meldanix.Configuration.Repository.Items;
using System;

namespace Meldanix.Configuration.Repository.Events
{
    public class StatusStepEventArgs : EventArgs
    {
        #region Instance Fields

        private ScanProcess _scanProcess;
        private StatusStep _statusStep;

        #endregion

        /// <summary>
        /// The scan process comes first in the argument list; neither value is checked for null.
        /// </summary>
        public StatusStepEventArgs(ScanProcess scanProcess, StatusStep statusStep)
        {
            _statusStep = statusStep;
            _scanProcess = scanProcess;
        }

        public StatusStep StatusStep
        {
            get
            {
                return _statusStep;
            }
        }

        public ScanProcess ScanProcess
        {
            get
            {
                return _scanProcess;
            }
        }
    }
}
