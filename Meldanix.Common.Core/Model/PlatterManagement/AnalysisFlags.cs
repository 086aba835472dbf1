/*
 * Defines bit-flag options for an analysis, but the enum declares no named members.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    [Flags]
    public enum AnalysisFlags {
    }
}
