/*
 * Gives the settings for starting an analysis as plain auto-properties, not a ModelBase: the disk
 * group and volume, the copy analyzed and the copy compared against, the analysis type, flags and
 * checksum kind.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class AnalysisSettings {
        public void Validate() { throw new NotImplementedException(); }
        public long DiskGroup { get; set; }
        public long Volume { get; set; }
        public long AnalyzeCopy { get; set; }
        public long AgainstCopy { get; set; }
        public AnalysisType AnalysisType { get; set; }
        public AnalysisFlags Flags { get; set; }
        public AnalysisChecksumType ChecksumType { get; set; }
    }
}
