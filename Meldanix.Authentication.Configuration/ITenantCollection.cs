using System.Collections.Generic;

namespace Meldanix.Authentication.Configuration
{
    /// <summary>
    /// The configured <see cref="ITenant"/> items, in configuration order.
    /// </summary>
    public interface ITenantCollection : IEnumerable<ITenant>
    {
    }
}
