using System.Collections.Generic;

namespace Meldanix.OWIN.Core.Common
{
    /// <summary>
    /// The origins that cross-origin requests may come from ("*" for any).
    /// </summary>
    public interface ICorsPolicy
    {
        IEnumerable<string> AllowedOrigins { get; }
    }
}
