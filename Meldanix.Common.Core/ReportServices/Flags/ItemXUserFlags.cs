using System;

namespace Meldanix.Common.Core.ReportServices.Flags {
    [Flags]
    public enum ItemXUserFlags {
    }
}
