/*
 * Static pass-throughs that convert between DateTime and a long epoch value by forwarding to the
 * same-named BelviZaEmptyTime methods. RDDataRow.WriteXml uses ToEpochTime for EpochTime DateTime
 * columns.
 */
using System;

namespace Meldanix.ReportingDashboards.Shared.CoreAbstractions.Meldanix.Common.Core {
    /// <summary>
    /// Core abstraction for <see cref="global::Meldanix.BelviZaEmptyTime"/>'s epoch form.
    /// </summary>
    public class CoreAbsBelviZaEmptyTime {
        public static DateTime FromEpochTime(long epoch) { return global::Meldanix.BelviZaEmptyTime.FromEpochTime(epoch); }
        public static long ToEpochTime(DateTime value) { return global::Meldanix.BelviZaEmptyTime.ToEpochTime(value); }
    }
}
