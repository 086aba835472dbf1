using System.Collections.Generic;

namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>
    /// What an import or export reports: its errors, warnings and information notes, and the items
    /// it modified.
    /// </summary>
    public class ProcessReport {
        public List<ILogEvent> Errors { get; } = new List<ILogEvent>();

        public List<ILogEvent> Warnings { get; } = new List<ILogEvent>();

        public List<ILogEvent> Information { get; } = new List<ILogEvent>();

        public List<ImportedInstanceMetadata> Modifications { get; } = new List<ImportedInstanceMetadata>();
    }
}
