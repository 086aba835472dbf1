/*
 * Holds the settings of a scan queue process: StartID, the SubProcess and Custom flags, its
 * ordered ScanProcess steps, and the group ID lists that ScanQueueProcess checks for send rights.
 * Process starts empty, while both lists start null.
 */
using System;
using System.Collections.Generic;
using Meldanix.Common.Core;

namespace Meldanix.Core.Batch
{
    public class ScanQueueProcessDetails
    {
        public Guid StartID { get; set; }

        public bool SubProcess { get; set; }

        public bool Custom { get; set; }

        private ScanProcess _process = new ScanProcess();
        public ScanProcess Process
        {
            get { return _process; }
            set { _process = value; }
        }

        public List<long> StepGroupIDs { get; set; }

        public List<long> ProcessGroupIDs { get; set; }
    }
}
