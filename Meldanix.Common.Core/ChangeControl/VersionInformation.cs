/*
 * The software version and the database version, both held as text.
 */
using System;

namespace Meldanix.Common.Core.ChangeControl {
    public class VersionInformation {
        public string SoftwareVersion { get; set; }
        public string DBVersion { get; set; }
    }
}
