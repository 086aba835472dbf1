using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class VersionInformation {
        public object SoftwareVersion { get; set; }
        public object DBVersion { get; set; }
    }
}
