using System;

namespace Meldanix.Common.Core.OnDemandDiagnostics {
    public class WriterSettings {
    }
}
