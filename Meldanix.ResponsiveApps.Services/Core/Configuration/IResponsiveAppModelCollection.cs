using System.Collections.Generic;

namespace Meldanix.ResponsiveApps.Services.Core.Configuration
{
    /// <summary>
    /// The configured responsive apps, in configuration order.
    /// </summary>
    public interface IResponsiveAppModelCollection : IEnumerable<IResponsiveAppModel>
    {
    }
}
