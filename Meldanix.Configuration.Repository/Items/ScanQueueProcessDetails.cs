/*
 * Carries lists of step group and process group IDs; both start null.
 */
using System.Collections.Generic;

namespace Meldanix.Configuration.Repository.Items
{
    public class ScanQueueProcessDetails
    {
        public List<long> StepGroupIDs { get; set; }
        public List<long> ProcessGroupIDs { get; set; }
    }
}
