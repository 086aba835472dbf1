using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    public class AnalysisSettings {
        public void Validate() { throw new NotImplementedException(); }
        public object DiskGroup { get; set; }
        public object Volume { get; set; }
        public object AnalyzeCopy { get; set; }
        public object AgainstCopy { get; set; }
        public object AnalysisType { get; set; }
        public object Flags { get; set; }
        public object ChecksumType { get; set; }
    }
}
