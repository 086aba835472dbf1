using System;
using System.Collections.Generic;

namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Core
{
    /// <summary>
    /// The keywords an <see cref="ICoreAbsKeywordQuery"/> returns; callers enumerate them and
    /// dispose the results afterwards.
    /// </summary>
    public interface ICoreAbsKeywordResults : IEnumerable<global::Meldanix.Keywords.IKeyword>, IDisposable
    {
    }
}
