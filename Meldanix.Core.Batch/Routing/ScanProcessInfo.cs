using System.Collections.Generic;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// Slim object that only contains the basic information for the process and its steps.
    /// </summary>
    public class ScanProcessInfo
    {
        public long ScanProcessID;
        public List<string> StepNames;
    }
}
