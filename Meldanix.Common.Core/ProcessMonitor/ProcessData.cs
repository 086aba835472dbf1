using System;

namespace Meldanix.Common.Core.ProcessMonitor
{
    /// <summary>
    /// What a heartbeat reports about its process.
    /// </summary>
    public class ProcessData
    {
        public long WorkstationID { get; set; }
        public long ProcessID { get; set; }
        public string ProcessName { get; set; }
        public string ProcessRoleName { get; set; }
        public string MachineName { get; set; }
        public string OSName { get; set; }
        public bool Is64bitOS { get; set; }
        public bool Is64bitProcess { get; set; }
        public long AppDomainID { get; set; }
        public string AppDomainName { get; set; }
        public string IdentityName { get; set; }
        public string FriendlyName { get; set; }
        public string DataSourceName { get; set; }
        public string BuildVersion { get; set; }

        /// <summary>
        /// The processor time the process has used, in milliseconds.
        /// </summary>
        public long ProcessTime { get; set; }

        public long ThreadCount { get; set; }

        /// <summary>
        /// The working set of the process, in bytes.
        /// </summary>
        public long MemorySize { get; set; }

        public long FirstChanceExceptions { get; set; }
        public long UnhandledExceptions { get; set; }
        public DateTime LastHeartbeat { get; set; }
    }
}
